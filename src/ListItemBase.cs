/// <summary> リスト行のデータのベース </summary>
public class ListItemBase
{
	/// <summary> リスト番号 </summary>
	public int listNo;
	/// <summary> データの番号 </summary>
	public int index;

	public ListItemBase( int _listNo, int _index )
	{
		listNo = _listNo;
		index = _index;
	}
}
