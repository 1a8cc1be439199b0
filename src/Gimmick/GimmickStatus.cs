using System;
using System.Collections.Generic;
using UnityEngine;
using RandomInt = GameBattle.GameUtility.RandomInt;

namespace Gimmick
{
	/// <summary>
	/// A map-data vector. It converts to and from Vector2 so the data can be read as a position.
	/// </summary>
	[Serializable]
	public class GVector2
	{
		public float x;
		public float y;

		public GVector2() { }

		public GVector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public GVector2 Clone { get { return new GVector2(x, y); } }

		public static implicit operator Vector2(GVector2 v) { return v != null ? new Vector2(v.x, v.y) : Vector2.zero; }
		public static implicit operator GVector2(Vector2 v) { return new GVector2(v.x, v.y); }
	}

	/// <summary>
	/// One placed area of a gimmick: a box centred on position, turned so its length runs along
	/// up, with effectId naming the floor effect drawn there (0 for none).
	/// </summary>
	[Serializable]
	public class MapPoint : GameBattle.GameUtility.CloneObject<MapPoint>
	{
		public GVector2 position = new GVector2();
		public GVector2 up = new GVector2(0f, 1f);
		public GVector2 scale = new GVector2(1f, 1f);
		public int effectId;

		protected override void DeepCopy(MapPoint p)
		{
			p.position = position.Clone;
			p.up = up.Clone;
			p.scale = scale.Clone;
		}
	}

	/// <summary>
	/// Hit box of a map gimmick in centred map space.
	/// </summary>
	public struct GCollision
	{
		public Vector2 point;
		public Vector2 up;
		public Vector2 scale;
	}

	/// <summary>
	/// What a gimmick does. life below 0 never breaks; turn, wait, next and repeat are read
	/// only while their minimum is valid (above 0).
	/// </summary>
	[Serializable]
	public class Data : GameBattle.GameUtility.CloneObject<Data>
	{
		public Type type;
		public Target target = Target.All;
		public bool isTrap;
		public bool floor;
		public int mapGimmickId;
		public int life = -1;
		public int param1;
		public int param2;
		public int param3;
		public int param4;
		public RandomInt turn = new RandomInt();
		public RandomInt wait = new RandomInt();
		public RandomInt next = new RandomInt();
		public RandomInt repeat = new RandomInt();
		public GVector2 mapPosition = new GVector2();

		protected override void DeepCopy(Data d)
		{
			d.turn = turn.Clone;
			d.wait = wait.Clone;
			d.next = next.Clone;
			d.repeat = repeat.Clone;
			d.mapPosition = mapPosition.Clone;
		}
	}

	/// <summary>
	/// A gimmick placed by the map data, with the areas it covers.
	/// </summary>
	[Serializable]
	public class Info
	{
		public Data data = new Data();
		public List<MapPoint> maps = new List<MapPoint>();
	}

	/// <summary>
	/// Running state of one gimmick; it is what a suspended battle saves.
	/// </summary>
	[Serializable]
	public class Status
	{
		public Data data = new Data();
		public bool isMapGimmick;
		public bool isInfiniteTurn;
		public bool isInfiniteLife;
		public int maxLife;
		public int currentTurn;
		public int turn;
		public int repeat;
		public MapPoint[] maps = new MapPoint[0];
		public CircleData range;

		[NonSerialized]
		private MapPoint[] collisionMaps;
		[NonSerialized]
		private GCollision[] collisionCache;

		/// <summary>
		/// Hit boxes of the map points, moved from the data's corner-origin space to centred map
		/// space the way StatusSupport moves the gimmick's own position. Rebuilt when maps is
		/// replaced.
		/// </summary>
		public GCollision[] collision
		{
			get
			{
				if (collisionMaps == maps && collisionCache != null)
				{
					return collisionCache;
				}
				Vector2 offset = GameManager.mapArea.size * 0.5f;
				if (GameManager.instance != null && GameManager.instance.container != null)
				{
					offset.y += (SystemConfig.virtualScreenHeight - GameManager.instance.container.mapFieldHeight) * 0.5f;
				}
				collisionCache = new GCollision[maps.Length];
				for (int i = maps.Length - 1; 0 <= i; --i)
				{
					MapPoint m = maps[i];
					collisionCache[i].point = (Vector2)m.position - offset;
					collisionCache[i].up = ((Vector2)m.up).normalized;
					collisionCache[i].scale = m.scale;
				}
				collisionMaps = maps;
				return collisionCache;
			}
		}

		public int len { get { return maps.Length; } }
	}
}
