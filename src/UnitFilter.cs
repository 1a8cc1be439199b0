/*
 * Holds a unit-list filter and tests units against it. Attribute, rarity and blazing selections
 * are packed from bool arrays into bit masks, while types stay a 22-entry bool array indexed by
 * type id, all true by default. IsMeets passes a unit only when its attribute bit, its rarity bit
 * and at least one of its types all match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class UnitFilter
{
  private Int32       attrs;

  private Int32       rares;

  private Boolean[]   types = Enumerable.ToArray(Enumerable.Repeat(true, 22));

  private Int32       blazing;

  public UnitFilter()
  {
    // With the masks at zero, IsMeets rejects every unit until SetAttributes and SetRares or
    // SetBlazing are called.
    this.attrs   = 0;
    this.rares   = 0;
    this.blazing = 0;
  }

  #region private function

  // フィルター状態をビットフラグに変換
  private Int32 ConvertToFlag(Boolean[] args)
  {
    Int32 flag = 0;

    Int32 length = args.Length;
    for (Int32 index = 0; index < length; index++)
    {
      if (args[index])
      {
        // Element i sets bit i, so {true, false, true} gives 5.
        flag |= 1 << index;
      }
    }

    return flag;
  }

  #endregion

  // 属性設定
  public void SetAttributes(Boolean[] _attributes)
  {
    this.attrs = ConvertToFlag(_attributes);
  }

  // レア度設定
  public void SetRares(Boolean[] _rares)
  {
    this.rares = ConvertToFlag(_rares);
  }

  // タイプ設定
  public void SetTypes(Boolean[] _types)
  {
    // CopyTo writes from the start of the existing array, so a shorter input leaves later entries
    // unchanged and a longer one throws.
    _types.CopyTo(this.types, 0);
  }

  //ブレいじ設定
  public void SetBlazing(Boolean[] _blazing)
  {
      this.blazing = ConvertToFlag(_blazing);
  }

  /// <summary>
  /// 引数のユニットがフィルター条件を満たすか判定
  /// </summary>
  /// <param name="_unit">ユニット</param>
  /// <returns>満たしていればtrue</returns>
  public Boolean IsMeets(Unit _unit)
  {
    Boolean ret = true;
    // attr is one-based: attr 3 tests bit 2, value 4.
    ret &= (0 != (1 << (_unit.attr - 1) & this.attrs));

    //ブレイジングであればそちらを見る。
    if (_unit.rare <= 6){
        // Rarities 1 to 6 map to bits 0 to 5; units with IsDegMixEnabled are checked against the
        // blazing mask instead of the rare mask.
        ret &= (0 != (1 << (_unit.rare - 1) & (_unit.IsDegMixEnabled ? this.blazing : this.rares)));
    }else{
        // Rarity 90 or above uses bit 6, value 64, and rarities 7 to 89 never pass.
        ret &= ((_unit.rare >= 90) && (0 != (64 & (_unit.IsDegMixEnabled ? this.blazing : this.rares))));
    }

    var buff = false;
    for( Int32 i = 0; i < _unit.charaTypes.Length; ++i ) {
      // A zero after the first entry ends the type list, while a zero in the first entry is still
      // looked up as type 0.
      if (_unit.charaTypes[i] == 0 && i>0) {
        break;
      }
      // Type ids index the array directly, so they must be below 22.
      buff |= this.types[_unit.charaTypes[i]];
    }
    ret &= buff;

    return ret;
  }

  // 条件を満たすユニットか判定
  public Boolean IsMeets(InfiniteScrollItemUnitList.UnitListData _unit)
  {
    return IsMeets(_unit.unit);
  }

  // フレンドデータがユニットフィルターに合致しているかチェック
  public Boolean IsMeets( InfiniteScrollFriendListItem.Friend _friend )
	{
		// ユニットデータを取得
		Unit chara = SingleObject<ExternalData>.instance.GetUnit( _friend.friendData.chara_id, GameConfig.BattleMode.Normal );
		
		return IsMeets(chara);
	}

  #region override
  public static Boolean operator ==(UnitFilter luf, UnitFilter ruf)
  {
    var objectEquals = ReferenceEquals(luf,ruf);
    if(objectEquals){
      return true;
     }
    if ((object)luf == null || (object)ruf == null)
    {
      return false;
    }
    if (luf.attrs == ruf.attrs && luf.rares == ruf.rares && luf.blazing == ruf.blazing && isTypes(luf.types,ruf.types))
    {
      return true;
    }
    return false;
  }

  public static Boolean isTypes(Boolean[] luf, Boolean[] ruf)
  {
    if (luf.Length != ruf.Length)
    {
      return false;
    }
    for (Int32 i = 0; i < luf.Length; ++i)
    {
      if (luf[i] != ruf[i])
      {
        return false;
      }
    }
    return true;
  }
  
  public static Boolean operator !=(UnitFilter luf, UnitFilter ruf)
  {
    return !(luf==ruf);
  }
  
  public override Boolean Equals(object obj)
  {
    // Equals and GetHashCode keep reference behaviour, so == can be true for two filters that
    // Equals treats as different.
    return base.Equals(obj);
  }
  
  public override Int32 GetHashCode()
  {
    return base.GetHashCode();
  }
  #endregion
}
