using UnityEngine;

/// <summary>
/// プレゼントアイテムの表示: the title and text of a present or of an arena floor reward
/// </summary>
public class PresentItem : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel detailLabel;

	public void SetState(Net.BoxData boxData)
	{
		SetText(boxData.message_title, boxData.message_detail);
	}

	public void SetArenaFloorRewardItem(InfiniteScrollRewardFloorListItem.FloorReward floorReward)
	{
		SetText(floorReward.title, floorReward.name);
	}

	private void SetText(string title, string detail)
	{
		if (titleLabel != null) titleLabel.text = title;
		if (detailLabel != null) detailLabel.text = detail;
	}
}
