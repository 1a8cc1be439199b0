/*
 * Declares a map item component's state: its main kind, subtype and item value, its map positions,
 * its animation stat and frame counters, and the sprite that draws it.
 */
using UnityEngine;

public class MapItem : MonoBehaviour
{
    /// <summary>
    /// メインタイプ
    /// </summary>
    public enum MainType
    {
        Coin = 0,
        HealHp,
        HealChakra,
        RangeUp,
        Dispel, // 解呪
    }

    /// <summary>
    /// サブタイプ
    /// </summary>
    public enum Type
    {
        Normal = 0,
        Rare,
        SRare,
        /// <summary>
        /// Count equals the number of subtypes before it (3) and is not a subtype itself.
        /// </summary>
        Count,
    }

    /// <summary>
    /// 状態
    /// </summary>
    public enum Stat
    {
        Idle = 0,
        Appear,
        Open,
        Disappear,
    }

    /// <summary>
    /// アイテム
    /// </summary>
    public enum Item
    {
        Coin = 0,
        SelfHealRate,
        AllHealRate,
        SelfHealAdd,
        AllHealAdd,

        Count,
    }

    public UISprite itemSprite;

    public float sortDeltaY
    {
        // The sort offset is the base line raised by riseY; with the default -20 and a riseY of 5,
        // it is -15.
        get { return baseLine + riseY; }
    }

    public float baseLine = -20f;
    public float riseY;
    public float radius = 20f;

    public MainType mainType;
    public Type type;
    public Vector2 mapPosition;
    public Vector2 mapStartPosition;
    public Stat stat;
    public int statFrame;
    public int effectFrame;
    public int vibrationFrame;

    public Item item;
    public int itemValue;
}
