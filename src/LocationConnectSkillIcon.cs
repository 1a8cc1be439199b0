/*
 * One selectable unit icon in the location connect-skill header, with a marker placed and colored
 * by location id. Awake builds the unit icon and its texture once, and either Initialize overload
 * then fills it through Setup. The overload without a header disables the collider, so the icon
 * only displays. The overload with a header lets OnClickIcon report this icon's index back to the
 * header, which then drives selection.
 */
using UnityEngine;

//チーム編成 > キャラ詳細 > レアリティ系接続スキルのウィンドウ > アイコン
public class LocationConnectSkillIcon : MonoBehaviour
{
    public Unit unit { get; set; }
    public Net.CharaData chara { get; set; }
    public GameObject unitIconBasePrefab;
    public GameObject unitIconTexturePrefab;
    public Transform unitIconAnchor;
    public UISprite locationIconSprite;
    public UISprite selectCursorSprite;
    public BoxCollider iconCollider;
    /// <summary>
    /// The markers sit in three columns at x of -16, 0 and 16. Even location ids go on the upper
    /// row and odd ids on the lower row.
    /// </summary>
    private readonly Vector2[] locationIconPositions = {
        new Vector2(-16f,	5.1f),
        new Vector2(-16f,	-3.8f),
        new Vector2(0f,		5.1f),
        new Vector2(0f,		-3.8f),
        new Vector2(16f,	5.1f),
        new Vector2(16f,	-3.8f),
    };
    /// <summary>
    /// Locations share a color in pairs: 0 and 1, 2 and 3, 4 and 5.
    /// </summary>
    private readonly Color[] locationIconColors = {
        new Color32(255, 36,  72,	255),
        new Color32(255, 36,  72,   255),
        new Color32(55,	 163, 255,  255),
        new Color32(55,	 163, 255,	255),
        new Color32(129, 255, 28,	255),
        new Color32(129, 255, 28,	255),
    };
    private int iconIndex;
    private LocationConnectSkillWindowHeader header;
    private UnitIconBase unitIcon;

    public void Awake()
    {
        unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
        unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
    }

    public void Initialize(int locationId, Unit unit, Net.CharaData chara = null)
    {
        this.iconCollider.enabled = false;
        this.Setup(0, locationId, null, unit, chara);
    }

    public void Initialize(int iconIndex, int locationId, LocationConnectSkillWindowHeader header, Unit unit, Net.CharaData chara)
    {
        this.iconCollider.enabled = true;
        this.Setup(iconIndex, locationId, header, unit, chara);
    }

    private void Setup(int iconIndex, int locationId, LocationConnectSkillWindowHeader header, Unit unit, Net.CharaData chara)
    {
        this.iconIndex = iconIndex;
        this.unit = unit;
        this.chara = chara;
        this.header = header;
        // A unit with id 0 is drawn as an empty slot. When chara is missing, one is built from the
        // unit.
        if (unit != null && unit.id != 0)
        {
            unitIcon.EditUnitData(false, false, false, chara != null ? chara : new Net.CharaData(unit), false, false, InfiniteScrollItemBase.SortType.None);
            unitIcon.ForceEnableCollider();
        }
        else
        {
            unitIcon.SetEject(false);
            unitIcon.ForceEnableCollider();
        }
        // Ids outside 0 to 5 hide the marker instead of indexing past the six-entry tables.
        if (0 <= locationId && locationId < 6)
        {
            locationIconSprite.cachedGameObject.SetActive(true);
            locationIconSprite.cachedTransform.localPosition = locationIconPositions[locationId];
            locationIconSprite.color = locationIconColors[locationId];
        }
        else
        {
            locationIconSprite.cachedGameObject.SetActive(false);
        }
        // Setup always leaves the icon unselected, and the header's UpdateIcon then marks the
        // chosen one.
        SelectUnit(false);
    }

    public void SelectUnit(bool isSelected)
    {
        selectCursorSprite.cachedGameObject.SetActive(isSelected);
    }

    public void Grayout()
    {
        // Empty slots are not grayed.
        if (unit != null && unit.id != 0) unitIcon.ForceGrayout();
    }

    public void OnClickIcon()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        if (header != null) header.SelectIcon(iconIndex);
    }
}
