/*
 * Drives the round frame around a unit's battle gauge. Per-frame Update combines three scale
 * effects on the frame and its cloud sprite: a short push pulse, a decaying multiplier, and a
 * cloud ring that grows in, rotates, and shrinks out. It also places the player-number or ranking
 * label and exposes anchor transforms for the HP bar and buff icons. Four attribute icons are set
 * from a buddy pair or a single unit. AttrChange starts a Changer task that feeds a 0-to-1 lerp to
 * every icon, either on its own or driven from outside by id; only the newest Changer finalises
 * the icons.
 */
using UnityEngine;

/// <summary>
/// ユニットのチャクラゲージ360度フレーム部.
/// </summary>
public class UnitBattleGuageFrame : MonoBehaviour
{
	[SerializeField] BattleAttributeIcon mainAttr1, mainAttr2, subAttr1, subAttr2;

	[SerializeField] Transform hpBarRootMain;
	[SerializeField] Transform hpBarRootSub;
	[SerializeField] Transform hpBarRootEnemySub;

	[SerializeField] Transform atkUpBuffIconRoot;
	[SerializeField] Transform spdUpBuffIconRoot;
	public UISprite chakuraEffect;
	public TextureString playerNumber;
	public Transform underFrame;
	public UITexture addFrame;
	public UITexture addFire;
	public UISprite cloudFrame;

	private Transform	_cachedTransform;
	public Transform	cachedTransform	{
		get {
			if(!_cachedTransform) { _cachedTransform = transform; }
			return _cachedTransform;
		}
	}

	private GameObject	_cachedGameObject;
	public GameObject	cachedGameObject	{
		get {
			if(!_cachedGameObject) { _cachedGameObject = gameObject; }
			return _cachedGameObject;
		}
	}

	/// <summary>
	/// Rates expressed as inverse durations: the cloud transition takes 0.5 s, one cloud turn takes
	/// 3 s, the multiplier decay takes 0.3 s and the push takes 0.5 s. A push shrinks the frame by
	/// up to 20%.
	/// </summary>
	private const float cCloudTInv = 2f, cOneTimeInv = 1f/3f, cMultiTInv = 1f/0.3f;
	private const float cPushTInv = 2f, cPushLTScl = 0.2f;
	private bool cloudRotate;
	private bool _cloudRotate;
	private float cloudT, oneLoop, pushT, pushLT, multiT;

	private static readonly string[] cNumberSprites = {
		"06_1p", "06_2p", "06_3p"
	};
	private static readonly string[] cRankingSprites = {
		"06_1st", "06_2nd", "06_3rd"
	};

	public Vector2 attrPosition {
		get { return mainAttr1.cachedTransform.position; }
	}

    public void SetChakura(bool _isChakura)
    {
        chakuraEffect.gameObject.SetActive(_isChakura);
    }

	public void SetPlayerNumber(int number)
    {
		SetUpperLabel(cNumberSprites, number);
	}

	public void SetPlayerRanking(int ranking) {
		SetUpperLabel(cRankingSprites, ranking);
	}

	void SetUpperLabel(string[] labels, int no) {
		// Any number outside 1..labels.Length hides the label. For example, ranking 4 with three
		// sprites hides it, while ranking 2 picks labels[1].
		if (no != Mathf.Clamp(no, 1, labels.Length)) {
			playerNumber.cachedGameObject.SetActive(false);
			return;
		}
		playerNumber.cachedGameObject.SetActive(true);
		playerNumber.fileName = labels[no - 1];
		playerNumber.SetTexture(ResourceManager.ShaderFormat.RGBA);
		playerNumber.pivot = UIWidget.Pivot.Center;
	}

	public Transform GetHpBarTransform() {
		return hpBarRootMain;
	}
	public Transform GetHpBarTransform(bool isPlayer) {
		if (isPlayer) {
			if(hpBarRootSub && SingleObject<SetCanvasBounds>.instance.IsIpadPro3rd())
			{
				// The offset is added to the transform's current local position.
				hpBarRootSub.localPosition += OFFSET_HPBAR_IPAD_PRO3;
			}
			return hpBarRootSub;
		} else {
			return hpBarRootEnemySub;
		}
	}

	public Transform GetAtkIconTransform() {
		return atkUpBuffIconRoot;
	}

	public Transform GetSpdIconTransform() {
		return spdUpBuffIconRoot;
	}

	private static readonly Vector3 OFFSET_HPBAR_IPAD_PRO3 =			// iPad Pro3 用のオフセット
		new Vector3(14f, 17.0f, 0f);

	public void CloudRotate(bool rotate) {
		if (cloudRotate == rotate) { return; }
		cloudRotate = rotate;
		cloudFrame.cachedGameObject.SetActive(true);
		// Sets the starting scale for the transition; from the next frame, Update animates the
		// cloud toward its new state.
		cloudFrame.cachedTransform.localScale = !cloudRotate ? Vector3.one : Vector3.zero;
	}

	public void SetCloudParent(Transform parent) {
		cloudFrame.cachedTransform.parent = parent;
	}

	public void PushFrame() {
		// A fresh push starts at 1. A push that arrives while pushT is in (0, 0.5] is mirrored, so
		// 0.3 becomes 0.7. Above 0.5 the push is left running unchanged.
		pushT = (!(pushT <= 0f)) ? ((!(pushT <= 0.5f)) ? pushT : (1f - pushT)) : 1f;
	}

	private float multiScale = 1f, multiFrom = 1f;
	public void MultiScaleFrame(float multi) {
		// Compounds with the current scale. For example, multiScale 1 and multi 1.2 give 1.2,
		// which Update then lowers linearly back to 1 over 0.3 s.
		multiFrom = multiScale * multi;
		multiT = 1f;
	}

	void Update() {
		if (0f < multiT) {
			multiT = Mathf.Max(0f, multiT - Time.deltaTime * cMultiTInv);
			multiScale = 1f + (multiFrom - 1f) * multiT;
			// Writes the scale only when no push is running, because the push branch below already
			// multiplies by multiScale.
			if (pushT <= 0f) {
				cachedTransform.localScale = Vector3.one * multiScale;
			}
		}
		if (0f < pushT) {
			pushT = Mathf.Max(0f, pushT - Time.deltaTime * cPushTInv);
			pushLT = GameBattle.GameUtility.EaseQuadRoundTrip(pushT);
			cachedTransform.localScale = Vector3.one * (1f - pushLT * cPushLTScl) * multiScale;
		}
		if (cloudRotate != _cloudRotate) {
			cloudT = Mathf.Clamp01(cloudT + (cloudRotate != false ? Time.deltaTime * cCloudTInv :
			                                                       -Time.deltaTime * cCloudTInv));
			// While turning on, the cloud counts as rotating only once cloudT reaches 1. While
			// turning off, it still counts as rotating until cloudT falls to 0, which keeps it
			// visible as it shrinks.
			_cloudRotate = cloudRotate != false ? 1f <= cloudT : 0f < cloudT;
			cloudFrame.cachedGameObject.SetActive(_cloudRotate || cloudRotate);
			cloudFrame.cachedTransform.localScale = Vector3.one * (0.5f +
			    GameBattle.GameUtility.EaseOutBack(cloudT) * 0.5f + pushLT * cPushLTScl);
		}
		if (_cloudRotate && cloudRotate) {
			// One full turn every 3 s, sped up while a push is active. The loop keeps oneLoop in
			// (0, 1], and the angle works out to oneLoop × 360 degrees.
			oneLoop += Time.deltaTime * (cOneTimeInv + pushLT);
			while (1f < oneLoop) { oneLoop--; }
			cloudFrame.cachedTransform.localRotation =
				Quaternion.AngleAxis(oneLoop * 2f * Mathf.PI * Mathf.Rad2Deg, Vector3.forward);
			cloudFrame.cachedTransform.localScale = Vector3.one * (1f + pushLT * cPushLTScl);
		}
	}

	public void SetFrontEffect(bool enable, float t) {
		mainAttr1.SetEffect(enable, t);
	}

	public void SetBackEffect(bool enable, float t) {
		subAttr1.SetEffect(enable, t);
	}

	#region attr
	private GameManager.BuddyUnit buddy;
	public void AttrInit(GameManager.BuddyUnit buddy) {
		this.buddy = buddy;

		bool b = buddy.isFront;
		// An unfilled slot still receives its unit but attribute 0.
		mainAttr1.Init(b ? buddy.front.attribute : 0, buddy.front);
		mainAttr2.Init(b ? buddy.front.attribute2 : 0, buddy.front);
		b = buddy.isBack;
		subAttr1.Init(b ? buddy.back.attribute : 0, buddy.back);
		subAttr2.Init(b ? buddy.back.attribute2 : 0, buddy.back);
	}

	public void AttrInit(Unit unit) {
		mainAttr1.Init(unit.attr);
		mainAttr2.Init(unit.attr2);
		subAttr1.Init(0);
		subAttr2.Init(0);
	}

	int changerId;
	Changer lastChanger;

	public int AttrChange(float time) {
		if (!GameManager.instance) {
			return -1;
		}

		if (buddy.isFront) {
			mainAttr1.IconChange(buddy.front, buddy.front.attribute);
			mainAttr2.IconChange(buddy.front, buddy.front.attribute2);
		} else {
			mainAttr1.IconChange(null, 0);
			mainAttr2.IconChange(null, 0);
		}
		if (buddy.isBack) {
			subAttr1.IconChange(buddy.back, buddy.back.attribute);
			subAttr2.IconChange(buddy.back, buddy.back.attribute2);
		} else {
			subAttr1.IconChange(null, 0);
			subAttr2.IconChange(null, 0);
		}

		// Flags the previous task to end. Its Final will not call AttrEnd, because lastChanger no
		// longer points to it.
		if (lastChanger != null) { lastChanger.exit = true; }

		lastChanger = new Changer(this, time);

		GameManager.instance.AddTask(lastChanger);

		// The returned id lets a caller take over this change with AttrChangerLerpTSetup and
		// AttrChangerLerpT. Ids belonging to superseded changes are ignored. It returns -1 when
		// there is no GameManager.
		return lastChanger.id;
	}

	public void AttrChangerLerpTSetup(int id) {
		if (lastChanger != null && lastChanger.id == id) {
			lastChanger.StopUpdate();
		}
	}

	public void AttrChangerLerpT(int id, GameBattle.GameUtility.CLerp t) {
		if (lastChanger != null && lastChanger.id == id) {
			lastChanger.Update(t);
		}
	}

	void AttrUpdate(float t) {
		mainAttr1.IconUpdate(t);
		mainAttr2.IconUpdate(t);
		subAttr1.IconUpdate(t);
		subAttr2.IconUpdate(t);
	}

	void AttrEnd() {
		mainAttr1.IconEnd();
		mainAttr2.IconEnd();
		subAttr1.IconEnd();
		subAttr2.IconEnd();
	}

	/// <summary>
	/// A GameManager task that applies a lerp value to all four attribute icons until the lerp ends
	/// or the task is superseded.
	/// </summary>
	class Changer : GameManager.ITask {
		UnitBattleGuageFrame owner;
		GameBattle.GameUtility.CLerp time;
		public bool exit;
		public int id;

		public Changer(UnitBattleGuageFrame owner, float changeTime) {
			this.owner = owner;
			this.time = changeTime;
			this.time.start = 0f;
			this.time.next = 1f;
			// Ids increase per frame instance, so each AttrChange produces a new id that can be
			// matched against lastChanger.
			this.id = ++owner.changerId;
			if (changeTime <= 0f) {
				// A change time of zero or less starts the lerp at its end value.
				this.time.lerp = 1f;
			}
		}
		public bool isEnd { get { return exit; } }
		public void Setup() {}
		public void UpdateReset(){}
		/// <summary>
		/// Clearing `time` stops the task's own updates, so only external Update(t) calls drive the
		/// icons from then on.
		/// </summary>
		public void StopUpdate() { time = null; }
		public void Update() {
			if (time == null) { return; }
			time.time = 1f;
			Update(time);
		}
		public void Update (GameBattle.GameUtility.CLerp t) {
			owner.AttrUpdate(t);
			// The flag is OR-ed so that an exit set by a later AttrChange is never cleared here.
			exit |= t.isEnd;
		}
		public void Final() {
			if (owner.lastChanger == this) {
				owner.lastChanger = null;
				owner.AttrEnd();
			}
		}
	}
	#endregion
}
