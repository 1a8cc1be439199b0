/*
 * Base for scene objects that expire after a per-subclass time and test pairwise circle overlaps.
 * Update counts elapsed time and asks the manager in fm to destroy the object once the limit is
 * reached, and OnDestroy reports the removal with false.
 */
using UnityEngine;

public abstract class FingeringBase : MonoBehaviour
{
	/// <summary>手裏剣への変換</summary>
	public FingeringShuriken toShuriken
	{
		get { return this as FingeringShuriken; }
	}

	protected FingeringManager fm;
	/// <summary>
	/// Indexed [own type, other type]: only Shuriken against Signboard and the reverse can collide,
	/// so same-type pairs return false before any geometry test.
	/// </summary>
	private byte[,] collideTable = new byte[,] { { 0, 1 }, { 1, 0 } };
	private float arriveTime = 0f;

	protected virtual void Awake()
	{

	}

	protected virtual void Update()
	{
		// A non-positive arrive time disables expiry; true in the call below marks removal by
		// expiry.
		if (GetArriveTime() > 0f)
		{
			arriveTime += Time.deltaTime;
			if (arriveTime >= GetArriveTime())
			{
				fm.DestroyFingering(this, true);
			}
		}
	}

	protected virtual void OnDestroy()
	{
		fm.DestroyFingering(this, false);
	}

	public bool Collide(FingeringBase other)
	{
		if (collideTable[(int)GetFingeringType(), (int)other.GetFingeringType()] == 0)
		{
			return false;
		}

		return Collide(GetCollideParam(), other.GetCollideParam());
	}

	//当たり判定
	private bool Collide(CollideParam a, CollideParam b)
	{
		// Only circle against circle is tested, and any other pairing returns false.
		switch (a.type)
		{
			case CollideType.Circle:
				switch (b.type)
				{
					case CollideType.Circle:
						return TestCircleCircle(a, b);
					default:
						break;
				}
				break;
		}
		return false;
	}

	private bool TestCircleCircle(CollideParam a, CollideParam b)
	{
		float x = b.position.x - a.position.x;
		float y = b.position.y - a.position.y;
		float r = b.radius + a.radius;
		// Compares squared distance with the squared radius sum, which avoids a square root.
		// Example: centres (0,0) and (3,4) with radii 1 and 4 give 25 ≤ 25, so touching counts as
		// a hit.
		return (x * x + y * y) <= (r * r);
	}

	//================================================
	//FingeringBase interface
	//================================================
	public abstract FingeringType GetFingeringType();

	public abstract float GetArriveTime();

	public abstract void Setup(FingeringManager manager, params string[] args);

	protected abstract CollideParam GetCollideParam();

	public abstract bool IsCollide();

	public abstract void CollideCallback(FingeringBase other);

	//================================================
	//型定義
	//================================================
	public enum FingeringType
	{
		Shuriken = 0,
		Signboard,
	}
	protected enum CollideType
	{
		Circle = 0,
	}

	protected class CollideParam
	{
		public CollideType type;
		/// <summary>位置</summary>
		public Vector2 position;
		/// <summary>半径</summary>
		public float radius;
	}
}
