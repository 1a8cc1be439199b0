/*
 * List row that shows only a record's name; the trigger field is not used here.
 */
using UnityEngine;

public class RecordListItem : LanguageUtil
{
	public UILabel nameValueLabel;

	public UIEventTrigger recordTrigger;

	public void Awake()
	{
	}

	public void SetItem(InfiniteScrollRecordListListItem.RecordList recordList )
	{
		this.nameValueLabel.text = recordList.name;
	}
}
