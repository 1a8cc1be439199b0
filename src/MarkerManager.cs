/*
 * Draws battle targeting markers and communication effects every frame. A single LineMarker
 * records points in y-negated coordinates (x is also negated in a mirrored world) as reusable
 * LineDetail entries, each an arrow, a range shape or a poly line. Update opens every pool with
 * Begin, walks the marker's entries with LoopStart and LoopNext, takes a sprite, block or line
 * from the matching pool and lets LoopUpdate place and tint it, then closes the pools with End. If
 * SetCommunication has run, it then advances two shared looping phases and updates three point
 * markers and three stamps, which are hidden while the field is blind.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameBattle;


public class MarkerManager : RoutineManagerBase {
	//--------------------------------------------------
	//public類
	public class ArrowList : UseObjectList<UISprite>
	{
		/// <summary>
		/// Reciprocal of minWidth of the first sprite taken from this pool, null until then. Update
		/// reads minInv.Value right after Get, so it is set by then. For example, minWidth 20 gives
		/// 0.05, so an arrow 10 long gets x scale 0.5 and one 20 or longer gets 1.
		/// </summary>
		public Nullable<float> minInv = null;

		//--------------------------------------------------
		public override UISprite Get()
		{
			// Only the first Get computes minInv; later calls go straight to the base pool.
			if( minInv == null )
			{
				var trans = base.Get();
				minInv = 1f/trans.minWidth;
				return trans;
			}
			return base.Get();
		}
	}
	//--------------------------------------------------
	public class PLineList : UseObjectList<PolyLine>
	{
	}

	//--------------------------------------------------
	public class BlockList : UseObjectList<BattleRangeBlock>
	{
	}
	//--------------------------------------------------
	public class BackBlockList : UseObjectList<BattleRangeBlock>
	{
		protected override BattleRangeBlock Create()
		{
			var block = base.Create();
			// The sorting order is set once when a block is created, so every block made by this
			// pool uses the Back order layer value.
			block.sortingOrder = GameBattle.GameUtility.GetOrderLayerValue( GameBattle.GameUtility.OrderLayer.Back );
			return block;
		}
	}

	//--------------------------------------------------
	public interface IMarkerPoint
	{
		/// <summary>
		/// PointMarkerData assigns this to transform.position, so it is a world position, not a
		/// local one.
		/// </summary>
		Vector2	IMarkerPoint_getMarkerTransPosition{get;}
	}
	/// <summary>
	/// Arrow and PolyLine entries join two consecutive points. Circle, Box, Cross and Hole are
	/// shapes placed at one point through AddPreset.
	/// </summary>
	public enum LineType
	{
		Arrow,
		Circle,
		Box,
		Cross,
		Hole,
		Support,
		PolyLine,
	}

	//--------------------------------------------------
	public class LineMarker
	{
		/// <summary>
		/// Only the first pMax entries are live. Entries beyond pMax are kept for GetDetail to
		/// reuse, because ClearPoint and ClearLine only reset pMax.
		/// </summary>
		private List<LineDetail>	details = new List<LineDetail>();
		public bool						enable = true;
		public UnityEngine.Color		color = UnityEngine.Color.white;
		/// <summary>
		/// Update overwrites this with the arrow pool's minInv before each arrow LoopUpdate, so a
		/// value set by a caller does not last.
		/// </summary>
		public float					stateValue = 1f;

		//--------------------------------------------------
		private const float cFadeOutMulTime = 1f;
		//--------------------------------------------------
		private Nullable<Vector2>	startP;
		/// <summary>
		/// End of the last segment and start of the next one. Null until the first point arrives.
		/// </summary>
		private Nullable<Vector2>	lastP;
		/// <summary>
		/// Cursor for the LoopStart, LoopNext and Get calls made from Update.
		/// </summary>
		private int					pIndex;
		private int					pMax;
		/// <summary>
		/// Alpha multiplier applied to every entry during fade-out. It stays at its last value
		/// until ClearPoint or ClearLine sets it back to 1.
		/// </summary>
		private float				mulAlpha = 1f;
		// トップビューであるか
		public bool					topView = false;
		// 最後に透過を利かせる矢印にする
		public bool					lastBack = false;
		// 先頭から利かせない矢印の数
		public int					skipIndex = 0;
		// スキル矢印であるか
		public bool					skill = false;
		// 開始座標高さの修正率
		public float				polyStartY = 0f;
		// テクスチャタイプ
		public BattleRangeBlock.TextureType blockTexType;
		/// <summary>
		/// Fade progress that counts down from 1 to 0. A value of 0 means no fade is running.
		/// </summary>
		private float	fadeAlpha = 0f;

		//--------------------------------------------------
		private LineDetail GetDetail()
		{
			// Reuses a spare entry when one exists. Otherwise it appends a new one, so the list
			// only grows.
			if( pMax < details.Count )
			{ return details[pMax++]; }
			var data = new LineDetail();
			pMax++;
			details.Add( data );
			return data;
		}


		//--------------------------------------------------
		public void SetColor( UnityEngine.Color color, float alpha )
		{
			// The RGB comes from the argument and the alpha is set separately. Each entry copies
			// color when it is added, so only later entries get the new color.
			this.color.r = color.r;
			this.color.g = color.g;
			this.color.b = color.b;
			this.color.a = alpha;
		}

		//--------------------------------------------------
		public void StartFadeOut()
		{ fadeAlpha = 1f; }

		//--------------------------------------------------
		public void AddPoint( Vector2 point )
		{
			// The first point only sets the start and adds no segment. Later points add an arrow,
			// and lastP moves to its end so the next arrow chains on.
			if( _AddPoint( point ) == false )
			{ return; }
			lastP = details[pMax-1].nextP;
		}
		//--------------------------------------------------
		public void AddPoint( Vector2 point, bool toNext )
		{
			if( _AddPoint( point ) == false )
			{ return; }
			// With toNext false, lastP stays put, so several arrows can fan out from one origin.
			if( toNext )
			{ lastP = details[pMax-1].nextP; }
		}
		private bool _AddPoint( Vector2 point )
		{
			// Every point adder negates y and, in a mirrored world, x, so stored points are
			// already in drawing space.
			point.y = -point.y;
			if( GameBattle.GameUtility.mirrorWorld )
			{ point.x = -point.x; }
			if( startP == null )
			{
				startP = point;
				lastP = point;
				return false;
			}

			// Length and angle come from the segment vector. For example, going from (0,0) to
			// (10,10) gives len about 14.14 and a 45 degree rotation about z, which turns the
			// sprite's x axis along the segment.
			Vector2 dir = point - lastP.Value;
			var	data = GetDetail();
			data.len	= dir.magnitude;
			data.rot	= Quaternion.AngleAxis( Mathf.Atan2( dir.y, dir.x ) * Mathf.Rad2Deg, Vector3.forward );
			data.point	= lastP.Value;
			data.nextP	= point;
			data.type	= LineType.Arrow;
			data.top	= topView;
			data.last	= lastBack;
			data.color	= color;
			data.skill	= skill;
			return true;
		}
		//--------------------------------------------------
		public void AddLinePoint( Vector2 point, PolyLine.ArrowType type, float widthScale )
		{
			// Uses the same coordinate flip and first-point rule as _AddPoint, but always advances
			// lastP.
			point.y = -point.y;
			if( GameBattle.GameUtility.mirrorWorld )
			{ point.x = -point.x; }
			if( startP == null )
			{
				startP = point;
				lastP = point;
				return;
			}
			var data = GetDetail();
			data.lineType	= type;
			data.point		= lastP.Value;
			data.nextP		= point;
			// For poly lines, len holds the width scale, not a length. LoopUpdate(PolyLine)
			// multiplies it by 16 to get the end width.
			data.len		= widthScale;
			data.type		= LineType.PolyLine;
			lastP = point;
		}

		//--------------------------------------------------
		public void SetStartPoint( Vector2 point )
		{
			point.y = -point.y;
			if( GameBattle.GameUtility.mirrorWorld )
			{ point.x = -point.x; }
			// Re-aims the first Arrow entry so it starts at point and keeps its end, then returns
			// without touching startP or lastP. startP and lastP are reset only when no arrow
			// entry exists.
			for( int i = 0; i < pMax; i++ )
			{
				var data = details[i];
				if( data.type != LineType.Arrow )
				{ continue; }
				Vector2 dir = data.nextP - point;
				data.point	= point;
				data.len	= dir.magnitude;
				data.rot	= Quaternion.AngleAxis( Mathf.Atan2( dir.y, dir.x ) * Mathf.Rad2Deg, Vector3.forward );
				return;
			}
			startP = point;
			lastP = point;
		}
		//--------------------------------------------------
		public void SetLastPoint( Vector2 point )
		{
			// The mirror is applied here, and FlipY is used where the other adders negate y.
			// startP is filled only if no start exists yet.
			if( GameBattle.GameUtility.mirrorWorld )
			{ point.x = -point.x; }
			lastP = point.FlipY();
			if( startP == null )
			{ startP = lastP.Value; }
		}

		//--------------------------------------------------
		private void AddPreset( LineType type, Vector2 point, float rot, int param1, int param2, float scale )
		{
			// Unlike the segment adders, a preset adds an entry even when no start point exists,
			// and it never moves lastP.
			point.y = -point.y;
			if( GameBattle.GameUtility.mirrorWorld )
			{ point.x = -point.x; }

			var data = GetDetail()	as LineDetail;
			data.param1	= param1;
			data.param2	= param2;
			// In a mirrored world the angle is used as given. Otherwise it is negated, to go with
			// the y flip applied to the point.
			data.rot	= Quaternion.AngleAxis( GameBattle.GameUtility.mirrorWorld ? rot : -rot, Vector3.forward );
			data.point	= point;
			data.type	= type;
			data.top	= topView;
			data.color	= color;
			data.skill	= skill;
			data.texType= blockTexType;
			// For shapes, len carries the scale passed to BattleRangeBlock.SetBlock.
			data.len	= scale;
		}
		//--------------------------------------------------
		public void AddRangeCircle_Custom( Vector2 point, float rot, CharacterUnit.AttackParamInfo paramInfo, CircleData circle = null, float scale = 1f )
		{
		    // Sets topView on the marker itself, so it also applies to arrows added later.
		    // Positions that are not top view are shifted by cCenterOffset.
		    this.topView = !paramInfo.compute.isGimmickList;
			if( this.topView == false )
			{ point -= GameUtility.cCenterOffset; }
			// An explicit circle takes priority over the one in paramInfo.
			AddRangeCircle_Custom( point, rot, circle ?? paramInfo.circle, scale );
		}
		private void AddRangeCircle_Custom( Vector2 point, float rot, CircleData circle, float scale )
		{
			// Type values other than the four listed add no entry.
			switch( circle.type )
			{
			case (int)CircleData.RangeType.Circle: AddPreset( LineType.Circle, point, rot, circle.width, circle.param, scale );	break;
			case (int)CircleData.RangeType.Box:	 AddPreset( LineType.Box,    point, rot, circle.width, circle.param, scale );	break;
			case (int)CircleData.RangeType.Cross:	 AddPreset( LineType.Cross,	 point, rot, circle.width, circle.param, scale );	break;
			case (int)CircleData.RangeType.Hole:	 AddPreset( LineType.Hole,	 point, rot, circle.width, circle.param, scale );	break;
			}
		}
		//--------------------------------------------------
		public void AddRangeCircle_Simple( Vector2 point, CharacterUnit.AttackParamInfo paramInfo, CircleData circle, float scale )
		{
		    this.topView = !paramInfo.compute.isGimmickList;
			if( this.topView == false )
			{ point -= GameUtility.cCenterOffset; }
			AddRangeCircle_Simple( point, circle ?? paramInfo.circle, scale );
		}
		public void AddRangeCircle_Simple( Vector2 point, CircleData circle, float scale, bool topView )
		{
		    this.topView = topView;
			if( this.topView == false )
			{ point -= GameUtility.cCenterOffset; }
			AddRangeCircle_Simple( point, circle, scale );
		}
		public void AddRangeCircle_Simple( Vector2 point, CircleData circle, float scale )
		{
			// circleOffsetY is subtracted before AddPreset negates y, so it ends up added to the
			// final y. For example, point (0,0) with offset 5 becomes (0,-5) and is stored as
			// (0,5).
			point.x += circle.circleOffsetX;
			point.y -= circle.circleOffsetY;
			switch( circle.type )
			{
			case (int)CircleData.RangeType.Circle: AddPreset( LineType.Circle, point, circle.circleAngle, circle.width, circle.param, scale );	break;
			case (int)CircleData.RangeType.Box:	 AddPreset( LineType.Box,	  point, circle.circleAngle, circle.width, circle.param, scale );	break;
			case (int)CircleData.RangeType.Cross:	 AddPreset( LineType.Cross,	  point, circle.circleAngle, circle.width, circle.param, scale );	break;
			case (int)CircleData.RangeType.Hole:	 AddPreset( LineType.Hole,	  point, circle.circleAngle, circle.width, circle.param, scale );	break;
			}
		}
		//--------------------------------------------------
		public void AddCircle( Vector2 point, float rot, int param1, int param2, float scale )
		{
			AddPreset( LineType.Circle, point, rot, param1, param2, scale );
		}
		//--------------------------------------------------
		public void AddBox( Vector2 point, float rot, int param1, int param2, float scale )
		{
			AddPreset( LineType.Box, point, rot, param1, param2, scale );
		}
		//--------------------------------------------------
		public void AddCross( Vector2 point, float rot, int param1, int param2, float scale )
		{
			AddPreset( LineType.Cross, point, rot, param1, param2, scale );
		}

		//--------------------------------------------------
		public void RemoveLastPoint()
		{
			// Removes the last live entry from the list itself, not just from the count, so any
			// spare entries shift down by one.
			int last = pMax - 1;
			if( 0 <= last )
			{
				details.RemoveAt(last);
				pMax--;
				last--;
				// lastP becomes the start point of the new last entry, or startP when no entries
				// remain.
				lastP = 0 > last ? startP : details[last].point;
			}
			else
			{
				// With no entries left, a further call also forgets the start point, so the next
				// point added becomes a new start.
				startP	= null;
				lastP	= null;
			}
		}
		//--------------------------------------------------
		public LineMarker Clone
		{
			get
			{
				// MemberwiseClone copies the scalar and nullable fields. details is then copied
				// entry by entry, spare entries included, so the clone never shares entries with
				// this marker.
				var clone = base.MemberwiseClone() as LineMarker;
				int len = details.Count;
				clone.details = new List<LineDetail>(len);
				for( int i = 0; i < len; i++ )
				{ clone.details.Add( details[i].Clone ); }
				return clone;
			}
		}
		//--------------------------------------------------
		public void ClearPoint()
		{
			// Forgets the origin and re-enables the marker. Color, topView, skill and the other
			// style fields are kept.
			skipIndex = 0;
			startP = null;
			lastP = null;
			enable = true;
			pMax = 0;
			mulAlpha = 1f;
			fadeAlpha = 0f;
		}
		//--------------------------------------------------
		public void ClearLine()
		{
			// Keeps startP and rewinds lastP to it, so the next path starts from the same origin.
			skipIndex = 0;
			pMax = 0;
			lastP = startP;
			mulAlpha = 1f;
			fadeAlpha = 0f;
		}
		//--------------------------------------------------
		public bool isUpdate()
		{ return enable && pMax != 0; }
		//--------------------------------------------------
		private bool isStartPoint()
		{ return startP != null; }

		// フェードアウトのアニメーション中であるか
		public bool isFadeOutAnimation()
		{ return 0f < fadeAlpha; }

		//--------------------------------------------------
		public void PreUpdate()
		{
			// With cFadeOutMulTime at 1, the fade lasts about one second. The alpha follows an
			// ease-in-quad curve of the remaining fade.
			if( 0f < fadeAlpha )
			{
				fadeAlpha = Mathf.Max( 0f, fadeAlpha - Time.deltaTime*cFadeOutMulTime );
				mulAlpha = GameBattle.GameUtility.EaseInQuad( fadeAlpha );
			}
		}

		//--------------------------------------------------
		public void LoopStart()
		{ pIndex = -1; }
		//--------------------------------------------------
		public bool LoopNext()
		{ return ++pIndex < pMax; }
		//--------------------------------------------------
		public LineType GetLineType()
		{ return details[pIndex].type; }
		//--------------------------------------------------
		public bool GetSkill()
		{ return details[pIndex].skill; }
		//--------------------------------------------------
		public bool GetTop()
		{ return details[pIndex].top; }
		//--------------------------------------------------
		public bool Skip()
		{ return pIndex < skipIndex; }
		//--------------------------------------------------
		public bool isBlockRange()
		{ return 0 < details[pIndex].param1 && 0 < details[pIndex].param2; }
		//--------------------------------------------------
		public bool isHoleRange()
		{ return 0 < details[pIndex].param1 || 0 < details[pIndex].param2; }
		//--------------------------------------------------
		public void LoopUpdate( UISprite arrow )
		{
			var data = details[pIndex];
			Vector3 point = data.point;
			// Arrows are drawn at z -20, while blocks use z 50.
			point.z = -20f;
			bool isLast = pIndex+1 == pMax;
			// The length is truncated to an int, and the last arrow is shortened by 40 when its
			// last flag is set. For example, len 130.7 on the last entry gives a width of 90. With
			// stateValue 0.05 that is 4.5, which clamps to an x scale of 1.
			int dataLen = (int)data.len - (isLast && data.last ? 40 : 0);
			float value = Mathf.Clamp01( dataLen*this.stateValue );
			var color = data.color;
			color.a *= this.mulAlpha;
			arrow.width				= dataLen;
			arrow.color				= color;
			arrow.cachedTransform.localPosition		= point;
			arrow.cachedTransform.localRotation		= data.rot;
			// Arrows that are not top view are squashed to half height.
			arrow.cachedTransform.localScale			= new Vector3( value, data.top ? 1f : 0.5f, 1f );
		}
		//--------------------------------------------------
		public void LoopUpdate( BattleRangeBlock block )
		{
			var data = details[pIndex];
			Vector3 point = data.point;
			point.z = 50f;

			var color = data.color;
			color.a *= this.mulAlpha;
			block.color = color;

			// Only the four shape types reach this method from Update, so arrows and poly lines
			// never call SetBlock.
			switch( data.type )
			{
			case LineType.Circle:	block.SetBlock( BattleRangeBlock.BlockType.Circle, data.param1, data.param2, data.len, data.texType );	break;
			case LineType.Box:		block.SetBlock( BattleRangeBlock.BlockType.Box,    data.param1, data.param2, data.len, data.texType );	break;
			case LineType.Cross:	block.SetBlock( BattleRangeBlock.BlockType.Cross,  data.param1, data.param2, data.len, data.texType );	break;
			case LineType.Hole:		block.SetBlock( BattleRangeBlock.BlockType.Hole,   data.param1, data.param2, data.len, data.texType );	break;
			}
			block.cachedTransform.localPosition	= point;
			block.cachedTransform.localRotation	= data.rot;
		}
		//--------------------------------------------------
		public void LoopUpdate( PolyLine line )
		{
			var		data = details[pIndex];
			// The line starts 16 wide and ends at 16 times the stored width scale. For example, a
			// widthScale of 2 gives an end width of 32.
			float	width = data.len * 16f;
			line.SetArrowType( data.lineType );
			line.startWidth = 16f;
			line.endWidth = width;
			line.UpdateArrow
			(
				data.point + Vector2.up * this.polyStartY,
				data.nextP
			);
		}
		//--------------------------------------------------
		private class LineDetail
		{
			public PolyLine.ArrowType	lineType;
			public float				len;
			public int					param1;
			public int					param2;
			public Quaternion			rot;
			public Vector2				point;
			public Vector2				nextP;
			public LineType				type;
			public bool					top;
			public bool					last;
			public UnityEngine.Color	color;
			public bool					skill;
			public BattleRangeBlock.TextureType texType;


			/// <summary>
			/// A shallow copy, which MarkerManager.LineMarker.Clone uses for each entry.
			/// </summary>
			public LineDetail Clone
			{ get { return(base.MemberwiseClone() as LineDetail); } }
		}
	}

	//--------------------------------------------------
	//--------------------------------------------------
	//--------------------------------------------------
	// コミュニケーション関係のデータ
	public class PointMarkerData
	{
		/// <summary>
		/// Assigned by SetCommunication before any Update runs.
		/// </summary>
		public SpriteEffectController	marker;
		public SpriteEffectController	wave;
		/// <summary>
		/// Seconds the marker still shows. Update counts it down and hides the effects once it
		/// reaches 0.
		/// </summary>
		private float					time;
		private IMarkerPoint			markerPoint;
		private float					height;
		private bool					isSend;
		/// <summary>
		/// Latches a pending sound, so several Set calls between frames play it only once.
		/// </summary>
		private bool					isSE;
		private Vector3					point = Vector3.zero;

		//--------------------------------------------------
		public void Set( float time, float height, IMarkerPoint markerPoint, bool isSend, Vector3 point )
		{
			this.time			= time;
			this.height			= height;
			this.markerPoint	= markerPoint;
			this.isSend			= isSend;
			if( GameUtility.mirrorWorld )
			{
				// Only the stored fallback point is mirrored. A markerPoint position is used as it
				// is.
				point.x = -point.x;
			}
			this.point			= point;
			isSE |= isSend;
		}
		//--------------------------------------------------
		public void Reset()
		{ time = 0f; }

		//--------------------------------------------------
		public void Update( float pTime, float wTime, bool active )
		{
			// The sound plays even when the marker is then hidden.
			if( isSE )
			{
				SingleObject<AudioManager>.instance.SECommunication(SingleObject<ExternalData>.instance.getSEVolume);
			}
			isSE = false;
			// 有効なエフェクト?
			active &= 0f < time;
			marker.SetActive( active );
			wave  .SetActive( active );
			if( active == false )
			{ return; }

			// Reaching 0 takes effect on the next Update, which then deactivates both effects.
			time = Mathf.Max( 0f, time-Time.deltaTime );

			// ポイント設定
			if( markerPoint != null )
			{ marker.cachedTransform.position = markerPoint.IMarkerPoint_getMarkerTransPosition; }
			else
			{ marker.cachedTransform.localPosition = point; }
			// The height is added after either positioning branch, so it lifts world-placed and
			// local-placed markers alike.
			marker.cachedTransform.localPosition += Vector3.up*height;


			// マーカー更新
			marker.ChangePlayStyle_Lerp( isSend ? pTime : 0f );
			marker.mulColor = isSend ? Color.white : GameUtility.cHalfClear;
			// ウェーブ更新
			wave  .cachedTransform.localPosition = point;
			wave.ChangePlayStyle_Lerp( wTime );
		}
	}

	//--------------------------------------------------
	//--------------------------------------------------
	//--------------------------------------------------
	// コミュニケーション関係のデータ
	public class StampData
	{
		public UITexture			stamp;
		public GameManager.BuddyUnit	buddy;
		private float				time;
		private bool				active  = false;
		/// <summary>
		/// Stamp chosen by the last Set call. _lastId remembers which stamp the texture currently
		/// shows.
		/// </summary>
		private uint				id;
		private uint				_lastId;
		private bool				isInit = false;


		//--------------------------------------------------
		public StampData( GameManager.BuddyUnit buddy )
		{ this.buddy = buddy; }
		//--------------------------------------------------
		public void Set( uint id )
		{
			// Starts a countdown from 1, which Update shortens by deltaTime times StampViewInv.
			time = 1f;
			this.id = id;
			isInit = true;
		}
		//--------------------------------------------------
		public void Reset()
		{ time = 0f; }

		//--------------------------------------------------
		public void Update( bool active )
		{
			if(isInit)
			{
				// Material and UV are rebuilt only when the id changes. _lastId starts at 0, so a
				// first Set with id 0 keeps the texture's current material.
				if(_lastId != id)
				{
					var combiner = SingleObject<ExternalData>.instance.rm.multiStampTextureCombiner;
					stamp.material = combiner.GetMaterial(id);
					var uv = combiner.GetUV(id);
					var total = combiner.contentsWidth;
					// Width and height of the UV rect both use contentsWidth, scaled by the
					// inverse atlas width and inverse atlas height.
					stamp.uvRect = new Rect(uv.x, uv.y, total*combiner.atlasInvWidth, total*combiner.atlasInvHeight);
					stamp.width = combiner.contentsWidth;
					stamp.height = combiner.contentsHeight;
					_lastId = id;
				}
				SingleObject<AudioManager>.instance.SECommunication(SingleObject<ExternalData>.instance.getSEVolume);
				isInit = false;
			}
			active &= 0f < time;
			// SetActive is called only when visibility changes.
			if( active ^ this.active )
			{ stamp.cachedGameObject.SetActive( active ); }
			this.active = active;

			if( active == false )
			{ return; }

			time = Mathf.Max( 0f, time-Time.deltaTime * GameUtility.StampViewInv);

			// ポイント設定
			float scaleRate	= GameUtility.EaseOutBack( Mathf.Clamp01( (1f-time)*5f) );
			float alphaRate	= GameUtility.EaseInQuad(  Mathf.Clamp01(    time *5f) );
			// Both rates multiply the x and y scale, so the stamp pops in and then shrinks away.
			// Its color alpha is not changed.
			Vector3	scale	= Vector3.one*scaleRate*alphaRate;
			scale.z = 1f;

			// Follows the buddy's head each frame, then adds the fixed sprite offset in local
			// space.
			stamp.cachedTransform.position = buddy.front.HeadPosition;
			stamp.cachedTransform.localPosition += GameUtility.cStampSpriteOffset;
			stamp.cachedTransform.localScale = scale;
		}
	}





	//--------------------------------------------------
	//--------------------------------------------------
	//--------------------------------------------------
	//--------------------------------------------------
	private float				pointTime = 0f;
	/// <summary>
	/// Phases in the range 0 to 1 shared by all three slots. pointTime drives sending markers and
	/// waveTime drives waves.
	/// </summary>
	private float				waveTime  = 0f;
	/// <summary>
	/// One over the length of the effect's current label, so a phase wraps once per label length.
	/// </summary>
	private float				pointTimeInv = 1f;
	private float				waveTimeInv  = 1f;
	private PointMarkerData[]	pointData = null;
	private StampData[]			stampData = null;



	//--------------------------------------------------
	private ArrowList			frontArrows = new ArrowList();
	private ArrowList			backArrows  = new ArrowList();
	private ArrowList			backSArrows  = new ArrowList();
	private BackBlockList		backBlocks  = new BackBlockList();
	private BlockList			frontBlocks = new BlockList();
	private PLineList			polyLines	= new PLineList();
	/// <summary>
	/// The single marker that GetMarker hands out. Callers change it directly, and Update draws it.
	/// </summary>
	private LineMarker			marker = new LineMarker();



	//--------------------------------------------------
	public MarkerManager()
	{
	}
	//--------------------------------------------------
	public LineMarker GetMarker()
	{ return marker; }

	//--------------------------------------------------
	public void Initialize()
	{
	}

	//--------------------------------------------------
	public void SetCreateBackUIArrowCall( UseObjectList<UISprite>.CreateT callback )
	{ backArrows.creator = callback; }
	//--------------------------------------------------
	public void SetCreateFrontUIArrowCall( UseObjectList<UISprite>.CreateT callback )
	{ frontArrows.creator = callback; }
	//--------------------------------------------------
	public void SetCreateBackUISArrowCall( UseObjectList<UISprite>.CreateT callback )
	{ backSArrows.creator = callback; }
	//--------------------------------------------------
	public void SetCreateBackBlockCall( UseObjectList<BattleRangeBlock>.CreateT callback )
	{ backBlocks.creator = callback; }
	//--------------------------------------------------
	public void SetCreateFrontBlockCall( UseObjectList<BattleRangeBlock>.CreateT callback )
	{ frontBlocks.creator = callback; }
	//--------------------------------------------------
	public void SetCreatePolyLineCall( UseObjectList<PolyLine>.CreateT callback )
	{ polyLines.creator = callback; }

	//--------------------------------------------------
	public void SetCommunication( Func<SpriteEffectController> pointMarker, Func<SpriteEffectController> wave, Func<UITexture> frame, GameManager.BuddyUnit[] buddys )
	{
		// There are always three slots, so buddys needs at least three entries. Stamp slot i
		// follows buddys[i].
		pointData = new PointMarkerData[3];
		stampData = new StampData[3];
		for( int i = 0; i < 3; i++ )
		{
			var data = pointData[i] = new PointMarkerData();
			{
				var stamp = stampData[i] = new StampData(buddys[i]);
				InitPointMarker( data.marker = pointMarker(), i );
				InitPointMarker( data.wave   = wave(), i );
				stamp.stamp = frame();
				if( i == 0 )
				{
					// Only slot 0 sets the phase speeds. The 0.01 floor avoids dividing by zero;
					// for example, a 0.5 second label gives an inverse of 2.
					pointTimeInv = 1f/ Mathf.Max( 0.01f, data.marker.GetCurrentLabelTime() );
					waveTimeInv  = 1f/ Mathf.Max( 0.01f, data.wave.GetCurrentLabelTime() );
				}
			}
		}
	}
	//--------------------------------------------------
	private void InitPointMarker( SpriteEffectController ef, int index )
	{
		ef.OffsetFrame( 2 );
		ef.PlayEffectLabelNext( ref index );
		ef.SetActive( false );
		// Each effect starts hidden with its lerp at 0 until Update activates it.
		ef.ChangePlayStyle_Lerp( 0f );
	}
	//--------------------------------------------------
	public void ViewPointMarker( int index, float height, IMarkerPoint markerPoint, Vector2 p, bool isSend, bool visible )
	{
		if( pointData == null || index < 0 || pointData.Length <= index )
		{ return; }
		// visible false sets time to 0, so the next Update hides the marker, although the sound
		// latch still follows isSend.
		pointData[index].Set( visible?GameUtility.PointMarkerTime:0f, height, markerPoint, isSend, p );
	}
	public void ResetPointMarker( int index )
	{
		if( pointData == null || index < 0 || pointData.Length <= index )
		{ return; }
		pointData[index].Reset();
	}
	//--------------------------------------------------
	public void ViewStamp(int index, uint id)
	{
		if(stampData == null || index < 0 || stampData.Length <= index)
			return;
		stampData[index].Set(id);
	}
	//--------------------------------------------------
	public void ResetCommunication()
	{
		if( pointData == null )
		{ return; }
		// Walks the fixed three slots. stampData is built together with pointData, so checking
		// pointData for null covers both.
		for( int i = 2; 0 <= i; i-- )
		{
			pointData[i].Reset();
			stampData[i].Reset();
		}
	}

	//--------------------------------------------------
	public void Update( bool isBlindField )
	{
		//------------------
		// Marker
		frontArrows	.Begin();	backArrows	.Begin();	backSArrows.Begin();
		backBlocks	.Begin();	frontBlocks	.Begin();	polyLines	.Begin();
		// A disabled or empty marker draws nothing. Since the pools are still opened and closed,
		// objects from the previous frame are not reused.
		if( marker.isUpdate() )
		{
			UISprite	trans = null;
			ArrowList	list  = null;
			marker.PreUpdate();
			marker.LoopStart();
			while( marker.LoopNext() )
			{
				if( marker.Skip() )
				{ continue; }
				switch( marker.GetLineType() )
				{
				case LineType.Arrow:
					// Top-view arrows go to the front pool. Others go to the skill pool or the
					// normal back pool.
					list = !marker.GetTop()
								? (!marker.GetSkill() ? backArrows : backSArrows) 
								: frontArrows;
					trans = list.Get();
					// Get runs first so that minInv is set before it is read.
					marker.stateValue = list.minInv.Value;
					marker.LoopUpdate( trans );
					break;
				case LineType.Circle:
				case LineType.Box:
				case LineType.Cross:
					if( marker.isBlockRange() )
					{ marker.LoopUpdate( !marker.GetTop() ? backBlocks.Get() : frontBlocks.Get() ); }
					break;
				case LineType.Hole:
					if( marker.isHoleRange() )
					{ marker.LoopUpdate( !marker.GetTop() ? backBlocks.Get() : frontBlocks.Get() ); }
					break;
				case LineType.PolyLine:
					marker.LoopUpdate( polyLines.Get() );
					break;
				}
			}
		}
		polyLines	.End();	frontBlocks	.End();	backBlocks	.End();	
		backSArrows	.End();	backArrows	.End();	frontArrows	.End();


		//------------------
		// Communication
		if( pointData == null )
		{ return; }
		// The phases advance even while the field is blind, so effects resume in step.
		pointTime  += Time.deltaTime*pointTimeInv;
		waveTime   += Time.deltaTime*waveTimeInv;
		// Wraps the phase by whole steps; for example, 1.3 becomes 0.3. An exact 1 is kept until
		// it passes 1.
		while( 1f < pointTime )
		{ pointTime--; }
		while( 1f < waveTime )
		{ waveTime--; }
		for( int i = 2; 0 <= i; i-- )
		{
			// A blind field forces every point marker and stamp to hide, but their timers keep
			// their values.
			pointData[i].Update( pointTime, waveTime, !isBlindField );
			stampData[i].Update( !isBlindField );
		}
	}
	//--------------------------------------------------
	public void Destroy()
	{
		backBlocks.Destroy();
		backSArrows.Destroy();
		backArrows.Destroy();
		frontArrows.Destroy();
		polyLines.Destroy();
	}
	//--------------------------------------------------
	public void Clear()
	{
		// Resets only the path. Its entries stay for reuse, and the communication effects are not
		// affected.
		marker.ClearPoint();
	}
}
