/// <summary>
/// Shows one reward row. Initialize must run first, because it creates the present icon that
/// SetState and SetActive use. SetState writes the map label and the item data, then marks the row
/// active. SetActive switches the icon and grays the background, label and stamp while inactive.
/// </summary>
public class ResultTowerRareBossRewardItem : LanguageUtil
{
	public UISprite stamp;
	public UISprite mapNameBg;
	public UILabel mapNameLabel;

	public UnityEngine.GameObject itemIconPrefab;
	public UnityEngine.Transform itemIconAnchor;
    private PresentIconBase itemIconBase;

	public bool isActive { get; private set; }

	public void Initialize()
	{
		itemIconBase = ResourceManager.CreateObject<PresentIconBase>(itemIconPrefab, itemIconAnchor.transform);
	}

	public void SetState(int mapNo, Net.EventInfoData infoData)
	{
		this.mapNameLabel.text = mapNo + ed.GetLanguageData("common_name_128");

		itemIconBase.EditItemData((GameConfig.PresentItemType)(int)infoData.type, infoData.g_ticket_id, infoData.num);

		SetActive(true);
	}

	public void SetActive(bool _isActive)
	{
		this.itemIconBase.SetActive(_isActive);

        UnityEngine.Color c = _isActive ? UnityEngine.Color.white : UnityEngine.Color.gray;
		this.mapNameBg.color = c;
		this.mapNameLabel.color = c;
		this.stamp.color = c;

		this.isActive = _isActive;
	}

	public void SetStamp(bool isEnable)
	{
		this.stamp.enabled = isEnable;
	}
}
