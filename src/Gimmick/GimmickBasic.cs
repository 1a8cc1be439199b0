/*
 * Serializable gimmick data with deep copies, a controller that steps through registered gimmicks
 * one at a time, and timed flash and shake effects. Controller keeps gimmicks in insertion order:
 * Start selects the first and asks it to check its view, Next advances the index, and
 * CheckCurrentGimmick tells a gimmick whether it is the current one. The controller also holds the
 * play area, target units and a UI factory used to clamp positions and build sprites. Both effects
 * use EffectTimer, which counts a value from 1 down to 0 over a set duration.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Gimmick
{
	[Serializable]
	public class Wave
	{
		//ギミックタイプ
		public ExpandType type;
		//配置
		public MapPoint map = new MapPoint();
		//行動ターン
		public GameBattle.GameUtility.RandomInt turn = new GameBattle.GameUtility.RandomInt();
		//行動時の座標
		public GVector2 turnPoint = new GVector2();


		//------------------------------------------------- 取得系

		public IEnumerable<MapPoint> getMap{ get{ yield return map.Clone; }}

		public Wave Clone
		{
			get
			{ 
				// MemberwiseClone copies the fields as they are, then the reference members are
				// replaced by their own clones so the copy shares no map, turn or point object.
				var w = this.MemberwiseClone() as Wave;
				w.map = map.Clone;
				w.turn = turn.Clone;
				w.turnPoint = turnPoint.Clone;
				return w;
			}
		}
	}


	[Serializable]
	public class Variable
	{
		//持つデータ
		public Data data = new Data();

		//撃破数/撃破配置
		public List<Wave> waves = new List<Wave>();

		public Variable Clone
		{
			get
			{
				var v = this.MemberwiseClone() as Variable;
				v.data = data.Clone;
				// The wave list is rebuilt from cloned waves; a memberwise copy alone would share
				// one list with the original.
				v.waves = new List<Wave>();
				foreach( var w in waves ){ v.waves.Add( w.Clone ); }
				return v;
			}
		}
	}


	public class Controller
	{
		//前方から順に実行する
		private BetterList<IGimmick> list = new BetterList<IGimmick>();
		//実行中のインデックス
		private int index = -1;

		//ターゲットリスト
		IEnumerable<CharacterUnit> targetList = null;
		public IEnumerable<CharacterUnit> getTargetList{ 
			get
			{
				// Yields nothing until SetTargetList is called, so callers can iterate without a
				// null check.
				if( targetList == null ){ yield break; }
				foreach( var u in targetList ){ yield return u; }
			}
		}


		//ギミック追加
		public void Add( IGimmick gimmick )
		{
			// Duplicates are ignored, so a gimmick appears in the order only once.
			if( list.Contains( gimmick ) ){ return; }
			list.Add( gimmick );
		}


		//指定したギミックの時が実行時であるか
		public bool CheckCurrentGimmick( IGimmick gimmick )
		{
			if( index < 0 || list.size <= index ){ return false; }
			return list[index] == gimmick;
		}

		//全部ギミックチェック開始
		public void Start()
		{
			if( list.size == 0 ){ return; }
			// Starts only once: after the first Start the index stays at zero or above, and later
			// calls return.
			if( 0 <= index ){ return; }

			index = 0;
			list[index].CheckViewUpdateController();
		}


		//次のギミックチェックに移動
		public void Next()
		{
			// Clamped to list.size so repeated calls cannot run past the end; once index equals
			// size, CheckCurrentGimmick answers false.
			index = Mathf.Min( index + 1, list.size );
		}


		//エリア追加
		Rect area = new Rect();
		public void SetArea( Rect area ){ this.area = area; }

		//ターゲットリスト
		public void SetTargetList( IEnumerable<CharacterUnit> targetList ){ this.targetList = targetList; }

		//UI作成
		Func<Transform,UISprite> createUI = null;
		public void SetCreateUI( Func<Transform,UISprite> createUI ){ this.createUI = createUI; }


		//エリア外は移動しないように
		public void AdjustmentPoint( ref Vector3 p )
		{
			// Keeps x and y inside the area given to SetArea; z is left untouched.
			p.x = Mathf.Clamp( p.x, area.xMin, area.xMax );
			p.y = Mathf.Clamp( p.y, area.yMin, area.yMax );
		}

		//表示UIを作る
		public UISprite CreateSprite( string spriteName, Transform parent )
		{
			// Returns null when no factory was set; otherwise the new sprite is pivoted
			// bottom-right, placed at the parent's origin, shown and sized to its sprite.
			if( createUI == null ){ return null; }

			var sprite = createUI( parent );
			sprite.pivot = UIWidget.Pivot.BottomRight;
			sprite.cachedTransform.localPosition = Vector3.zero;
			sprite.cachedGameObject.SetActive( true );
			sprite.spriteName = spriteName;
			sprite.MakePixelPerfect();
			return sprite;
		}
	}


	//=============================================
	//エフェクト系
	//=============================================
	public abstract class EffectTimer
	{
		//0以上でエフェクト中
		float _t = 0;
		float _inv = 1.0f;

		//----------------------------------

		public bool isTime{ get{ return 0 < _t; } }

		/// <summary>
		/// Setting clock restarts the timer at 1 and stores the inverse duration, with the duration
		/// floored at 0.1 seconds so zero or negative input cannot divide by zero.
		/// </summary>
		protected float clock{ set{ _t = 1; _inv = 1.0f / Mathf.Max( 0.1f, value ); } }
		/// <summary>
		/// Assigning a delta subtracts delta divided by the duration, so the getter falls from 1 to
		/// 0; with clock 0.5 and delta 0.1, 1 becomes 0.8.
		/// </summary>
		protected float time{ get{ return _t; } set{ _t = Mathf.Max( 0, _t - value * _inv ); } }
	}


	//-------------------------------- 画面効果

	public class FlashEffect : EffectTimer
	{
		//点滅独自色
		Color color = Color.black;
		public FlashEffect(){}

		//演算値
		Color _result = Color.black;
		public Color result{ get{ return _result; } }

		//時間セット
		public void Set( Color color, int frame )
		{
			// Frames convert at 60 per second, so 30 frames give a 0.5-second timer.
			clock = frame * 0.016666668f;
			this.color = _result = color;
		}

		//点滅更新
		public void Update()
		{
			time = Time.deltaTime;

			var t = GameBattle.GameUtility.EaseOutCubic( time );
			// Alpha follows the remaining time through a sine and the ease, reaching 0 when the
			// timer ends.
			_result.a = Mathf.Sin( time * Mathf.PI * 0.5f ) * color.a * t;
		}
	}


	public class ShakeEffect : EffectTimer
	{
		//揺れ独自情報
		Vector2 scalar = Vector2.zero;
		Vector2 speed = Vector2.zero;
		public ShakeEffect(){}

		//演算値
		Vector2 _result = Vector2.zero;
		public Vector2 result{ get{ return _result; } }

		//時間セット
		public void Set( Vector2 scalar, Vector2 speed, float frame )
		{
			clock = frame * 0.016666668f;
			this.scalar = scalar;
			this.speed = speed;
		}

		//揺れ更新
		public void Update()
		{
			time = Time.deltaTime;

			float t0 = time * 2 * Mathf.PI;
			float t1 = GameBattle.GameUtility.EaseOutCubic( time );

			// Each axis oscillates at its own speed and its amplitude shrinks as the remaining
			// time falls to 0.
			_result.x = Mathf.Sin( t0 * speed.x ) * scalar.x * t1;
			_result.y = Mathf.Sin( t0 * speed.y ) * scalar.y * t1;
		}
	}
}
