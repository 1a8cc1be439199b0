/*
 * Builds a unit's battle gauge: a chakra bar prefab chosen by the unit's chakra maximum, a
 * character thumbnail, and a second copy of that thumbnail drawn with `addShader`. Initialize
 * replaces any earlier bar, creates the two icon textures once, and starts an asset-bundle load
 * that fills both textures when it completes. Later calls forward gauge values to the bar and set
 * the alpha and visibility of the additive copy. LeagueInit and LeagueUpdate form a separate
 * per-frame path that drives the status overlay, defeat, boost and bind-turn widgets from the
 * owning CharacterUnit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ユニットのチャクラゲージ.
/// </summary>
public class UnitBattleGuage : MonoBehaviour
{
	public UITexture charaIcon			{ get; private set; }

	public UITexture addCharaIcon		{ get; private set; }

	/// <summary>
	/// プレハブ取得リスト（パフォーマンス向上のため、関数内での毎回処理だったものを分離）
	/// </summary>
	public List<GameObject> guagePrefabList = new List<GameObject>();

	public Transform		iconTextrueParent;

	public GameObject		iconTextruePrefab;

	private Material		addMat;

	public Shader			addShader;

	public GameObject		gaugeCover;

	public Transform		guageParent;

	public UITexture		gaugeStatus;

	public UISprite			gaugeBindIcon;

	public UILabel			gaugeBindTurn;

	public UISprite			gaugeDefeat;

	public UISprite			gaugeBoost;

	private UnitChakuraGuageBar	chakuraGuageBar	= null;

	private Transform	_cachedTransform;
	public Transform	cachedTransform	{
		get {
			if (!_cachedTransform) {
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	private GameObject	_cachedGameObject;
	public GameObject	cachedGameObject	{
		get {
			if (!_cachedGameObject) {
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}

	public ExternalData	ed { get { return SingleObject<ExternalData>.instance; } }

	private bool _cover = true;
	/// <summary>
	/// Starts true and becomes false once Initialize hides the cover object.
	/// </summary>
	public bool cover { get { return _cover; } }

	private static readonly Color STATUS_COLOR = new Color32(34, 0, 51, 170);

	/// <summary>
	/// Lerp helpers for the boost icon and the bind-status overlay; LeagueInit sets them up and
	/// LeagueUpdate samples them.
	/// </summary>
	private GameBattle.GameUtility.CLerp boostT, statusT;

	public int Initialize(Net.CharaData _charaData) {
		return Initialize(ed.GetUnit(_charaData.chara_id, ed.battleMode), 0, _charaData.grade);
	}

	public int Initialize(Net.CharaData _charaData, int offset) {
		return Initialize(ed.GetUnit(_charaData.chara_id, ed.battleMode), offset, _charaData.grade);
	}

	public int Initialize(Unit _unit, ushort _quality) {
		return Initialize(_unit, 0, _quality);
	}

	public int Initialize(Unit _unit, int offset, ushort _quality) {
		// Picks the bar prefab by chakra count, clamped to the prefab list. For example, with 5
		// prefabs a chakuraMax of 3 and an offset of 0 gives cidx 2, while a chakuraMax of 8
		// clamps to 5 and gives cidx 4. The method returns cidx + 1 as the bar size actually used.
		int cidx = Mathf.Clamp(_unit.chakuraMax + offset, 1, guagePrefabList.Count) - 1;

		if (chakuraGuageBar != null) {
			// Destroys any bar from an earlier call so that re-initialising replaces the bar
			// instead of stacking a second one.
			Object.DestroyObject(chakuraGuageBar.gameObject);
			chakuraGuageBar = null;
		}

		// Material units get no chakra bar, so UpdateGauge does nothing for them.
		if (_unit.IsMaterialUnit() == false) {
			chakuraGuageBar = ResourceManager.CreateObject<UnitChakuraGuageBar>(guagePrefabList[cidx], guageParent);
			chakuraGuageBar.Initialize(_unit, cidx +1);
		}

		gaugeCover.SetActive(false);
		_cover = false;

		// The two icon textures are created only on the first call and are reused after that;
		// SetUV only swaps their contents.
		if (charaIcon == null) {
			charaIcon = ResourceManager.CreateObject<UITexture>(iconTextruePrefab, iconTextrueParent);
		}

		if (addCharaIcon == null) {
			addCharaIcon = ResourceManager.CreateObject<UITexture>(iconTextruePrefab, iconTextrueParent);
		}

		SetUV(_unit, _quality);
		return cidx +1;
	}

	private void SetUV(Unit _unit, ushort _quality) {
		// The method relies on the icon widgets already existing, so it returns early if
		// Initialize has not created them.
		if(!charaIcon) { return; }

		SingleObject<AssetBundleResource.ABRManager>.instance.LoadUnitThumbnailTexture(
			imageId: _unit.GetIconImageId(_quality),
			succeeded: textures =>
		{
			charaIcon.mainTexture    = textures.Values.FirstOrDefault();
			addCharaIcon.mainTexture = charaIcon.mainTexture;

			addCharaIcon.shader = addShader;

			// Units with an id of 0 or less keep the icon fully transparent and return below,
			// before any size or depth is applied.
			charaIcon.alpha = (_unit.id <= 0) ? 0f : 1f;
			// The additive copy starts hidden and is shown only through SetActiveAddition.
			addCharaIcon.cachedGameObject.SetActive(false);
			
			if(_unit.id < 1) { return; }
			// Units missing from `ed.units` keep the widgets' default size and depth.
			if(!ed.units.ContainsKey(_unit.id)) { return; }

			charaIcon   .depth = -20;
			addCharaIcon.width  =
			charaIcon   .width  = 110;
			addCharaIcon.height =
			charaIcon   .height = 110;
			// A depth of -19 draws the additive copy just above the base icon at -20.
			addCharaIcon.depth = -19;
		});
	}

	public void UpdateGauge(int gauge) {
		if(chakuraGuageBar) { chakuraGuageBar.UpdateGauge(gauge); }
	}

	public void SetActiveAddition(bool value) {
		if(addCharaIcon) { addCharaIcon.cachedGameObject.SetActive(value); }
	}

	public void SetAddition(float a) {
		if(addCharaIcon) { addCharaIcon.alpha = a; }
	}

	public void SetIconColor(Color c) {
		if (charaIcon) {
			charaIcon.color = c;
		}
	}

	public void LeagueInit(Texture2D tex) {
		if (gaugeStatus == null) { return; }

		gaugeStatus.mainTexture = tex;
		gaugeStatus.color = STATUS_COLOR;
		gaugeStatus.cachedGameObject.SetActive(true);
		gaugeStatus.alpha = 0f;
		// The float assignment goes through CLerp's implicit conversion. Start 0 and next 1 set
		// the range that the easing function maps over.
		statusT = 1.5f;
		statusT.start = 0f;
		statusT.next = 1f;
		statusT.easing = GameBattle.GameUtility.EaseQuadRoundTrip;
		boostT = 1f;
		boostT.start = 0f;
		boostT.next = 1f;
		boostT.easing = GameBattle.GameUtility.EaseQuadRoundTrip;

		// The boost and defeat sprites are activated here but left disabled; LeagueUpdate enables
		// them per frame from the owner's state.
		if (gaugeBindTurn) { gaugeBindTurn.targetLanguage = GameManager.instance.cachedGameObject; }
		if (gaugeDefeat) { gaugeDefeat.cachedGameObject.SetActive(true); gaugeDefeat.enabled = false; }
		if (gaugeBoost) { gaugeBoost.cachedGameObject.SetActive(true); gaugeBoost.enabled = false; }
	}

	public void LeagueUpdate(CharacterUnit owner, float turnRate) {
		// Returns early when LeagueInit has not run or the status widget is gone.
		if (statusT == null || gaugeStatus == null) { return; }

		if (gaugeDefeat) {
			gaugeDefeat.enabled = !owner.isAlive;
		}
		if (gaugeBoost) {
			boostT.repeat = 1f;
			var f = owner.IsExAtkUp();
			gaugeBoost.enabled = f;
			if (f) {
				gaugeBoost.alpha = boostT;
			}
		}

		if (!owner.buff.isViewBindTimer) {
			// With no bind timer to show, the status lerp is reset so that the next bind starts
			// its pulse from the beginning.
			statusT.lerp = 0f;
			gaugeStatus.alpha = 0f;
		} else {
			gaugeStatus.alpha = 1f;
			statusT.repeat = 1f;
			float a = statusT;
			if (gaugeBindIcon) { gaugeBindIcon.alpha = a; }
			if (gaugeBindTurn) {
				gaugeBindTurn.alpha = a;
				// Shows the remaining bind time scaled by `turnRate`, rounded up. For example, a
				// timer of 3 with a rate of 0.5 gives ceil(1.5) = 2.
				gaugeBindTurn.text = Mathf.CeilToInt(owner.buff.GetBuff(
					BattleCompute.BuffType.Bind).Timer * turnRate).ToString();
			}
		}
	}

	public void OnDestroy() {
		// Clears texture references first, then destroys the additive icon and the status widget
		// that this component owns.
		if(charaIcon   ) { charaIcon   .mainTexture = null; }
		if(addCharaIcon) { addCharaIcon.mainTexture = null; }
		if(addCharaIcon) { UnityEngine.Object.Destroy(addCharaIcon.cachedGameObject); } addCharaIcon = null;
		if(addMat      ) { UnityEngine.Object.Destroy(addMat      ); } addMat       = null;
		if(gaugeStatus ) { gaugeStatus .mainTexture = null;
			UnityEngine.Object.Destroy(gaugeStatus .cachedGameObject); gaugeStatus  = null;
		}
	}
}
