/*
 * A target that fades in at a given spot and then waits. On its first collision it holds for half
 * a second, fades out and removes itself through the manager. Its phase goes Appear, Idle, Hit,
 * Disappear, Destroy.
 */
using UnityEngine;

public class FingeringSignboard : FingeringBase {
	public enum Phase {
		Appear,
		Idle,
		Hit,
		Disappear,
		Destroy,
	}
	
	[SerializeField]
	private UISprite sprite;

	[SerializeField]
	private float radius;
	
	private Phase phase;
	
	private float time;
	
	private Vector3 angle;
	
	private const float ArriveTime = 0f;
	
	private const float AppearTime = 0.1f;
	
	private const float HitTime = 0.5f;
	
	private const float DisappearTime = 0.1f;

	protected override void Awake() {
		base.Awake();

		this.phase = Phase.Appear;
		this.time = 0f;
		// Starts invisible so that nothing shows before the fade-in.
		this.sprite.alpha = 0f;
	}
	
	public override FingeringType GetFingeringType() {
		return FingeringType.Signboard;
	}
	
	public override float GetArriveTime() {
		return ArriveTime;
	}
	
	public override void Setup(FingeringManager manager, params string[] args) {
		this.fm = manager;

		// With fewer than two values the board keeps the position it was created at.
		if (args.Length < 2) {
			return;
		}
		
		var position = Vector3.zero;
		float.TryParse(args[0], out position.x);
		float.TryParse(args[1], out position.y);
		
		gameObject.transform.localPosition = position;
	}
	
	protected override void Update() {
		base.Update();
		
		switch (this.phase) {
		case Phase.Appear:
			this.time += Time.deltaTime;
			sprite.alpha = Mathf.Clamp01(this.time / AppearTime);
			
			// time is reset at each change, so every timed phase counts from zero.
			if (this.time > AppearTime) {
				this.phase = Phase.Idle;
				this.time = 0f;
			}

			break;

		case Phase.Idle:
			break;
		
		case Phase.Hit:
			this.time += Time.deltaTime;
			
			if (this.time > HitTime) {
				this.phase = Phase.Disappear;
				this.time = 0f;
			}
			
			break;
		
		case Phase.Disappear:
			this.time += Time.deltaTime;
			sprite.alpha = 1f - Mathf.Clamp01(this.time / DisappearTime);
			
			if (this.time > DisappearTime) {
				this.phase = Phase.Destroy;
				this.time = 0f;
			}

			break;
		
		case Phase.Destroy:
			this.fm.DestroyFingering(this, true);
			break;
		}
	}
	
	protected override FingeringBase.CollideParam GetCollideParam() {
		var copa = new FingeringBase.CollideParam();
		copa.type = CollideType.Circle;
		copa.position = gameObject.transform.localPosition;
		copa.radius = this.radius;
		return copa;
	}
	
	public override bool IsCollide() {
		// Still collidable during Hit, so shurikens that strike it then get their callback even
		// though the board itself does not restart.
		return this.phase == Phase.Idle || this.phase == Phase.Hit;
	}

	public override void CollideCallback(FingeringBase other) {
		// Only Idle reacts, so repeat hits never reset the half-second Hit timer.
		if (this.phase == Phase.Idle) {
			this.phase = Phase.Hit;
			this.time = 0f;
		}
	}
}
