/*
 * Turns InputManager's per-frame touch action into a None, Push, Hold or Move phase and keeps the
 * list of spawned fingering objects that react to it. Each frame it reads input, may then spawn a
 * signboard, and then tests collisions between live fingerings. Every phase step goes through
 * ChangePhase. When Shuriken is a configured type and a gesture has just ended in a flick,
 * ChangePhase spawns a shuriken. Fingerings join through CreateFingering and leave through
 * DestroyFingering, which keeps the list in step with the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FingeringManager : MonoBehaviour {
	public enum Phase {
		None,
		Push,
		Hold,
		Move,
	}
	
	[SerializeField]
	private float holdTime;

	[SerializeField]
	private Transform fingeringRoot;

	/// <summary>
	/// Indexed by (int)FingeringType, so the entries must follow the enum order.
	/// </summary>
	[SerializeField]
	private List<GameObject> fingeringPrefabs;

	[SerializeField]
	private List<FingeringBase.FingeringType> fingeringTypes;
	
	[System.NonSerialized]
	public Phase phase;

	/// <summary>
	/// Continuing steps pass the same phase again, so this matches phase mid-gesture; while idle in
	/// None nothing calls ChangePhase, so isChanged stays true from a gesture's end until the next
	/// one starts.
	/// </summary>
	[System.NonSerialized]
	public Phase beforePhase;

	private InputManager im;

	/// <summary>
	/// Deduplicated copy of fingeringTypes, walked on every ChangePhase call.
	/// </summary>
	private List<FingeringBase.FingeringType> updateTypes;

	private List<FingeringBase> fingerings;

	private float holdStartTime;
	
	public Vector2 screenSize {
		get { return this.im.ScreenSize; }
	}
	
	public Vector2 position { get; protected set; }
	
	public Vector2 inertia { get; protected set; }
	
	public PageFlickDir flickDir { get; protected set; }
	
	public bool isChanged {
		get { return this.phase != this.beforePhase; }
	}
	
	public bool isNone {
		get { return this.phase == Phase.None; }
	}
	
	public bool isPush {
		get { return this.phase == Phase.Push; }
	}
	
	public bool isHold {
		get { return this.phase == Phase.Hold; }
	}
	
	public bool isMove {
		get { return this.phase == Phase.Move; }
	}
	
	public bool isFlick {
		get { return this.flickDir != PageFlickDir.None; }
	}
	
	/// <summary>
	/// Cleared by StartPush and set again once a shuriken exists in the list.
	/// </summary>
	private bool enableSignboard = false;
	
	void Awake() {
	}

	// Use this for initialization
	void Start () {
		this.DestroyFingerings();
		this.phase = Phase.None;
		this.beforePhase = Phase.None;
		
		this.im = InputManager.getInstance;

		this.updateTypes = new List<FingeringBase.FingeringType>();
		this.fingerings = new List<FingeringBase>();

		this.updateTypes.Clear();
		foreach (var fingeringType in this.fingeringTypes) {
			if (this.updateTypes.Contains(fingeringType)) {
				continue;
			}

			this.updateTypes.Add(fingeringType);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (this.im == null) {
			return;
		}

		// A shuriken spawned in UpdateInput enables signboards in this same frame and already
		// joins this frame's collision pass.
		this.UpdateInput();
		this.UpdateSignboard();
		this.CollideFingerings();
	}
	
	void OnDestroy() {
		this.DestroyFingerings();
	}
	
	private void DestroyFingerings() {
		NGUITools.DestroyChildren(this.fingeringRoot);
	}
	
	public void CreateFingering(FingeringBase.FingeringType type, params string[] args) {
		var fingering = ResourceManager.CreateObject<FingeringBase>(this.fingeringPrefabs[(int)type], this.fingeringRoot);
		if (fingering != null) {
			this.fingerings.Add(fingering);
			fingering.Setup(this, args);
		} else {
			DestroyImmediate(fingering.gameObject);
		}
	}
	
	/// <summary>
	/// With isDestroy false only the list entry is removed and the GameObject is left to the
	/// caller; fingerings not in the list are ignored.
	/// </summary>
	public void DestroyFingering(FingeringBase fingering, bool isDestroy = true) {
		if (!this.fingerings.Contains(fingering)) {
			return;
		}

		this.fingerings.Remove(fingering);
		
		if (isDestroy) {
			Destroy(fingering.gameObject);
		}
	}

	private void UpdateShuriken() {
		if (this.isFlick) {
			// The shuriken starts at the touch point and uses the release inertia as its per-frame
			// speed, both passed as text.
			this.CreateFingering(FingeringBase.FingeringType.Shuriken, new string[]{this.position.x.ToString(), this.position.y.ToString(), this.inertia.x.ToString(), this.inertia.y.ToString()});
		}
	}
	
	private void UpdateSignboard() {
		if (!this.enableSignboard) {
			if (this.fingerings.Any(x => x.GetFingeringType() == FingeringBase.FingeringType.Shuriken)) {
				this.enableSignboard = true;
			}
			return;
		}
		
		// Once enabled, a new board appears on any frame without one, replacing each board that
		// has gone.
		if (!this.fingerings.Any(x => x.GetFingeringType() == FingeringBase.FingeringType.Signboard)) {
			var size = this.im.ScreenSize;
			
			// Example: a 1136×640 screen gives x = 468 and y = 220, so the board lands at x in
			// [-468, 468] and y in [110, 220].
			var x = (size.x * 0.5f) - 100f;
			var y = (size.y * 0.5f) - 100f;
			
			this.CreateFingering(FingeringBase.FingeringType.Signboard, UnityEngine.Random.Range(-x, x).ToString(), UnityEngine.Random.Range(y - (y * 0.5f), y).ToString());
		}
	}
	
	private void UpdateInput() {
		this.position = this.im.TouchPos_Center.FlipY();
		
		// From None, Touch, Hold and Move start the matching phase; Push and Hold continue only on
		// Hold, Move only on Move, and any other action ends the phase.
		switch (this.phase) {
		case Phase.None:
			switch (this.im.Action) {
			case InputManager.TouchAction.None:
				break;
			
			case InputManager.TouchAction.Touch:
				this.StartPush();
				break;
			
			case InputManager.TouchAction.Hold:
				this.StartHold();
				break;
			
			case InputManager.TouchAction.Move:
				this.StartMove();
				break;
			
			case InputManager.TouchAction.End:
				break;
			}
			
			break;
		
		case Phase.Push:
			switch (this.im.Action) {
			case InputManager.TouchAction.None:
				this.EndPush();
				break;
			
			case InputManager.TouchAction.Touch:
				this.EndPush();
				break;
			
			case InputManager.TouchAction.Hold:
				this.UpdatePush();
				break;
			
			case InputManager.TouchAction.Move:
				this.EndPush();
				break;
			
			case InputManager.TouchAction.End:
				this.EndPush();
				break;
			}
			
			break;
		
		case Phase.Hold:
			switch (this.im.Action) {
			case InputManager.TouchAction.None:
				this.EndHold();
				break;
			
			case InputManager.TouchAction.Touch:
				this.EndHold();
				break;
			
			case InputManager.TouchAction.Hold:
				this.UpdateHold();
				break;
			
			case InputManager.TouchAction.Move:
				this.EndHold();
				break;
			
			case InputManager.TouchAction.End:
				this.EndHold();
				break;
			}
			
			break;
		
		case Phase.Move:
			switch (this.im.Action) {
			case InputManager.TouchAction.None:
				this.EndMove();
				break;
			
			case InputManager.TouchAction.Touch:
				this.EndMove();
				break;
			
			case InputManager.TouchAction.Hold:
				this.EndMove();
				break;
			
			case InputManager.TouchAction.Move:
				this.UpdateMove();
				break;
			
			case InputManager.TouchAction.End:
				this.EndMove();
				break;
			}
			
			break;
		}
	}
	
	/// <summary>
	/// Runs on every frame a phase continues too, not only on real changes.
	/// </summary>
	private void ChangePhase(Phase phase) {
		this.beforePhase = this.phase;
		this.phase = phase;
		
		foreach (var type in this.updateTypes) {
			switch (type) {
			case FingeringBase.FingeringType.Shuriken:
				// flickDir is only set by the End steps, so a shuriken is spawned on the
				// ChangePhase(None) that ends a flicked gesture.
				this.UpdateShuriken();
				break;
			}
		}
	}
	
	private void StartPush() {
		this.holdStartTime = Time.realtimeSinceStartup;
		this.enableSignboard = false;
		
		// Cleared because ChangePhase runs on each frame of the new phase, and a leftover flick
		// would spawn a shuriken on every one of them.
		this.inertia = Vector2.zero;
		this.flickDir = PageFlickDir.None;
		
		this.ChangePhase(Phase.Push);
	}
	
	private void UpdatePush() {
		// Example: with holdTime 0.5, a touch still reported as Hold 0.6 s after StartPush goes
		// through None into Hold.
		if (Time.realtimeSinceStartup - this.holdStartTime > this.holdTime) {
			this.EndPush();
			this.StartHold();
		} else {
			this.ChangePhase(Phase.Push);
		}
	}
	
	private void EndPush() {
		// Taken before ChangePhase so that the shuriken spawn sees this release.
		this.inertia = this.im.Inertia.FlipY();
		this.flickDir = this.im.FlickDir;
		
		this.ChangePhase(Phase.None);
	}

	private void StartHold() {
		this.inertia = Vector2.zero;
		this.flickDir = PageFlickDir.None;
		
		this.ChangePhase(Phase.Hold);
	}
	
	private void UpdateHold() {
		this.ChangePhase(Phase.Hold);
	}
	
	private void EndHold() {
		this.inertia = this.im.Inertia.FlipY();
		this.flickDir = this.im.FlickDir;
		
		this.ChangePhase(Phase.None);
	}
	
	private void StartMove() {
		this.inertia = Vector2.zero;
		this.flickDir = PageFlickDir.None;

		this.ChangePhase(Phase.Move);
	}
	
	private void UpdateMove() {
		this.ChangePhase(Phase.Move);
	}
	
	private void EndMove() {
		this.inertia = this.im.Inertia.FlipY();
		this.flickDir = this.im.FlickDir;
		
		this.ChangePhase(Phase.None);
	}
	
	private void CollideFingerings() {
		var countMax = this.fingerings.Count;
		var hits = new List<KeyValuePair<FingeringBase, FingeringBase>>();
		
		for (var i=0; i<countMax; ++i) {
			var me = this.fingerings[i];
			
			if (!me.IsCollide()) {
				continue;
			}
			
			// Each ordered pair is tested, so when both sides report a hit, each one gets its own
			// callback.
			for (var j=0; j<countMax; ++j) {
				if (i == j) {
					continue;
				}
				
				var other = this.fingerings[j];
				
				if (!other.IsCollide()) {
					continue;
				}
				
				if (me.Collide(other)) {
					hits.Add(new KeyValuePair<FingeringBase, FingeringBase>(me, other));
				}
			}
		}
		
		// Callbacks run after all pairs are tested, so a callback cannot hide a hit from the other side.
		foreach (var hit in hits) {
			hit.Key.CollideCallback(hit.Value);
		}
	}
}
