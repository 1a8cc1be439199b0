/*
 * Pairs the file name of each bundled data asset with its lower-case project asset path, so
 * callers can locate an asset either by name or by full path.
 */
using UnityEngine;

public class AssetBundleBuilderPath
{
	public const string ICON_IMAGE_LIST_NAME = "iconimagelist.txt";
	public const string ICON_IMAGE_LIST_PATH = "assets/importassets/idlist/iconimagelist.txt";
	public const string UNIT_LIST_NAME = "unitlist.prefab";
	public const string UNIT_LIST_PATH = "assets/sourceresources/unitdata/unitlist.prefab";
	public const string SKILL_LIST_NAME = "skilllist.prefab";
	public const string SKILL_LIST_PATH = "assets/sourceresources/unitdata/skilllist.prefab";
	public const string ENEMY_LIST_NAME = "enemyunitlist.prefab";
	public const string ENEMY_LIST_PATH = "assets/sourceresources/unitdata/enemyunitlist.prefab";
	public const string PLAYER_PARAM_NAME = "playerparam.bytes";
	public const string PLAYER_PARAM_PATH = "assets/importassets/playerdatabin/playerparam.bytes";
	/// <summary>
	/// The icon entries carry a {0} slot for string.Format; formatting with 3 gives icons3.png and
	/// assets/importassets/icon/icons3.png.
	/// </summary>
	public const string ICONS_NAME = "icons{0}.png";
	public const string ICONS_PATH = "assets/importassets/icon/icons{0}.png";
}
