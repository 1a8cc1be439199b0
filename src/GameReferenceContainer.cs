using UnityEngine;

/// <summary>
/// Inspector-assigned references of the battle scene (panels, roots, prefabs and HUD parts);
/// GameManager and the map loader read them through container / grc.
/// </summary>
public class GameReferenceContainer : MonoBehaviour
{
	// マップ
	public Map map = new Map();
	public float mapFieldHeight;
	public int mapBackTexSize;
	/// <summary>
	/// Source size of each map object image, indexed by map object id - 1.
	/// </summary>
	public Vector2[] mapObjSrcSizeList;
	public Transform zoomRoot;
	public Transform mapInCharaRoot;
	public Transform mapEffectBackRoot;
	public Transform mapEffectFloorRoot;
	public Transform mapEffectFrontRoot;
	public GameObject mapEffectPrefab;
	public GameObject mapObjSortTexturePrefab;
	public GameObject mapObjSortSpriteStudioPrefab;

	// パネル
	public VirtualResolution vrRoot;
	public Transform CameraRoot;
	public UIPanel panel;
	public UIPanel panelBg;
	public UIPanel panelCenter;
	public UIPanel unitPanel;
	public UIPanel tutorialTopPanel;
	public Transform panelRoot;
	public Transform panelBgRoot;
	public Transform panelCenterRoot;
	public Transform panelHudUnderRoot;
	public Transform hudPanelTopRoot;
	public Transform unitPanelTopRoot;
	public Transform dropRoot;

	// ユニットフレーム
	public Transform[] unitFrameParents;
	public Transform[] unitFrameRoots;
	public Transform[] unitFrameTopRoots;

	// HUD
	public LifeGaugeAnimator lifeGauge;
	public BattleVSGaugeModule vsLifeGauge;
	public TextureString autoIcon;
	public UISprite speedIcon;
	public BattleAddBlend SpeedBlender;
	public Transform AutoPlayPlateObject;
	public BattleNetworkTimer networkTimer;
	public UILabel dropLabel;
	public UILabel mapFloorLabel;
	public GameObject attributeIcon;
	public GameObject stageInfo;
	public BattleTowerManager battleTowerManager;
	public BattleLeagueContainer leaguePrefabContainer;

	// ワイプ
	public float wipeInTime;
	public float wipeOutTime;

	// プレハブ
	public UISprite battlePrefab;
	public UIAtlas commonAtlasPrefab;
	public UIAtlas commonAtlas2Prefab;
	public UILabel commonLabelPrefab;
	public UILabel connectLabelPrefab;
	public UILabel fieldSkillLabelPrefab;
	public HpBar hpBarPrefab;
	public HpBar hpBarPlatePrefab;
	public BattleRangeBlock rangeBlockPrefab;
	public UnitBattleGuageFrame unitBattleGaugeFramePrefab;
	public UnitBattleGuage unitBattleGuagePrefab;
}
