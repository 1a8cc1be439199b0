using UnityEngine;
using BuddyUnit = GameManager.BuddyUnit;

/// <summary>
/// Swaps a buddy's front and back units: the plate icons slide into each other's place over
/// cChangeTime, then the back unit takes the front's place on the field (its buddy status and stand motion, the
/// connect links rebuilt: GameManager.ChangeEndMotion). A drag on a plate icon
/// previews the slide.
/// </summary>
public class BattleChangeManager
{
	private const float cChangeTime = 0.3f;

	private BuddyUnit changeBuddy;
	private float changeT;

	public BattleChangeManager()
	{
	}

	public bool isChange()
	{
		return changeBuddy != null;
	}

	/// <summary>
	/// Starts the swap. Refused while another swap runs, when there is no living back unit, or
	/// while a change bind holds the buddy unless forced.
	/// </summary>
	public bool SetChangeBuddy(BuddyUnit buddy, bool force = false)
	{
		if (changeBuddy != null || buddy == null || !buddy.back || !buddy.back.isAlive)
		{
			return false;
		}
		if (!force && buddy.front && buddy.isChangeBind)
		{
			return false;
		}
		changeBuddy = buddy;
		changeT = 0f;
		return true;
	}

	public void Update()
	{
		if (changeBuddy == null)
		{
			return;
		}
		changeT = Mathf.Min(1f, changeT + Time.deltaTime / cChangeTime);
		SetIconLerp(changeBuddy, changeBuddy.front, true, changeT);
		SetIconLerp(changeBuddy, changeBuddy.back, false, changeT);
		if (1f <= changeT)
		{
			BuddyUnit buddy = changeBuddy;
			changeBuddy = null;
			Swap(buddy);
			GameManager.instance.ChangeEndMotion(buddy.front, true);
		}
	}

	/// <summary>
	/// Swaps at once, without the slide.
	/// </summary>
	public void NoUpdateChangeBuddy(BuddyUnit buddy)
	{
		Swap(buddy);
	}

	public void SetDrag(BuddyUnit buddy, bool isFront)
	{
		Drag(buddy, isFront, 0f);
	}

	/// <summary>
	/// Moves the dragged icon the fraction t of the way to the other slot.
	/// </summary>
	public void Drag(BuddyUnit buddy, bool isFront, float t)
	{
		SetIconLerp(buddy, isFront ? buddy.front : buddy.back, isFront, Mathf.Clamp01(t));
	}

	public void ResetDrag(BuddyUnit buddy, bool isFront)
	{
		if (buddy != changeBuddy)
		{
			SetIconLerp(buddy, isFront ? buddy.front : buddy.back, isFront, 0f);
		}
	}

	public void Destroy()
	{
		changeBuddy = null;
	}

	private static void SetIconLerp(BuddyUnit buddy, CharacterUnit unit, bool fromFront, float t)
	{
		if (!unit)
		{
			return;
		}
		Vector3 fromP = fromFront ? buddy.frontIconP : buddy.backIconP;
		Vector3 toP = fromFront ? buddy.backIconP : buddy.frontIconP;
		Vector3 fromS = fromFront ? buddy.frontIconS : buddy.backIconS;
		Vector3 toS = fromFront ? buddy.backIconS : buddy.frontIconS;
		unit.cacheTrans.localPosition = Vector3.Lerp(fromP, toP, t);
		unit.cacheTrans.localScale = Vector3.Lerp(fromS, toS, t);
	}

	/// <summary>
	/// The back unit goes on the field where the front stood and the front goes to the back.
	/// </summary>
	private static void Swap(BuddyUnit buddy)
	{
		CharacterUnit front = buddy.front;
		CharacterUnit back = buddy.back;
		bool mounted = front && front.isFieldMount;
		Vector2 position = front ? front.mapPosition : back.mapPosition;
		if (front)
		{
			front.UnMountController();
			front.mapPosition = GameBattle.GameUtility.BackPosition;
			front.cacheTrans.localPosition = buddy.backIconP;
			front.cacheTrans.localScale = buddy.backIconS;
		}
		buddy.front = back;
		buddy.back = front;
		buddy.change = !buddy.change;
		if (back)
		{
			back.mapPosition = position;
			back.cacheTrans.localPosition = buddy.frontIconP;
			back.cacheTrans.localScale = buddy.frontIconS;
			if (mounted)
			{
				back.MountController();
			}
		}
	}
}
