/*
 * Slides every child of this object in from 1000 units left of its resting x, staggered from the
 * top row down, then disables itself. Initialize turns off the main UI camera and arms the Start
 * state; OnEnable calls it when the component is idle and a scene cache exists. In LateUpdate,
 * Start builds one item per child and sets its delay, Move steps all items on a shared timer until
 * none is moving, and End clears them and disables the component. Disabling mid-slide snaps every
 * child to its resting x, and OnDisable always turns the main UI camera back on.
 */
using System.Collections.Generic;
using UnityEngine;

public class PageMenuSlideIn : MonoBehaviour
{
	public enum State
	{
		Non = 0,
		Start = 1,
		Move = 2,
		End = 3
	}

	public class PageMenuSlideInItem
	{
		public float delay;

		public float slideInTime;

		public Easing.Equations equations;

		public float cildFrom;

		public float cildTo;

		public Transform cildItem;

		/// <summary>
		/// Places the child at its eased x for the shared timer minus its own delay, and returns
		/// true while it is still in motion. A destroyed child returns false, so it never holds the
		/// slide open. The new Vector3 keeps y but sets z to 0.
		/// </summary>
		public bool Update(float timer)
		{
			bool moving = true;
			float elapsed = timer - delay;
			if (!cildItem)
			{
				return false;
			}
			float y = cildItem.localPosition.y;
			float x;
			if (elapsed < 0f)
			{
				x = cildFrom;
			}
			else if (elapsed > slideInTime)
			{
				x = cildTo;
				moving = false;
			}
			else
			{
				x = Easing.Solution(equations, elapsed, cildFrom, cildTo, slideInTime);
			}
			cildItem.localPosition = new Vector3(x, y);
			return moving;
		}

		public void Close()
		{
			if ((bool)cildItem)
			{
				cildItem.localPosition = new Vector3(cildTo, cildItem.localPosition.y);
			}
		}
	}

	private const float wait = 0f;

	private const float nextDelay = 0.05f;

	private const float slideInTime = 0.25f;

	public Easing.Equations equations = Easing.Equations.BackEaseOut;

	private State slideMode;

	private float timer;

	private List<PageMenuSlideInItem> cildItem = new List<PageMenuSlideInItem>();

	private bool isInit;

	private EndlessScroller scroller;

	public SceneManager sm => SingleObject<SceneManager>.instance;

	/// <summary>
	/// True when no slide is running or the last one has just finished.
	/// </summary>
	public bool isEndState => State.End == slideMode || State.Non == slideMode;

	public void Initialize()
	{
		base.enabled = true;
		isInit = false;
		slideMode = State.Start;
		cildItem.Clear();
		sm.GetNowSceneCache().SetEnableMainUICamera(false);
		scroller = GetComponent<EndlessScroller>();
	}

	/// <summary>
	/// Parks the scroller 750 units left; the first Move frame sets its x back to 0.
	/// </summary>
	public void ResetPosition()
	{
		if ((bool)scroller)
		{
			scroller.transform.localPosition = new Vector3(-750f, 0f);
		}
	}

	private void Awake()
	{
		slideMode = State.Non;
	}

	private void OnEnable()
	{
		if (slideMode == State.Non && sm.GetNowSceneCache() != null)
		{
			Initialize();
		}
	}

	private void OnDisable()
	{
		foreach (PageMenuSlideInItem item in cildItem)
		{
			item.Close();
		}
		cildItem.Clear();
		slideMode = State.Non;
		if (sm.GetNowSceneCache() != null)
		{
			sm.GetNowSceneCache().SetEnableMainUICamera(true);
		}
	}

	private void LateUpdate()
	{
		switch (slideMode)
		{
		case State.Start:
		{
			foreach (Transform transform in base.transform)
			{
				PageMenuSlideInItem pageMenuSlideInItem = new PageMenuSlideInItem();
				pageMenuSlideInItem.slideInTime = 0.25f;
				pageMenuSlideInItem.equations = equations;
				// Each item travels 1000 units. A child resting at x = 20 goes from -980 to 20: it
				// is placed at -1000 here, and Update then holds it at -980 until its delay
				// passes.
				pageMenuSlideInItem.cildFrom = transform.localPosition.x - 1000f;
				pageMenuSlideInItem.cildTo = transform.localPosition.x;
				pageMenuSlideInItem.cildItem = transform;
				cildItem.Add(pageMenuSlideInItem);
				transform.localPosition = new Vector3(-1000f, transform.localPosition.y);
			}
			// Orders items from highest y to lowest, so the delays run top to bottom.
			cildItem.Sort((PageMenuSlideInItem a, PageMenuSlideInItem b) => (int)(b.cildItem.localPosition.y - a.cildItem.localPosition.y));
			int num = 0;
			foreach (PageMenuSlideInItem item in cildItem)
			{
				// Staggers the starts by 0.05 s. With four items the delays are 0, 0.05, 0.10 and
				// 0.15, so the last item lands at 0.15 + 0.25 = 0.40 s.
				item.delay = 0.05f * (float)num;
				num++;
			}
			timer = 0f;
			slideMode = State.Move;
			break;
		}
		case State.Move:
		{
			bool flag = true;
			if ((bool)scroller && !isInit)
			{
				isInit = true;
				Vector3 localPosition = scroller.transform.localPosition;
				localPosition.x = 0f;
				scroller.transform.localPosition = localPosition;
			}
			foreach (PageMenuSlideInItem item2 in cildItem)
			{
				if (item2.Update(timer))
				{
					flag = false;
				}
			}
			if (flag)
			{
				slideMode = State.End;
			}
			// The timer advances after the updates, so the first Move frame evaluates at time 0.
			timer += Time.deltaTime;
			break;
		}
		case State.End:
			cildItem.Clear();
			slideMode = State.Non;
			base.enabled = false;
			break;
		}
	}
}
