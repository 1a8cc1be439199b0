using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle field of the current map: a Width x Height grid of chips over GameManager.mapArea,
/// one chip per 75 x 105 cell, cell (x, y) centred on ToPosition. Chip values: 0 floor, 1 wall,
/// 11 to 13 the deploy floor of buddy 1 to 3, 21 and up the enemy entrance of enter id 1 and up.
/// </summary>
[System.Serializable]
public class Map
{
	public const int Width = 10;
	public const int Height = 10;
	public const int ChipWall = 1;
	public const int ChipDeployFloor = 10;
	public const int ChipEnter = 20;

	public static readonly Vector2 cellSize = new Vector2(GameManager.mapArea.width / Width, GameManager.mapArea.height / Height);

	public uint mapId;
	public List<MapObj> mapObjList = new List<MapObj>();
	public List<EnvEff> mapEffList = new List<EnvEff>();
	public List<WaveInfo> attackerSet = new List<WaveInfo>();
	public List<Gimmick.Info> mapGimmickList = new List<Gimmick.Info>();
	public List<MapItemInfo> mapItemList = new List<MapItemInfo>();
	public MapInfo.Marutai marutai;
	public uint vipUnitId;
	public bool isChangeMapChip;
	public IVector2[] deployFloors = new IVector2[3];

	private float damageHealRate;
	private int[] chips = new int[Width * Height];

	/// <summary>
	/// A story event shows the map alone, without enemies, items or gimmicks.
	/// </summary>
	public void Init(MapInfo mapInfo, MapBgInfo mapBgInfo, EnemySetData enemySetData, MapLoader.CallerType callerType)
	{
		bool isBattle = callerType == MapLoader.CallerType.Battle;
		mapObjList = new List<MapObj>(mapBgInfo.mapObjList);
		mapEffList = new List<EnvEff>(mapBgInfo.envEffList);
		attackerSet = isBattle && enemySetData != null ? enemySetData.enemySet.ConvertAll(w => w.Clone()) : new List<WaveInfo>();
		mapGimmickList = isBattle ? new List<Gimmick.Info>(mapInfo.gimmickList) : new List<Gimmick.Info>();
		mapItemList = isBattle ? new List<MapItemInfo>(mapInfo.itemList) : new List<MapItemInfo>();
		marutai = mapInfo.marutai;
		vipUnitId = mapInfo.vipUnitId;
		damageHealRate = mapInfo.damageHealRate;
		isChangeMapChip = mapBgInfo.isChangeMapChip;
	}

	/// <summary>
	/// Takes the chips row by row; missing chips are floor. Deploy floors not given keep their
	/// last place.
	/// </summary>
	public void SetMapChip(int[] mapChips)
	{
		chips = new int[Width * Height];
		for (int i = Mathf.Min(chips.Length, mapChips.Length) - 1; 0 <= i; --i)
		{
			chips[i] = mapChips[i];
			int floor = chips[i] - ChipDeployFloor - 1;
			if (chips[i] < ChipEnter && 0 <= floor && floor < deployFloors.Length)
			{
				deployFloors[floor] = new IVector2(i % Width, i / Width);
			}
		}
	}

	private int GetChip(int x, int y)
	{
		if (x < 0 || Width <= x || y < 0 || Height <= y)
		{
			return ChipWall;
		}
		return chips[y * Width + x];
	}

	/// <summary>
	/// True for walls and for cells outside the grid.
	/// </summary>
	public bool isHit(int x, int y)
	{
		return GetChip(x, y) == ChipWall;
	}

	/// <summary>
	/// Cells of the given enter id, in row order.
	/// </summary>
	public List<IVector2> GetEnterPositions(int enterId)
	{
		List<IVector2> list = new List<IVector2>();
		for (int i = 0; i < chips.Length; ++i)
		{
			if (chips[i] == ChipEnter + enterId)
			{
				list.Add(new IVector2(i % Width, i / Width));
			}
		}
		return list;
	}

	public float GetDamageHealRate()
	{
		return damageHealRate;
	}

	/// <summary>
	/// Position is in grid space (corner origin shifted by half a cell). Returns the part of move
	/// a circle of the radius can make without entering a wall: all of it, else its x or its y
	/// part alone, else nothing.
	/// </summary>
	public Vector2 MoveCircle(Vector2 position, Vector2 move, float radius)
	{
		if (!IsHitCircle(position + move, radius)) return move;
		Vector2 moveX = new Vector2(move.x, 0f);
		if (!IsHitCircle(position + moveX, radius)) return moveX;
		Vector2 moveY = new Vector2(0f, move.y);
		if (!IsHitCircle(position + moveY, radius)) return moveY;
		return Vector2.zero;
	}

	private bool IsHitCircle(Vector2 center, float radius)
	{
		int x0 = Mathf.FloorToInt((center.x - radius) / cellSize.x);
		int x1 = Mathf.FloorToInt((center.x + radius) / cellSize.x);
		int y0 = Mathf.FloorToInt((center.y - radius) / cellSize.y);
		int y1 = Mathf.FloorToInt((center.y + radius) / cellSize.y);
		for (int y = Mathf.Max(0, y0); y <= Mathf.Min(Height - 1, y1); ++y)
		{
			for (int x = Mathf.Max(0, x0); x <= Mathf.Min(Width - 1, x1); ++x)
			{
				if (!isHit(x, y)) continue;
				float nx = Mathf.Clamp(center.x, x * cellSize.x, (x + 1) * cellSize.x);
				float ny = Mathf.Clamp(center.y, y * cellSize.y, (y + 1) * cellSize.y);
				if ((new Vector2(nx, ny) - center).sqrMagnitude < radius * radius) return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Pixel position on the 32 px config grid to screen position, as GameManager does.
	/// </summary>
	public Vector2 ConvertMapPosition(int x, int y)
	{
		if (GameManager.instance != null)
		{
			return GameManager.instance.ConvertMapPosition(x, y);
		}
		float gridW = 37.5f;
		float gridH = SystemConfig.virtualScreenHeight / 20f;
		return new Vector2(((x / 32) - 1) * gridW - SystemConfig.virtualScreenWidth * 0.5f + gridW * 0.5f, ((y / 32) - 1) * -gridH + SystemConfig.virtualScreenHeight * 0.5f);
	}

	/// <summary>
	/// Centre of a cell in corner-origin map space.
	/// </summary>
	public static Vector2 ToPosition(IVector2 point)
	{
		return new Vector2(point.x * cellSize.x, point.y * cellSize.y);
	}

	/// <summary>
	/// The position rounded to whole units.
	/// </summary>
	public static Vector2 ToIntPosition(Vector2 position)
	{
		return new Vector2(Mathf.Round(position.x), Mathf.Round(position.y));
	}
}
