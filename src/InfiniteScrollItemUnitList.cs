/*
 * Runs one row of a scrolling unit list. When the row wakes it builds five icon objects once.
 * After that, each call to UpdateIconBaseData refills those icons from the row's own slice of unit
 * data. A slot's global index is its column plus the row number times five, and that index is
 * checked against the parent scroll's full list to choose a filled, deleted or empty icon. The
 * nested UnitListData type holds display data for an owned character, a material character or an
 * empty placeholder. It also offers static sort and filter helpers that a caller applies to the
 * list before rows are filled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InfiniteScrollItemUnitList : InfiniteScrollItemBase
{
	/// <summary>1行に表示するユニットアイコンの数</summary>
	public const int UNIT_LIST_ICON_COUNT = 5;

	/// <summary>ユニットアイコン同士の隙間  </summary>
	public const float UNIT_ICON_MARGIN = 140f;

	/// <summary>初期化したTransFormを格納(重くなるのでnewしない)</summary>
	private Transform m_transform;

	/// <summary>スクロールの親スクリプト</summary>
	public InfiniteScrollUnitList scrollUnitList;

	/// <summary>ユニットアイコンBase</summary>
	public GameObject unitIconBasePrefab;

	/// <summary>ユニットアイコンTexture</summary>
	public GameObject unitIconTexturePrefab;

	/// <summary>持ってるユニットのリスト  </summary>
	public List<UnitListData> units;

	/// <summary>コライダー 1行分のアイコンの数   </summary>
	public List<BoxCollider> unitColliders;

	/// <summary>アイコンのスクリプト  </summary>
	public List<UnitIconBase> UnitBases;

	/// <summary>ソートの種類  </summary>
	public InfiniteScrollItemBase.SortType sortType = InfiniteScrollItemBase.SortType.None;

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake()
	{
		// UnitBases must already be a non-null list when Awake runs, because slots are appended to
		// it here and later read by index 0 to 4.
		base.Awake();

		// TransFormの取得
		m_transform = transform;

		// 表示分のPrefabを作る
		for (int i = 0; i < UNIT_LIST_ICON_COUNT; i++)
		{
			// 表示位置の設定
			GameObject UnitObject = GameObject.Instantiate(unitIconBasePrefab) as GameObject;
			Transform UnitTransform = UnitObject.transform;
			// The icon is parented to the cached row transform before scale and position are set,
			// so both values are relative to the row.
			UnitTransform.parent = m_transform;
			UnitTransform.localScale = new Vector3(1f, 1f, 1f);
			// Columns are 140 apart starting at -280, so slots 0 to 4 land at x = -280, -140, 0,
			// 140 and 280, a row centred on this object.
			UnitTransform.localPosition = new Vector3(-280f + UNIT_ICON_MARGIN * i, 0, 0);

			// アイコンの情報を作成
			UnitIconBase unitBase = UnitObject.GetComponent<UnitIconBase>();

			// アイコンのTextureを作成
			GameObject iconTexture = GameObject.Instantiate(unitIconTexturePrefab) as GameObject;
			Transform iconTransform = iconTexture.transform;
			// The texture becomes a child of the icon base at its origin, so it moves with that
			// slot.
			iconTransform.parent = UnitTransform;
			iconTransform.localScale = new Vector3(1f, 1f, 1f); 
			iconTransform.localPosition = Vector3.zero;
			// The texture prefab must carry a UITexture, since the icon script keeps this
			// reference for later data updates.
			unitBase.iconTexture = iconTexture.GetComponent<UITexture>();

			// アイコンの情報をリスト格納
			UnitBases.Add(unitBase);
		}
	}

	/// <summary>
	/// 表示しているアイコン全てのデータを更新
	/// </summary>
	public void UpdateIconBaseData()
	{
		for (int i = 0; i < UNIT_LIST_ICON_COUNT; i++)
		{
			// Maps the column to a position in the whole list, for example row 3, column 2 gives 2
			// + 3 * 5 = 17.
			int currentUnitIndex = i + (listNo * UNIT_LIST_ICON_COUNT);
			
			// The album screen uses a separate branch in which icons depend on collection status
			// instead of the delete flag.
			if (ed.transitParam.to != (uint)TransitMode.Unit_Album_Top)
			{
				// A slot is filled only when this row has an entry at column i and the parent list
				// reaches the global index. A last row holding two units therefore shows columns 2
				// to 4 as empty.
				if (units.Count - 1 >= i && scrollUnitList.units.Count - 1 >= currentUnitIndex)
				{
					// A positive delete flag includes the placeholder built by the parameterless
					// constructor, which sets delete to 1, so padding entries hide their icon
					// instead of drawing data.
					if (units[i].delete > 0)
					{
						//非表示アイコン
						UnitBases[i].DeleteIcon();
					}
					else
					{
						// charaNum is passed through so material entries can show their count.
						// Owned-character entries always carry 0.
						UnitBases[i].EditUnitData(true, true, false, units[i], true, true, sortType, null, null, units[i].charaNum);
					}
				}
				else
				{
					//空のアイコン
					UnitBases[i].SetEject(false, currentUnitIndex);
				}
			}
			else
			{
				if (units.Count - 1 >= i && scrollUnitList.units.Count - 1 >= currentUnitIndex)
				{
					// Collection status is looked up by the master unit id rather than by the
					// per-character number.
					if (ed.IsAlbumChara(units[i].unit.id))
					{
						UnitBases[i].EditUnitData(units[i], sortType);
					}
					else
					{
						//貰ってないキャラ
						UnitBases[i].SetEjectAlbum(false, currentUnitIndex);
					}
				}
				else
				{
					//空のアイコン
					UnitBases[i].SetEject(false, currentUnitIndex);
				}
			}
		}
	}

	/// <summary>
	/// アイコンの表示オン・オフ
	/// </summary>
	private void EnableIconObject(int _index, bool _isEnable)
	{
		// 設定変更時のみ叩く 
		if(UnitBases[_index].gameObject.activeSelf != _isEnable)
			UnitBases[_index].gameObject.SetActive(_isEnable);
	}

	/// <summary>
	/// Update
	/// </summary>
	public override void Update()
	{
		base.Update();
	}

	
	/// <summary>
	/// UnitListScrollで使用するデータ
	/// </summary>
	[Serializable]
	public class UnitListData : Net.CharaData
	{
		/// <summary>キャラインストのマスターデータ </summary>
		public Unit unit;
		
		/// <summary>必殺タイプ  </summary>
		public int skillType;
		
		/// <summary>取得時間  </summary>
		public int getTime;
		
		/// <summary>削除フラグ  </summary>
		public int delete;
		
		/// <summary>キャラクター表示枚数(分裂用)  </summary>
		public uint charaNum;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UnitListData(Unit _unit, Net.CharaData _charaData, int _skillType, DateTime _getTime, int _delete = 0)
		{
			// Copies every stat from the owned character's data, so later changes to that source
			// object do not reach this entry.
			unit = _unit;
			chara_no		= _charaData.chara_no;
			chara_id		= _charaData.chara_id;
			chara_exp		= _charaData.chara_exp;
			chara_level		= _charaData.chara_level;
			skill_level 	= _charaData.skill_level;
			ability_count	= _charaData.ability_count;
			luck			= _charaData.luck;
			plus_s			= _charaData.plus_s;
			plus_a			= _charaData.plus_a;
			plus_d			= _charaData.plus_d;
			plus_sp			= _charaData.plus_sp;
			favorite_flag	= _charaData.favorite_flag;
			growth_count	= _charaData.growth_count;
			exlimit_count	= _charaData.exlimit_count;
			grade			= _charaData.grade;
							
			skillType = _skillType;
			// The acquisition time is stored as an integer produced by TimeUtility.GetUnixTime
			// rather than as a DateTime.
			getTime = TimeUtility.GetUnixTime(_getTime);
			delete = _delete;
			charaNum = 0;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UnitListData(Unit _unit, Net.CharaMaterialData _charaData, int _skillType, DateTime _getTime, int _delete = 0)
		{
			unit = _unit;
			// Material entries have no per-character number or progress, so level, skill level,
			// luck and grade start at 1 and the counters at 0.
			chara_no		= 0;
			chara_id		= _charaData.chara_id;
			chara_exp		= 0;
			chara_level		= 1;
			skill_level 	= 1;
			ability_count	= 0;
			luck			= 1;
			// The plus values come from the master unit's drop values, because the material data
			// supplies no stats of its own.
			plus_s			= _unit.dropPlus_s;
			plus_a			= _unit.dropPlus_a;
			plus_d			= _unit.dropPlus_d;
			plus_sp			= _unit.dropPlus_sp;
			favorite_flag	= 0;
			growth_count	= 0;
			exlimit_count	= 0;
			grade			= 1;
									
			skillType = _skillType;
			getTime = TimeUtility.GetUnixTime(_getTime);
			delete = _delete;
			// Only this constructor sets a non-zero display count, taken from the material's num.
			charaNum = _charaData.num;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UnitListData()
		{
			// Builds an empty padding entry with no master unit. Its delete value of 1 keeps the
			// icon code from reading the null unit.
			unit			= null;
			chara_no		= 0;
			chara_id		= 0;
			chara_exp		= 0;
			chara_level		= 0;
			skill_level 	= 0;
			ability_count	= 0;
			luck			= 0;
			plus_s			= 0;
			plus_a			= 0;
			plus_d			= 0;
			plus_sp			= 0;
			favorite_flag	= 0;
			growth_count	= 0;
			exlimit_count	= 0;
			grade			= 1;
			skillType = 0;
			getTime = 0;
			delete = 1;
			charaNum = 0;
		}

		/// <summary>
		/// Sorts in place with List.Sort and returns the same list, so the caller's list is
		/// reordered. A null list is returned unchanged.
		/// </summary>
		public static List<UnitListData> SortList(List<UnitListData> _units, SortType _type, SortOrder _order)
		{
			if (_units == null)
			{
				return _units;
			}

			//タイプ別にソート
			switch (_type)
			{
				case SortType.Attribute:
					_units.Sort(CompareByAttr1);
					break;
				case SortType.Level:
					_units.Sort(CompareByLevel);
					break;
				case SortType.Hp:
					_units.Sort(CompareByHp);
					break;
				case SortType.Attack:
					_units.Sort(CompareByAtk);
					break;
				case SortType.Reach:
					_units.Sort(CompareByReach);
					break;
				case SortType.Rare:
					_units.Sort(CompareByRare);
					break;
				case SortType.Cost:
					_units.Sort(CompareByCost);
					break;
				case SortType.GetTime:
					_units.Sort(CompareByGetTime);
					break;
				case SortType.MixCount:
					_units.Sort(CompareByMixCount);
					break;
				case SortType.Luck:
					_units.Sort(CompareByLuck);
					break;
				case SortType.Plus:
					_units.Sort(CompareByPlus);
					break;
				case SortType.Favorite:
					_units.Sort(CompareByFavorite);
					break;
				case SortType.ExLimit:
					_units.Sort(CompareByExLimit);
					break;
				case SortType.Affiliation:
					_units.Sort(CompareByAffiliation);
					break;
				case SortType.L_Hp:
					_units.Sort(CompareByLeagueHp);
					break;
				case SortType.L_Attack:
					_units.Sort(CompareByLeagueAtk);
					break;
				case SortType.L_Speed:
					_units.Sort(CompareByLeagueSpeed);
					break;
				case SortType.L_Reach:
					_units.Sort(CompareByLeagueReach);
					break;
				case SortType.L_Plus:
					_units.Sort(CompareByLeaguePlus);
					break;
				case SortType.CharNo:
					_units.Sort(CompareByCharaNo);
					break;
				case SortType.ListNo:
					_units.Sort(CompareByListNo);
					break;
				case SortType.Tokkou:
					// Tokkou mode handles the sort order itself and returns a new list, leaving
					// the input's order untouched. Callers must therefore use the return value.
					return _units = SortByTokkou(_units, _order);
				default:
					// Any unlisted type falls back to collection order.
					_units.Sort(CompareByListNo);
					break;
			}

			//降順なら逆順に
			if (_order == SortOrder.down)
			{
				// Descending order is produced by reversing the ascending result, which also
				// reverses the level and ability tie-breaks inside equal groups.
				_units.Reverse();
			}

			return _units;
		}

		//ソート用関数  属性
		public static int CompareByAttr1(UnitListData a, UnitListData b)
		{
			// Each comparer below returns the difference of its key, so a negative value puts a
			// first. Ties fall through to CompareSortUnitLv, which needs a non-null unit on both
			// entries.
			if (a.unit.attr - b.unit.attr == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.attr - b.unit.attr;
		}

		public static int CompareByAttr2(UnitListData a, UnitListData b)
		{
			if (a.unit.attr2 - b.unit.attr2 == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.attr2 - b.unit.attr2;
		}

		public static int CompareByType1(UnitListData a, UnitListData b)
		{
			if (a.unit.type - b.unit.type == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.type - b.unit.type;
		}

		public static int CompareByType2(UnitListData a, UnitListData b)
		{
			if (a.unit.type2 - b.unit.type2 == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.type2 - b.unit.type2;
		}

		//ソート用関数 レベル
		public static int CompareByLevel(UnitListData a, UnitListData b)
		{
			// Equal levels still go to the shared tie-break, which will then order by collection
			// number and ability count.
			if (a.chara_level - b.chara_level == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return (int)(a.chara_level - b.chara_level);
		}

		//ソート用関数 HP
		public static int CompareByHp(UnitListData a, UnitListData b)
		{
			if (a.unit.GetHp(a.chara_level) - b.unit.GetHp(b.chara_level) == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.GetHp(a.chara_level) - b.unit.GetHp(b.chara_level);
		}

		//ソート用関数 攻撃力
		public static int CompareByAtk(UnitListData a, UnitListData b)
		{
			if (a.unit.GetAtk(a.chara_level) - b.unit.GetAtk(b.chara_level) == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.GetAtk(a.chara_level) - b.unit.GetAtk(b.chara_level);
		}

		//ソート用関数 防御力
		public static int CompareByDef(UnitListData a, UnitListData b)
		{
			if (a.unit.GetDef(a.chara_level) - b.unit.GetDef(b.chara_level) == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.GetDef(a.chara_level) - b.unit.GetDef(b.chara_level);
		}

		//ソート用関数 消費コスト
		public static int CompareByCost(UnitListData a, UnitListData b)
		{
			// Cost is computed from the whole entry, so the same master unit can sort differently
			// depending on the per-character data.
			if (a.unit.GetCostWithAbility(a) - b.unit.GetCostWithAbility(b) == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.GetCostWithAbility(a) - b.unit.GetCostWithAbility(b);
		}

		//ソート用関数 レアリティ
		public static int CompareByRare(UnitListData a, UnitListData b)
		{
			if (a.unit.rare - b.unit.rare == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.rare - b.unit.rare;
		}

		//ソート用関数 射程
		public static int CompareByReach(UnitListData a, UnitListData b)
		{
			if (a.unit.GetRange() - b.unit.GetRange() == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.GetRange() - b.unit.GetRange();
		}

		//ソート用関数 お気に入り
		public static int CompareByFavorite(UnitListData a, UnitListData b)
		{
			if (a.favorite_flag - b.favorite_flag == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.favorite_flag - b.favorite_flag;
		}

		//ソート用関数 限界突破
		public static int CompareByExLimit(UnitListData a, UnitListData b)
		{
			// Unlike the other comparers, ties here go through CompareByListNo, which reaches the
			// same level and ability tie-break only after comparing album ids.
			if (a.exlimit_count - b.exlimit_count == 0)
			{
				return CompareByListNo(a, b);
			}

			return a.exlimit_count - b.exlimit_count;
		}
		
		//ソート用関数 所属
		public static int CompareByAffiliation(UnitListData a, UnitListData b)
		{
			// Index 0 is read before the battle-unit checks, so charaTypes must have at least one
			// entry for every unit, including non-battle ones.
			int tmpAffiliation = (int)(b.unit.charaTypes[0] - a.unit.charaTypes[0]);

			if (!a.unit.IsBattleUnit() && !b.unit.IsBattleUnit())
			{
				return CompareByListNo(a, b);
			}
			
			// Non-battle units sink below battle units: when only a is non-battle, returning 1
			// places it after b.
			if (!a.unit.IsBattleUnit())
			{
				return 1;
			}
			
			if (!b.unit.IsBattleUnit())
			{
				return -1;
			}

			if (tmpAffiliation == 0)
			{
				// Types are compared descending (b minus a) slot by slot up to a's charaTypeCount,
				// so b.unit.charaTypes needs at least that many entries. For example, a = 2 and b
				// = 5 at index 0 gives 3, placing b first.
				for (int i = 1; i < a.unit.charaTypeCount; i++)
				{
					tmpAffiliation = (int)(b.unit.charaTypes[i] - a.unit.charaTypes[i]);
					
					if (tmpAffiliation != 0)
					{
						break;
					}
				}
				
				if (tmpAffiliation == 0)
				{
					// Units whose types match in every compared slot fall back to collection
					// order.
					tmpAffiliation = CompareByListNo(a, b);
				}
			}
			
			return tmpAffiliation;
		}


		//ソート用関数 リーグHP
		public static int CompareByLeagueHp(UnitListData a, UnitListData b)
		{
			if (a.unit.GetLeagueHp(a.chara_level) - b.unit.GetLeagueHp(b.chara_level) == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.GetLeagueHp(a.chara_level) - b.unit.GetLeagueHp(b.chara_level);
		}

		//ソート用関数 リーグ攻撃力
		public static int CompareByLeagueAtk(UnitListData a, UnitListData b)
		{
			if (a.unit.GetLeagueAtk(a.chara_level) - b.unit.GetLeagueAtk(b.chara_level) == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.GetLeagueAtk(a.chara_level) - b.unit.GetLeagueAtk(b.chara_level);
		}
		
		/// <summary>
		/// 昇順ソート　リーグ射程
		/// </summary>
		public static int CompareByLeagueReach(UnitListData a, UnitListData b)
		{
			if (a.unit.GetLeagueRange() - b.unit.GetLeagueRange() == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.GetLeagueRange() - b.unit.GetLeagueRange();
		}

		//ソート用関数 リーグスピード
		public static int CompareByLeagueSpeed(UnitListData a, UnitListData b)
		{
			// League speed compares GetSpeed at each entry's own level, like the other league stat
			// comparers.
			if (a.unit.GetSpeed(a.chara_level) - b.unit.GetSpeed(b.chara_level) == 0)
			{
				return CompareSortUnitLv(a, b);
			}

			return a.unit.GetSpeed(a.chara_level) - b.unit.GetSpeed(b.chara_level);
		}
		
		//ソート用関数 リーグ厳選
		public static int CompareByLeaguePlus(UnitListData a, UnitListData b)
		{
			// The league variant sums four plus values including plus_sp, while CompareByPlus sums
			// only s, a and d.
			if (a.plus_s + a.plus_a + a.plus_d + a.plus_sp - (b.plus_s + b.plus_a + b.plus_d + b.plus_sp) == 0)
			{
				return CompareSortUnitLv(a, b);
			}
			
			return (int)(a.plus_s + a.plus_a + a.plus_d + a.plus_sp - (b.plus_s + b.plus_a + b.plus_d + b.plus_sp));
		}

		//ソート用関数 獲得時間
		public static int CompareByGetTime(UnitListData a, UnitListData b)
		{
			// Orders by chara_no ascending without reading getTime. Equal numbers return 0 with no
			// further tie-break, so their relative order after List.Sort is not fixed.
			if (a.chara_no > b.chara_no)
			{
				return 1;
			}
			
			if (a.chara_no < b.chara_no)
			{
				return -1;
			}
			
			return 0;
		}
		
		//ソート用関数  素材分解時のソート
		public static int CompareByMixCount(UnitListData a, UnitListData b)
		{
			if (a.growth_count - b.growth_count == 0)
			{
				return CompareSortUnitLv(a, b);
			}
			
			return (int)(a.growth_count - b.growth_count);
		}

		//ソート用関数 運
		public static int CompareByLuck(UnitListData a, UnitListData b)
		{
			if (a.luck - b.luck == 0)
			{
				return CompareSortUnitLv(a, b);
			}
			
			return (int)(a.luck - b.luck);
		}

		//ソート用関数 厳選値
		public static int CompareByPlus(UnitListData a, UnitListData b)
		{
			if (a.plus_s + a.plus_a + a.plus_d - (b.plus_s + b.plus_a + b.plus_d) == 0)
			{
				return CompareSortUnitLv(a, b);
			}
			
			return (int)(a.plus_s + a.plus_a + a.plus_d - (b.plus_s + b.plus_a + b.plus_d));
		}
		
		//ソート用関数 キャラNo
		public static int CompareByCharaNo(UnitListData a, UnitListData b)
		{
			// Groups entries by the master unit's sameId, then applies the shared tie-break.
			if (a.unit.sameId - b.unit.sameId == 0)
			{
				return CompareSortUnitLv(a, b);
			}
			
			return (int)(a.unit.sameId - b.unit.sameId);
		}

		//ソート用関数  図鑑登録順
		public static int CompareByListNo(UnitListData a, UnitListData b)
		{
			// Equal album ids reach CompareSortUnitLv, which repeats the id check and then
			// compares level and ability count.
			if (a.unit.albumId - b.unit.albumId == 0)
			{
				return CompareSortUnitLv(a, b);
			}
			
			return (int)(a.unit.albumId - b.unit.albumId);
		}
		
		/// <summary>
		/// ユニット一覧ソート時の比較
		/// （図鑑Noが等しい場合はレベル、次にアビリティ数の降順で比較）
		/// </summary>
		/// <param name="a">整列元ユニットリスト</param>
		/// <param name="b">比較対象ユニットリスト</param>
		/// <returns>比較結果値</returns>
		private static int CompareSortUnitLv(UnitListData a, UnitListData b)
		{
			//※図鑑Noが同じ場合はレベル、次にアビリティ数を使用
			if (a.unit.albumId == b.unit.albumId)
			{
				// Within one collection number, higher level comes first (b minus a). For example,
				// levels 50 and 30 give -20, placing the level-50 entry first. Equal levels then
				// put the higher ability count first.
				return (a.chara_level != b.chara_level) ?
					(int)(b.chara_level - a.chara_level):
					(int)(b.ability_count - a.ability_count);
			}
			// Different collection numbers sort ascending by id.
			return (int)(a.unit.albumId - b.unit.albumId);
		}

		
		/// <summary>
		/// 特効優先ソート
		/// </summary>
		/// <param name="_units">ユニットリスト</param>
		/// <param name="_order">アップ昇順ソート</param>
		/// <returns>ソート済みユニットリスト</returns>
		public static List<UnitListData> SortByTokkou(List<UnitListData> _units,
		                                              SortOrder _order)
		{
			// Tokkou membership and the transit mode are read from the shared ExternalData
			// instance, so the result depends on the current screen.
			ExternalData ed = SingleObject<ExternalData>.instance;
			
			List<UnitListData> _retUnitList = new List<UnitListData>();
			List<UnitListData> _tokkouUnitList = new List<UnitListData>();
			List<UnitListData> _otherUnitList = new List<UnitListData>();
			
			//ユニットにHPアップ属性が含まれるか判定
			bool wHpup = false;
			// The listed unit-management screens check tokkou without the HP-up flag. Every other
			// screen passes true.
			switch ((TransitMode)ed.transitParam.to)
			{
			case TransitMode.Unit_Top:
			case TransitMode.Unit_Material:
			case TransitMode.Mix_Top:
			case TransitMode.Unit_LocationAddMulti_Mission_Guest:
			case TransitMode.Unit_MixSelect:
			case TransitMode.Unit_MixAddMulti:
			case TransitMode.Unit_EvolveSelect:
			case TransitMode.Unit_ExceedLimitSelect:
			case TransitMode.Unit_SellAddMulti:
			case TransitMode.Unit_LocationSelectOne:
			case TransitMode.Unit_LocationSelectOne_Mission_Guest:
			case TransitMode.Unit_LocationAddMulti:
				wHpup = false;
				break;
				
			default:
				wHpup = true;
				break;
			}
			
			//特効キャラかどうかで分割
			foreach (var tmpUnit in _units)
			{
				// Each entry lands in exactly one of the two groups, keyed by its character id.
				if (ed.IsTokkouChara((int)tmpUnit.chara_id, wHpup))
				{
					_tokkouUnitList.Add(tmpUnit);
				}
				else
				{
					_otherUnitList.Add(tmpUnit);
				}
			}
			
			// Each group is ordered by ascending attribute. The requested order does not reverse
			// this inner ordering.
			_tokkouUnitList.Sort(CompareByAttr1);
			_otherUnitList.Sort(CompareByAttr1);

			//特殊アイコンのソート順によって分割したリストの並びを変更
			switch (_order)
			{
				// Ascending order puts tokkou characters first. Every other value puts them last.
				case SortOrder.up:
					_tokkouUnitList.AddRange(_otherUnitList);
					_retUnitList = _tokkouUnitList;
					break;
				default:
					_otherUnitList.AddRange(_tokkouUnitList);
					_retUnitList = _otherUnitList;
					break;
			}
			
			return _retUnitList;
		}
		
		/// <summary>
		/// リストをフィルタで絞り込み
		/// </summary>
		/// <param name="_units">渡すUnitのList</param>
		/// <param name="_filter">条件として渡すフィルター</param>
		/// <returns>絞込みを行ったList</returns>
		public static List<UnitListData> FilterList(List<UnitListData> _units, UnitFilter _filter)
		{
			// With no list or no filter the input is returned as the same reference, not a copy.
			if (_units == null || _filter == null)
			{
				return _units;
			}

			// Matching entries are copied into a new list in their original order, and the input
			// list is left unchanged.
			List<UnitListData> _sortedUnits = new List<UnitListData>();
			
			foreach (UnitListData unit in _units)
			{
				if (_filter.IsMeets(unit))
				{
					_sortedUnits.Add(unit);
				}
			}
			
			return _sortedUnits;
			
		}
	}
}
