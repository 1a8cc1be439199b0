using System;
using System.Collections.Generic;

/// <summary> メニューリストの項目データ </summary>
[Serializable]
public class MenuListItemData
{
	/// <summary> 表示するROM </summary>
	public enum RomType
	{
		All,
		GlobalOnly,
		JapanOnly,
	}

	/// <summary> 表示順 (sortId) で並べる </summary>
	public class Comparer : IComparer< MenuListItemData >
	{
		public int Compare( MenuListItemData x, MenuListItemData y )
		{
			return x.sortId.CompareTo( y.sortId );
		}
	}

	/// <summary> メニューID </summary>
	public int menuId;
	/// <summary> 表示順 </summary>
	public int sortId;
	/// <summary> 表示するROM </summary>
	public RomType romType;
	/// <summary> 言語ID </summary>
	public string langId;
	/// <summary> アイコンのスプライト名 </summary>
	public string iconName;

	public MenuListItemData( int _menuId, int _sortId, RomType _romType, string _langId, string _iconName )
	{
		menuId = _menuId;
		sortId = _sortId;
		romType = _romType;
		langId = _langId;
		iconName = _iconName;
	}

	public MenuListItemData( MenuListItemData _src )
		: this( _src.menuId, _src.sortId, _src.romType, _src.langId, _src.iconName )
	{
	}

	/// <summary> アイコンのスプライト名 </summary>
	public string getIconName { get { return iconName; } }

	public MenuListItemData Clone()
	{
		return new MenuListItemData( this );
	}
}
