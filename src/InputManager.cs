/*
 * SelectMissionData holds the chosen stage and mission. Its stage fields are filled first, either
 * looked up from external data by id or passed in directly. Its mission fields come next: they
 * look up coin and rule and compare the mission against the stage's mission list. InputManager is
 * a single-instance MonoBehaviour that reads the first touch each frame, converts its position to
 * top-left-origin coordinates, and maps its phase to a TouchAction. Hold time, per-frame movement,
 * smoothed inertia and a flick direction on release are kept in fields that other code reads
 * through properties.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SelectMissionData
{
	public int             stage_id;
	public int             stage_public_id;
	public int             mission_id;
	public int             mission_public_id;
	public uint            getCoin;
	public string          stageLabel;
	public string          stageName;
	public string          name;                //MissionMst.m name
	public int             category;            // GameConfig.StageCategory
	public List<SubMissionData> subMisisons;    // EASY NORMAL HARD SLEIGHT VERYHARD HELL
	public uint            rule;
	public bool            isClear;
	public bool            isLastMission;
	public bool            isInterrupted;
	public List<ulong>     invitedMailFriends;
	
	public SelectMissionData()
	{
		stage_id        = 0;
		stage_public_id = 0;
		mission_id      = 0;
		mission_public_id = 0;
		getCoin         = 0;
		name            = string.Empty;
		category        = 0;
		subMisisons     = new List<SubMissionData>();
		rule            = 0;
		isLastMission   = false;
		isInterrupted   = false;
		invitedMailFriends = new List<ulong>();
	}
	
	public void SetStageData(int _stage_id, TransitMode _mode)
	{
		StageData stage_data = null;
		GameConfig.StageCategory cate = SingleObject<ExternalData>.instance.GetStageCategoryId(_stage_id);
		category = (int)cate;
		
		stage_data      = SingleObject<ExternalData>.instance.GetStageData(cate, _stage_id);
		stage_id        = _stage_id;
		stage_public_id = stage_data.publicID;
		stageLabel      = stage_data.name;
		stageName       = SingleObject<ExternalData>.instance.GetLanguageData(stage_data.langStageNameId);
	}
	
	public void SetStageData(int _stage_id, int _stage_public_id, string _stageLabel, string _stageName, GameConfig.StageCategory _category)
	{
		category        = (int)_category;
		stage_id        = _stage_id;
		stage_public_id = _stage_public_id;
		stageLabel      = _stageLabel;
		stageName       = _stageName;
	}
	
	public void InitInvitedFriends()
	{
		invitedMailFriends = new List<ulong>();
	}
	
	/// <summary>
	/// The list is created lazily and duplicates are ignored, so each friend id is stored at most
	/// once.
	/// </summary>
	public void SetInvitedFriend( ulong _friend_id )
	{
		if( invitedMailFriends == null ){
			InitInvitedFriends();
		}
		if( !invitedMailFriends.Contains (_friend_id))
		{
			invitedMailFriends.Add( _friend_id );
		}
	}

	/// <summary>
	/// This reads category and stage_id, so one of the SetStageData overloads must run first.
	/// Indexing the mission list at Count-1 needs a non-empty list, and isLastMission is true only
	/// when this mission equals its last entry. The invited friends list is reset.
	/// </summary>
	public void SetMissionData(int _mission_id, bool _isClear, int _mission_public_id, string _name, List<SubMissionData> _subMisisons, bool _isInterrupted=false)
	{
		mission_id        = _mission_id;
		mission_public_id = _mission_public_id;
		MissionInfo info  = SingleObject<ExternalData>.instance.GetMissionInfo((uint)_mission_id);
		getCoin           = (uint)info.maxCoin;
		name              = _name;
		subMisisons       = _subMisisons;
		rule              = info.rule;

		StageData stageData = SingleObject<ExternalData>.instance.GetStageData( (GameConfig.StageCategory)category, stage_id);
		if (mission_id == stageData.missionList[stageData.missionList.Count-1]) {
			isLastMission = true;
		} else {
			isLastMission = false;
		}

		isClear         = _isClear;
		isInterrupted   = _isInterrupted;
		
		InitInvitedFriends();
	}

	public void SetInAppMissionData(int _mission_id, int _mission_public_id, string _name)
	{
		mission_id        = _mission_id;
		mission_public_id = _mission_public_id;
		getCoin           = 0;
		name              = _name;
		subMisisons       = new List<SubMissionData>();
		rule              = 0;
		isLastMission     = false;
		isClear           = false;
		isInterrupted     = false;
		
		InitInvitedFriends();
	}
	
	/// <summary>
	/// Returns true only when the mission is not cleared, stage_id is 1001 and this is the stage's
	/// last mission. Each failed check returns false early.
	/// </summary>
	public bool IsOpenReview()
	{
		if(isClear)
		{
			return false;
		}
		if( stage_id != 1001 )
		{
			return false;
		}

		if( !isLastMission )
		{
			return false;
		}
		
		return true;
	}
	
	public void SetInterrupted(bool _isInterrupted)
	{
		isInterrupted = _isInterrupted;
	}
	
	public string ToStringDebugLog()
	{
		return string.Format("stage_id={0} | mission_id={1} | name={2} | category={3}",
		                     stage_id, mission_id, name, category);
	}
}

public class InputManager : MonoBehaviour
{
	private static InputManager instance;
	public static void Create()
	{
		// Unity's bool conversion also treats a destroyed component as missing, so in that case a
		// new GameObject carrying this component is created too.
		if (!instance) {
			instance = (new GameObject (typeof(InputManager).ToString (), new System.Type[] {
			typeof(InputManager)
			})).GetComponent<InputManager> ();
		}
	}
	
	public static void Delete()
	{
		if(instance)
		{
			Destroy(instance.gameObject);
		}
		instance = null;
	}
	
	public enum TouchAction
	{
		None,
		Touch,
		Hold,
		Move,
		End,
	}
	
	private const float cDoubleTapTime = 0.3f;
	
	Vector2			tapPos			= Vector2.zero;
	Vector2			inputPos		= Vector2.zero;
	Vector2			lastInputPos	= Vector2.zero;
	int				touchCount;
	bool			isHold;
	TouchAction		action;
	float			holdTime;
	Vector2			inertia			= Vector2.zero;
	
	VirtualResolution _vr;
	
	public static InputManager getInstance
	{
		get { return instance; }
	}
	
	public bool isTouch_None()
	{
		return action == TouchAction.None;
	}
	
	public bool isTouch_Touch()
	{
		return action == TouchAction.Touch;
	}
	
	public bool isTouch_Hold()
	{
		return action == TouchAction.Hold;
	}
	
	public bool isTouch_Move()
	{
		return action == TouchAction.Move;
	}
	
	public bool isTouch_End()
	{
		return action == TouchAction.End;
	}
	
	public void SetVR( VirtualResolution vr )
	{
		_vr = vr;
		// Clearing the cache makes ScreenSize recompute from the new resolution on its next read.
		cacheScreenSize = null;
	}

	public void SetVRIsNull( VirtualResolution vr )
	{
		if( _vr == null ){
			SetVR( vr );
		}
	}
	
	public Vector2 Move
	{
		// This is a per-frame delta because Update copies inputPos into lastInputPos before it
		// reads the new touch position.
		get {return inputPos - lastInputPos;}
	}
	
	public float HoldTime
	{
		get { return holdTime; }
	}
	
	public Vector2 TouchPos
	{
		get { return inputPos; }
	}
	
	Vector2? cacheScreenSize;
	
	public Vector2 ScreenSize
	{
		get
		{
			if(cacheScreenSize==null)
			{
				// Uses the virtual size when a VirtualResolution is set and the pixel screen size
				// otherwise. The value is kept until SetVR clears it.
				cacheScreenSize = _vr == null ? new Vector2(Screen.width , Screen.height) : new Vector2(_vr.virtualWidth , _vr.virtualHeight);
			}
			return cacheScreenSize.Value;
		}
	}
	
	public Vector2 TouchPos_Center
	{
		get { return inputPos - ScreenSize * 0.5f; }
	}

	/// <summary>
	/// Clamps the touch position into Area on each axis. With toCenter the result is shifted so the
	/// screen centre is the origin. For example, on an 800x600 screen a clamped (500,100) becomes
	/// (100,-200).
	/// </summary>
	public Vector2 GetTouchAreaClamp( Rect Area, bool toCenter )
	{
		Vector2 clampPos = inputPos;
		clampPos.x = Mathf.Clamp( clampPos.x, Area.xMin, Area.xMax );
		clampPos.y = Mathf.Clamp( clampPos.y, Area.yMin, Area.yMax );
		if( toCenter )
		{
			clampPos -= ScreenSize * 0.5f;
		}
		return clampPos;
	}
	
	public TouchAction Action
	{
		get { return action; }
	}
	
	public Vector2 Inertia
	{
		get { return inertia; }
	}

	float   			flickInertia		= 12.0f;

	PageFlickDir 		flickDir			= PageFlickDir.None;

	public PageFlickDir FlickDir
	{
		get{ return flickDir; }
	}

	private void SetTouch()
	{
		// Setting lastInputPos to the new position makes Move zero on a touch's first frame
		// instead of jumping from the previous touch.
		lastInputPos = tapPos = inputPos;
		
		inertia = Vector2.zero;
		
		isHold = true;
		holdTime = 0;
		
		action = TouchAction.Touch;
	}
	
	private void SetMoveOrHold()
	{
		if (isHold) {
						action = TouchAction.Hold;
						
						holdTime += Time.deltaTime;
						
						// Comparing squared distance from the start point avoids a square root. A
						// value of 36 means a drift of more than 6 units, which ends the hold for
						// the rest of this touch.
						if (36.0f < (inputPos - tapPos).sqrMagnitude) {
								action = TouchAction.Move;
								
								isHold = false;
						}
				} else {
						holdTime = 0;
						
						action = TouchAction.Move;
				}
		
		Vector2 mv = inputPos - lastInputPos;
		// Blends the old inertia halfway toward this frame's movement, smoothing the value SetEnd
		// uses. For example, inertia (10,0) and a move of (20,0) give (15,0).
		inertia = Vector2.Lerp(inertia,mv,0.5f);

	}
	
	private void SetEnd()
	{
		isHold = false;
		holdTime = 0;
		action = TouchAction.End;
		flickDir = PageFlickDir.None;
		
		// Horizontal inertia is checked first, so a vertical flick is reported only when |x| is at
		// most 12. Negative x maps to Right and negative y maps to Down.
		if( Mathf.Abs(inertia.x) > flickInertia )
		{
			flickDir = ( inertia.x < 0.0f )? PageFlickDir.Right : PageFlickDir.Left;
		}
		else if( Mathf.Abs(inertia.y) > flickInertia )
		{
			flickDir = ( inertia.y < 0.0f )? PageFlickDir.Down  : PageFlickDir.Up;
		}
	}

	private void UpdatePosition(Vector2 position)
	{
		if( _vr != null )
		{
			inputPos = _vr.GetMousePosition(position).FlipY();
		}
		else
		{
			inputPos.x = position.x;
			// Unity touch positions start at the bottom-left, so Y is flipped to measure from the
			// top. For example, y=100 on a 600-pixel-high screen becomes 500.
			inputPos.y = Screen.height - position.y;
		}
	}
	
	void Update()
	{
		touchCount = 0;
		
		// action and flickDir are reset every frame, so Touch, End and a flick direction each show
		// for only the frame they occur in. With no touch, the position is left unchanged.
		lastInputPos = inputPos;
		
		action = TouchAction.None;
		
		flickDir = PageFlickDir.None;
		
		touchCount = Input.touchCount;
		if(0 < touchCount)
		{
			// Only the first touch is tracked, and any other fingers are ignored.
			Touch touch = Input.GetTouch(0);
			UpdatePosition(touch.position);
			
			switch(touch.phase)
			{
			case TouchPhase.Began:
				SetTouch();
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				SetMoveOrHold();
				break;
			// Ended and Canceled phases both end the touch.
			default:
				SetEnd();
				break;
			}
		}
	}
}
