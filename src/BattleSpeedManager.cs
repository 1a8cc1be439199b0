/*
 * Drives a battle speed gauge on which unit, item, timer and mark icons travel from 0 toward a
 * goal at info.activePoint, splitting each round into an instant calculation and a frame-by-frame
 * replay. Next prepares every process, then repeatedly finds the process that reaches its next
 * check point or the goal soonest and advances all of them by that span, each recording Simulator
 * segments in its own queue, until one reaches the goal. Update then plays those segments back
 * with the frame delta, and only when every queue is empty does it run the winner's goal process
 * and drop it unless it continues. Initialize must run before any Add call, since item, timer and
 * mark speeds are derived from the goal length.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>速度管理</summary>
public class BattleSpeedManager : RoutineManagerBase
{
	/// <summary>
	/// 処理タイプ
	/// </summary>
	public enum ProcessType
	{
		/// <summary>
		/// 指定がありません
		/// </summary>
		None,
		/// <summary>
		/// ユニット移動
		/// </summary>
		Unit,
		/// <summary>
		/// アイテム移動
		/// </summary>
		Item,
		/// <summary>
		/// タイマー
		/// </summary>
		Timer,
		/// <summary>
		/// マーク
		/// </summary>
		Mark,
	}
	/// <summary>
	/// ポイント上のタイプ
	/// </summary>
	private enum Type
	{
		/// <summary>
		/// Reset時の流し表示の為のもの
		/// </summary>
		Init,
		/// <summary>
		/// 普通の値上
		/// </summary>
		Normal,
		/// <summary>
		/// バインドのタイミングを示す値
		/// </summary>
		Bind,
	}
	/// <summary>
	/// プロセスモジュール
	/// </summary>
	public interface ProcessModule
	{
		float getPosition { get; }
		BattleSpeedIcon getIcon { get; }
		/// <summary>
		/// Implemented by UnitProcess, which moves its icon to the given gauge value without
		/// touching the stored position or the queued segments.
		/// </summary>
		void SimulateLineBack(float value);
	}

	/// <summary>
	/// Shared settings; SetUp must run before the manager relies on waitTurnInv or activePointInv,
	/// since only SetUp fills them from waitTurn and activePoint.
	/// </summary>
	public class Info
	{
		/// <summary>ターンの待ち時間</summary>
		public float waitTurn;
		/// <summary>ターンの待ち時間の逆数</summary>
		public float waitTurnInv;
		/// <summary>アクティブポイント（ターン）</summary>
		public int activePoint;
		/// <summary>待機時間の逆数</summary>
		public float activePointInv = 1f;
		/// <summary>ターン1に入った状態からの行動ゲージ</summary>
		public int[] startActivePoint;

		/// <summary>
		/// 初期化
		/// </summary>
		public void SetUp()
		{
			waitTurnInv = 1f / waitTurn;
			activePointInv = 1f / activePoint;
		}
	}

	/// <summary>
	/// 行動値上も、この値を持った状態で現在の値を返す
	/// </summary>
	private class Simulator
	{
		/// <summary>この値が0もしくはマイナスになるのが次の変化を起こすタイミング</summary>
		public float time;
		/// <summary>変化スパン</summary>
		public float inv;
		/// <summary>行動値上（FROM）</summary>
		public float from;
		/// <summary>行動値上（TO）</summary>
		public float to;
		/// <summary>何 用 の 行 動 値 上 か</summary>
		public Type type = Type.Normal;
	}

	/// <summary>アイコンの処理（主にスパンの管理？）</summary>
	private abstract class Process
	{

		/// <summary>行動値上</summary>
		protected decimal position = 0m;
		/// <summary>アイコンが動く速度</summary>
		public abstract float speed { get; }

		/// <summary>
		/// The decimal position used by the calculation and the float current used for display both
		/// start at the given value.
		/// </summary>
		public Process(BattleSpeedManager manager, float position, ProcessType _processType)
		{
			current = position;
			this.position = (decimal)position;
			this.manager = manager;
			processType = _processType;
		}

		/// <summary>処理のタイプ</summary>
		public ProcessType processType { get; private set; }

		/// <summary>処理の持つ記録値</summary>
		protected float current { get; private set; }

		/// <summary>処理の管理者</summary>
		protected BattleSpeedManager manager { get; private set; }

		/// <summary>設定類</summary>
		protected Info info { get { return manager.info; } }

		/// <summary>最初に検出されるポイントまでの時間を返す（-1ならば検出対象無し）</summary>
		/// <param name="currentPoint">目標位置</param>
		/// <returns>戻し値は時間</returns>
		public abstract decimal TimeTest(CheckPoint currentPoint);

		/// <summary>現在のポイントまでの時間計測</summary>
		/// <param name="time">経過時間</param>
		/// <param name="goalPoint">現在のポイント</param>
		/// <returns>ゴールしていたら true</returns>
		public abstract bool Reflect(float time, CheckPoint goalPoint);

		/// <summary>シミュレーション</summary>
		/// <param name="iconType">アイコンの上記</param>
		/// <param name="simulator">時間</param>
		/// <param name="lastUpdate">最終入力</param>
		protected abstract void UpdateIcon(Type iconType, Simulator simulator, bool lastUpdate);

		/// <summary>次のポイント処理をまだ行うか</summary>
		/// <returns>次のポイント処理を 行う場合 true</returns>
		public abstract bool IsContinue();

		/// <summary>ゴール処理</summary>
		public abstract void GoalProcess();

		/// <summary>消滅処理</summary>
		public abstract void Destroy();

		/// <summary>計算の1単位</summary>
		private Queue<Simulator> queue = new Queue<Simulator>();

		/// <summary>シミュレーターの作成</summary>
		/// <param name="type">上の値のタイプ</param>
		/// <returns>作成したシミュレーター</returns>
		protected Simulator GetSimulator(Type type)
		{
			// Segments are replayed in creation order, so each Reflect call appends the spans it
			// covers in time order; inv is filled in later by StartUp.
			var s = new Simulator();
			s.type = type;
			queue.Enqueue(s);
			return s;
		}

		/// <summary>
		/// シミュレーションを初期化
		/// </summary>
		/// <returns>true で実行を続行する。そうでなければ setReady 全体の処理を終了する</returns>
		public virtual bool SetReady()
		{
			// Drops any unplayed segments and restarts playback from the calculation position, so
			// each round replays from where the previous calculation left the icon.
			queue.Clear();
			timer = 0;
			current = (float)position;
			UpdateIcon(Type.Init, null, false);
			return true;
		}

		/// <summary>
		/// 時間の逆数を計算する
		/// </summary>
		public void StartUp()
		{
			// Precomputes 1/time for interpolation in Update; a zero or negative time uses 0.01 to
			// avoid dividing by zero, and such a segment ends on its first frame anyway because
			// its time is already no greater than the timer.
			foreach (var sim in queue)
				sim.inv = 1f / (0f < sim.time ? sim.time : 0.01f);
		}

		/// <summary>タイマー（シミュレーションにおいては時間）</summary>
		private float timer;
		/// <summary>Delta Time（計算に使う用の）</summary>
		private float deltaTime;
		/// <summary>Delta Time には外部アクセスのIFを用意する（icon用）</summary>
		protected float simulateDeltaTime { get { return deltaTime; } }

		/// <summary>行動値上</summary>
		public float getPosition { get { return (float)position; } }

		/// <summary>
		/// シミュレート処理
		/// </summary>
		/// <param name="deltaTime">バトル速度変更を考慮した経過時間</param>
		/// <returns>false の場合はリターン</returns>
		public bool Update(float deltaTime)
		{
			// An empty queue means this process has finished replaying; the manager fires the goal
			// only once every process returns false here.
			if (!queue.Any())
				return false;

			this.deltaTime = deltaTime;

			// Leftover time from a finished segment carries into the next one, but at most one
			// segment is dequeued per frame.
			timer += deltaTime;
			var current = queue.Peek();
			if (current.time <= timer)
			{
				timer -= current.time;
				this.current = current.to;
				queue.Dequeue();
				// lastUpdate is true only for the final segment, letting icons and buff timers
				// snap to their exact end values.
				UpdateIcon(current.type, current, !queue.Any());
			}
			else
			{
				// Linear interpolation: with from 10, to 30, time 2 (inv 0.5) and timer 0.5,
				// current becomes 10 + 20 * 0.5 * 0.5 = 15.
				this.current = current.from + (current.to - current.from) * timer * current.inv;
				UpdateIcon(current.type, current, false);
			}
			return true;
		}

		/// <summary>
		/// 行動値上を変更する
		/// </summary>
		/// <param name="_position">新しい行動値</param>
		public void ChangePosition(decimal _position)
		{
			// Only the calculation position changes; the icon follows on the next Next, whose
			// SetReady copies it into current.
			position = _position;
		}
	}

	/// <summary>
	/// ユニットのアイコンシミュレート
	/// </summary>
	private class UnitProcess : Process, ProcessModule
	{
		/// <summary>バインド用</summary>
		private class Timer
		{
			private BattleCompute.IBuff buff;
			private float time, end;
			private float _mul;

			public Timer(BattleCompute.IBuff buff)
			{
				this.buff = buff;
			}

			public float mul
			{
				// Scale applied to elapsed time and to fix values; TmManager sets it to
				// info.waitTurnInv.
				set { _mul = value; }
			}

			/// <summary>
			/// シミュレーション結果（レジスト等影響された終了時間）
			/// </summary>
			public float current { get { return end; } }
			/// <summary>
			/// 有効かどうか
			/// </summary>
			public bool isActive { get { return buff.isActive; } }

			/// <summary>
			/// シミュレーション開始
			/// </summary>
			public void Set()
			{
				// Both the replayed value and the end value start from the buff's timer at the
				// start of a round.
				time = end = buff.Timer;
			}

			/// <summary>
			/// Simulate で動く時間を動かず修正する
			/// </summary>
			public float fix { set { end = Mathf.Max(0, end - value * _mul); } }

			/// <summary>
			/// シミュレーション(途中参照不可)
			/// </summary>
			/// <param name="lastUpdate">最終処理フラグ</param>
			/// <param name="deltaTime">バトル速度による変化を考慮したデルタタイム</param>
			public void Simulate(bool lastUpdate, float deltaTime)
			{
				// Counts the replayed value down toward end but never below it, and writes the
				// exact end on the final update so frame steps cannot leave the buff off its
				// computed result.
				time = Mathf.Max(end, time - deltaTime * _mul);
				buff.Timer = lastUpdate ? end : time;
			}

			/// <summary>
			/// バインド用
			/// </summary>
			public void TimeZero()
			{
				buff.Timer = 0;
			}
		}

		/// <summary>
		/// バインド関連の管理をするためのもの
		/// </summary>
		private class TmManager
		{
			/// <summary>計算のための Buff を持つやつ</summary>
			private BattleCompute.BuffStatus buff;
			/// <summary>バインド専用のタイマー</summary>
			private Timer _bind;
			/// <summary>すべてのタイマー</summary>
			private List<Timer> timers = new List<Timer>();

			/// <summary>
			/// Wraps only buffs whose isTimer is set; if several Bind buffs exist, the last one
			/// found becomes the bind timer.
			/// </summary>
			public TmManager(BattleSpeedManager manager, BattleCompute.BuffStatus buff)
			{
				this.buff = buff;
				foreach (var b in buff)
				{
					if (!b.isTimer)
						continue;
					var timer = new Timer(b);
					timer.mul = manager.info.waitTurnInv;
					if (b.buffType == BattleCompute.BuffType.Bind)
						_bind = timer;
					timers.Add(timer);
				}
			}

			public Timer bind { get { return _bind; } }

			/// <summary>
			/// シミュレーション開始
			/// </summary>
			public void Set()
			{
				foreach (var timer in timers)
					timer.Set();
			}

			/// <summary>
			/// シミュレーション(途中参照不可)
			/// </summary>
			/// <param name="lastUpdate">最終処理フラグ</param>
			/// <param name="deltaTime">バトル速度変更を考慮したデルタタイム</param>
			public void Simulate(bool lastUpdate, float deltaTime)
			{
				foreach (var timer in timers)
					timer.Simulate(lastUpdate, deltaTime);
				// Lets the buff status recompute its results after every timer has been written
				// back.
				buff.SimulateTimerResult();
			}

			/// <summary>
			/// Simulate で動く時間を動かず修正する
			/// </summary>
			/// <param name="time">過去に進んだ時間</param>
			public void Fix(float time)
			{
				// Applies an elapsed calculation span to every timer's end, scaled by mul and
				// floored at 0.
				foreach (var timer in timers)
					timer.fix = time;
			}

			/// <summary>
			/// バインド用
			/// </summary>
			public void BindClear()
			{
				// Zeroes the bind buff timer at the goal and refreshes the buff results.
				bind.TimeZero();
				buff.SimulateTimerResult();
			}
		}

		/// <summary>移動するアイコン元</summary>
		private GameManager.BuddyUnit buddy;
		/// <summary>移動終了時の処理</summary>
		private System.Action<GameManager.BuddyUnit> nextCall;
		/// <summary>アイコン本体</summary>
		private BattleSpeedIcon icon;

		/// <summary>計算用バフのマネージャ</summary>
		private TmManager tmMng;

		/// <summary>移動速度</summary>
		private float agility;
		/// <summary>現在シミュレートしている値</summary>
		private float simulateTime;
		/// <summary>処理中の計測時間</summary>
		private float nowTime;

		/// <summary>キャラクターごとの時間のためのもの</summary>
		private Dictionary<CharacterUnit, TmManager> timeBuffs = new Dictionary<CharacterUnit, TmManager>();

		/// <summary>
		/// Builds its icon from the front character and keeps one timer manager per present
		/// character, front and back; SetReady looks up the set belonging to buddy.front.
		/// </summary>
		public UnitProcess(BattleSpeedManager manager, GameManager.BuddyUnit buddy, int offset, System.Action<GameManager.BuddyUnit> nextCall)
			: base(manager, offset, ProcessType.Unit)
		{
			this.buddy = buddy;
			this.nextCall = nextCall;

			icon = manager.createIcon();
			icon.SetIcon(buddy.front, buddy.front.playerNumber);
			buddy.SetSpeedProcess(this);

			UpdateIcon(Type.Init, null, false);

			if (buddy.isFront)
				timeBuffs.Add(buddy.front, new TmManager(manager, buddy.front.buff));
			if (buddy.isBack)
				timeBuffs.Add(buddy.back, new TmManager(manager, buddy.back.buff));

		}

		/// <summary>アイコンを取る用（プライオリティ設定等用）</summary>
		public BattleSpeedIcon getIcon { get { return icon; } }

		public override float speed { get { return agility; } }

		/// <summary>
		/// シミュレーションを初期化
		/// </summary>
		/// <returns>true で実行を続行する。そうでなければ setReady 全体の処理を終了する</returns>
		public override bool  SetReady()
		{
			// A dead front character makes Next destroy this process and remove it from the list.
			if (!buddy.front.isAlive)
				return false;

			var c = buddy.front;
			var buff = c.buff;

			simulateTime = 0;
			nowTime = 0;

			int lineBack = buddy.GetLineBack();
			// Line back pushes the unit toward the start, floored at 0; position 300 with lineBack
			// 500 gives 0.
			if (lineBack != 0)
				position = ((decimal)lineBack < position) ? position - lineBack : 0m;

			// Base speed is combined with the passive rate, the passive fixed bonus and another
			// rate; active speed up and speed down buffs multiply it in and each schedule a mark
			// that resets the buff once its timer has run out on the gauge clock.
			agility = (c.spd * c.passive.speedRate + c.passive.speedFix) * c.getOtherSpeedRate;
			if (buff.GetBuff(BattleCompute.BuffType.SpeedUp).isActive)
			{
				var b = buff.GetBuff(BattleCompute.BuffType.SpeedUp);
				agility *= b.getFloat;
				// AddMark appends to processList while Next is still walking it; because Next
				// rereads the list size each pass, the new mark gets its SetReady call in the same
				// round.
				manager.AddMark(b.Timer, () => { buff.GetBuff(BattleCompute.BuffType.SpeedUp).Reset(); });
			}
			if (buff.GetBuff(BattleCompute.BuffType.SpeedDown).isActive)
			{
				var b = buff.GetBuff(BattleCompute.BuffType.SpeedDown);
				agility *= b.getFloat;
				manager.AddMark(b.Timer, () => { buff.GetBuff(BattleCompute.BuffType.SpeedDown).Reset(); });
			}
			// Floored at 1 so TimeTest never divides by zero.
			agility = Mathf.Max(1, agility);

			// The base reset comes after the line-back change so replay starts from the
			// pushed-back position.
			base.SetReady();
			icon.SetIcon(c, c.playerNumber);
			// tmMng must be set here because TimeTest and Reflect both read its bind timer.
			tmMng = timeBuffs[c];
			tmMng.Set();

			return true;
		}

		/// <summary>
		/// 最初に検出されるポイントまでの時間を返す（-1ならば検出対象無し）
		/// </summary>
		/// <param name="currentPoint">目標位置</param>
		/// <returns>戻し値は時間</returns>
		public override decimal TimeTest(CheckPoint currentPoint)
		{
			// A point at or behind the unit is skipped with -1 unless a bind is active, since a
			// bound unit still has to spend its bind time.
			if (currentPoint.length <= position && !tmMng.bind.isActive)
				return -1m;

			// Travel time plus remaining bind: for length 600, position 200, speed 100 and bind
			// 1.5 the result is 4 + 1.5 = 5.5.
			return (currentPoint.length - position) / (decimal)speed + (decimal)tmMng.bind.current;
		}

		/// <summary>
		/// 現在のポイントまでの時間計測
		/// </summary>
		/// <param name="time">経過時間</param>
		/// <param name="goalPoint">現在のポイント</param>
		/// <returns>ゴールしていたら true</returns>
		public override bool Reflect(float time, CheckPoint goalPoint)
		{
			simulateTime = time;

			// バインド対策
			var bindTime = tmMng.bind.current;
			// Every timer, bind included, is advanced by the span first, so the difference from
			// bindTime is how much of this span the bind consumed.
			tmMng.Fix(time);
			if (0 < bindTime) {
				var s = GetSimulator(Type.Bind);
				// The unit stands still for the bind part and moves only with what is left; with
				// waitTurnInv 1, a span of 5 and a bind of 2 gives a 2-long Bind segment followed
				// by 3 of movement.
				time = Mathf.Max(0f, time - bindTime);
				s.time = bindTime - tmMng.bind.current;
				s.from = s.to = (float)position;
			}

			// バインドのポイントはここまで処理がきている
			if (goalPoint == null)
			{
				// バインド対策で移動できない時間ができた時の移動
				if (0f < time) {
					// Not the nearest process: advance by time * speed with no point reached, so
					// false is returned.
					var s = GetSimulator(Type.Normal);
					s.time = time;
					s.from = (float)position;
					s.to = (float)position + time * speed;
					position += (decimal)(time * speed);
				}
				return false;
			}

			// ポイントに移動
			{
				// This unit is the nearest, so it lands exactly on the point's length.
				var s = GetSimulator(Type.Normal);
				s.time = time;
				s.from = (float)position;
				s.to = (float)goalPoint.length;
				position = goalPoint.length;

				// 通過した小細工関連の間面
				switch (goalPoint.type)
				{
				case BattleSpeedManager.Type.Bind:
					// Units with isDefender false test bit value 2 of target and others bit value
					// 1; if the bit is clear the point has no effect and is not marked through.
					int t = buddy.front.isDefender == false ? 2 : 1;
					if ((goalPoint.target & t) == 0)
						return false;
					if (tmMng != null)
						tmMng.bind.fix = -(goalPoint.param1 * info.waitTurn);
					break;
				}
			}

			// Returning true marks the point through so Next removes it after the round; the
			// goal's flag is reset at the start of each round.
			return true;
		}

		/// <summary>
		/// 行動値上を変更する
		/// </summary>
		/// <param name="value">表示する行動値</param>
		public void SimulateLineBack(float value)
		{
			icon.SetSide(value * info.activePointInv - 0.5f, manager.bsViewer.getIconWidth, manager.bsViewer.getOffset);
		}

		/// <summary>シミュレーション</summary>
		/// <param name="iconType">アイコンの上記</param>
		/// <param name="simulator">時間</param>
		protected override void UpdateIcon(Type iconType, Simulator simulator, bool lastUpdate)
		{
			// nowTime grows with each replay frame but never past the span given to the last
			// Reflect call.
			nowTime = Mathf.Min(simulateTime, nowTime + simulateDeltaTime);
			var buff = buddy.front.buff;

			// Init leaves the current effect unchanged.
			switch (iconType)
			{
			case Type.Normal:
				icon.SetEffect(BattleSpeedIcon.EffectType.None);
				break;
			case Type.Bind:
				icon.SetEffect(BattleSpeedIcon.EffectType.Bind);
				break;
			}

			// Buff timers are replayed only while a segment plays, not during the Init refresh.
			if (simulator != null)
				tmMng.Simulate(lastUpdate, simulateDeltaTime);
			// Maps the gauge to the icon range: with activePoint 1000, a current of 250 gives 250
			// * 0.001 - 0.5 = -0.25, the start -0.5 and the goal 0.5.
			icon.SetSide(current * info.activePointInv - 0.5f, manager.bsViewer.getIconWidth, manager.bsViewer.getOffset);
		}

		/// <summary>次のポイント処理をまだ行うか</summary>
		/// <returns>次のポイント処理を 行う場合 true</returns>
		public override bool IsContinue()
		{
			// A unit begins its next lap from 0 and stays in the list, while every other process
			// type returns false and is destroyed after its goal.
			position = 0;
			return true;
		}

		/// <summary>ゴール処理(プレイヤー)</summary>
		public override void GoalProcess()
		{
			// Clears any remaining bind before the finish effect and the callback.
			tmMng.BindClear();
			// 終了演出
			icon.SetEffect(BattleSpeedIcon.EffectType.Finish);
			icon.PlayGoalSE();
			if (nextCall != null)
				nextCall(buddy);
		}

		/// <summary>消滅処理</summary>
		public override void Destroy()
		{
			// Removes the icon from the viewer and drops the callback.
			manager.bsViewer.RemoveSpeedIcon(icon);
			nextCall = null;
		}
	}

	/// <summary>
	/// アイテムのアイコンのシミュレーション
	/// </summary>
	private class ItemProcess : Process
	{
		/// <summary>実行速度のため</summary>
		private float _speed;
		/// <summary>設置反映時のコールバック</summary>
		private System.Action putCall;
		/// <summary>見た目用</summary>
		private BattleSpeedIcon icon;

		/// <summary>
		/// Starts at 0 and moves at the given speed, which AddItemProcess derives from the goal
		/// length and a duration.
		/// </summary>
		public ItemProcess(BattleSpeedManager manager, BattleSpeedIcon.IconAccessor item, float speed, System.Action putCall)
			: base(manager, 0f, ProcessType.Item)
		{
			_speed = speed;
			this.putCall = putCall;
			icon = manager.createIcon();
			icon.SetIcon(item, 0);
			icon.WakeUp();
			UpdateIcon(Type.Init, null, false);
		}

		public override float speed { get { return _speed; } }

		/// <summary>
		/// 最初に検出されるポイントまでの時間を返す（-1ならば検出対象無し）
		/// </summary>
		/// <param name="currentPoint">目標位置</param>
		/// <returns>戻し値は時間</returns>
		public override decimal TimeTest(CheckPoint currentPoint)
		{
			if (currentPoint.length <= position)
				return -1m;

			return (currentPoint.length - position) / (decimal)speed;
		}

		/// <summary>
		/// 現在のポイントまでの時間計測
		/// </summary>
		/// <param name="time">経過時間</param>
		/// <param name="goalPoint">現在のポイント</param>
		/// <returns>ゴールしていたら true</returns>
		public override bool Reflect(float time, CheckPoint goalPoint)
		{
			// 動かす
			var s = GetSimulator(Type.Normal);
			s.time = time;
			s.from = (float)position;
			// Without a point the item just advances; as the nearest it lands on the point, but it
			// never marks a point through, so points stay for the other processes.
			if (goalPoint == null)
				position += (decimal)(time * speed);
			else
			{
				position = goalPoint.length;
			}
			s.to = (float)position;

			// 設置イベントは、ポイントが なくなると発生し戻さない
			return false;
		}

		/// <summary>シミュレーション</summary>
		/// <param name="iconType">アイコンの上記</param>
		/// <param name="simulator">時間</param>
		protected override void UpdateIcon(Type iconType, Simulator simulator, bool lastUpdate)
		{
			// Items only show their position, with no effect changes.
			icon.SetSide(current * info.activePointInv - 0.5f, manager.bsViewer.getIconWidth, manager.bsViewer.getOffset);
		}

		/// <summary>次のポイント処理をまだ行うか</summary>
		/// <returns>次のポイント処理を 行う場合 true</returns>
		public override bool IsContinue()
		{
			// Items are destroyed right after their goal.
			return false;
		}

		/// <summary>ゴール処理(プレイヤー)</summary>
		public override void GoalProcess()
		{
			icon.PlayGoalSE();
			if (putCall != null)
				putCall();
		}

		/// <summary>消滅処理</summary>
		public override void Destroy()
		{
			manager.bsViewer.RemoveSpeedIcon(icon);
			putCall = null;
		}
	}

	/// <summary>
	/// 処理プロセスを通過するかわりに一定時間経過すると消滅するアイコンのシミュレート
	/// </summary>
	private class TimerProcess : Process
	{
		/// <summary>Simulate 値をずらす為のプロセススピード</summary>
		private float _speed;
		/// <summary>現在時間表示用</summary>
		private System.Action<float> updateCall;
		/// <summary>Simulate 値をずらす為の時間</summary>
		private float time;
		/// <summary>ゴール時に呼ぶ</summary>
		private System.Action putCall;
		/// <summary>激動表示用</summary>
		private float simulateTime;

		/// <summary>
		/// Moves along the gauge like an item while also counting down time, which it reports
		/// through updateCall during replay.
		/// </summary>
		public TimerProcess(BattleSpeedManager manager, float speed, float time, System.Action<float> updateCall, System.Action putCall)
			: base(manager, 0f, ProcessType.Timer)
		{
			_speed = speed;
			this.updateCall = updateCall;
			this.putCall = putCall;
			this.time = simulateTime = time;
			UpdateIcon(Type.Init, null, false);
		}

		public override float speed { get { return _speed; } }

		/// <summary>
		/// シミュレーションを初期化
		/// </summary>
		/// <returns>true で実行を続行する。そうでなければ setReady 全体の処理を終了する</returns>
		public override bool SetReady()
		{
			// Restarts the displayed countdown from the remaining time computed so far.
			simulateTime = time;
			return true;
		}

		/// <summary>
		/// 最初に検出されるポイントまでの時間を返す（-1ならば検出対象無し）
		/// </summary>
		/// <param name="currentPoint">目標位置</param>
		/// <returns>戻し値は時間</returns>
		public override decimal TimeTest(CheckPoint currentPoint)
		{
			if (currentPoint.length <= position)
				return -1m;

			return (currentPoint.length - position) / (decimal)speed;
		}

		/// <summary>
		/// 現在のポイントまでの時間計測
		/// </summary>
		/// <param name="time">経過時間</param>
		/// <param name="goalPoint">現在のポイント</param>
		/// <returns>ゴールしていたら true</returns>
		public override bool Reflect(float time, CheckPoint goalPoint)
		{
			// 削除までの時間を経過させる
			this.time = Mathf.Max(0, this.time - time);

			// 動かす
			var s = GetSimulator(Type.Normal);
			// The remaining time has already been reduced by this span, floored at 0, before the
			// segment is recorded.
			s.time = time;
			s.from = (float)position;
			if (goalPoint == null)
				position += (decimal)(time * speed);
			else
			{
				position = goalPoint.length;
			}
			s.to = (float)position;

			// 設置イベントは、ポイントが なくなると発生し戻さない
			return false;
		}

		/// <summary>シミュレーション</summary>
		/// <param name="iconType">アイコンの上記</param>
		/// <param name="simulator">時間</param>
		protected override void UpdateIcon(Type iconType, Simulator simulator, bool lastUpdate)
		{
			// The constructor's Init refresh reports nothing.
			if (iconType == Type.Init)
				return;
			if (updateCall == null)
				return;

			// Counts the display down by the replay delta but not below the computed remaining
			// time, and the last update shows that remaining time exactly; remaining 3, display 5
			// and delta 0.5 give 4.5.
			simulateTime = Mathf.Max(time, simulateTime - simulateDeltaTime);
			updateCall(lastUpdate ? time : simulateTime);
		}

		/// <summary>次のポイント処理をまだ行うか</summary>
		/// <returns>次のポイント処理を 行う場合 true</returns>
		public override bool IsContinue()
		{
			return false;
		}

		/// <summary>ゴール処理(プレイヤー)</summary>
		public override void GoalProcess()
		{
			if (putCall != null)
				putCall();
		}

		/// <summary>消滅処理</summary>
		public override void Destroy()
		{
			putCall = null;
		}
	}

	/// <summary>
	/// 一定時間経過すると処理を発動するマークのシミュレート
	/// </summary>
	private class MarkProcess : Process
	{
		/// <summary>Simulate 値をずらす為のプロセススピード</summary>
		private float _speed;
		/// <summary>ゴール時に呼ぶ</summary>
		private System.Action putCall;
		/// <summary>まだ処理対象かどうか</summary>
		private bool standBy = true;

		/// <summary>
		/// Never moves and has no icon; its only role is to fire putCall if it is chosen as the
		/// goal process.
		/// </summary>
		public MarkProcess(BattleSpeedManager manager, float speed, System.Action putCall)
			: base(manager, 0f, ProcessType.Mark)
		{
			_speed = speed;
			this.putCall = putCall;
		}

		public override float speed { get { return _speed; } }

		/// <summary>
		/// シミュレーションを初期化
		/// </summary>
		/// <returns>true で実行を続行する。そうでなければ setReady 全体の処理を終了する</returns>
		public override bool SetReady()
		{
			return standBy;
		}

		/// <summary>
		/// 最初に検出されるポイントまでの時間を返す（-1ならば検出対象無し）
		/// </summary>
		/// <param name="currentPoint">目標位置</param>
		/// <returns>戻し値は時間</returns>
		public override decimal TimeTest(CheckPoint currentPoint)
		{
			if (currentPoint.length <= position)
				return -1m;

			return (currentPoint.length - position) / (decimal)speed;
		}

		/// <summary>
		/// 現在のポイントまでの時間計測
		/// </summary>
		/// <param name="time">経過時間</param>
		/// <param name="goalPoint">現在のポイント</param>
		/// <returns>ゴールしていたら true</returns>
		public override bool Reflect(float time, CheckPoint goalPoint)
		{
			// Any Reflect call ends the stand-by, so on the next Next SetReady returns false and
			// the mark is destroyed there; putCall runs only if Update fired it as the goal
			// process first.
			standBy = false;
			return false;
		}

		/// <summary>シミュレーション</summary>
		/// <param name="iconType">アイコンの上記</param>
		/// <param name="simulator">時間</param>
		protected override void UpdateIcon(Type iconType, Simulator simulator, bool lastUpdate)
		{
		}

		/// <summary>次のポイント処理をまだ行うか</summary>
		/// <returns>次のポイント処理を 行う場合 true</returns>
		public override bool IsContinue()
		{
			return false;
		}

		/// <summary>ゴール処理(プレイヤー)</summary>
		public override void GoalProcess()
		{
			if (putCall != null)
				putCall();
		}

		/// <summary>消滅処理</summary>
		public override void Destroy()
		{
			putCall = null;
		}
	}


	/// <summary>
	/// 小細工基準点
	/// </summary>
	private class CheckPoint
	{
		/// <summary>
		/// ポイントの特性
		/// </summary>
		public Type type = Type.Normal;
		/// <summary>
		/// データを取る場所
		/// </summary>
		public decimal length;
		/// <summary>
		/// ポイント効果の対象
		/// </summary>
		public int target;
		/// <summary>
		/// ポイント効果の引数
		/// </summary>
		public int param1;
		/// <summary>
		/// 処理実行済み
		/// </summary>
		public bool through;

		/// <summary>
		/// AddPoint clamps length into 0..activePoint; through is set when the nearest process
		/// reports reaching the point.
		/// </summary>
		public CheckPoint(Type type, decimal length)
		{
			this.type = type;
			this.length = length;
		}
	}


	/// <summary>速度表示の大元</summary>
	private BattleSpeedViewer bsViewer;
	/// <summary>プレイヤーアイコンの登録に使うデリゲート</summary>
	private System.Func<BattleSpeedIcon> createIcon;
	/// <summary>ゴール地点</summary>
	private CheckPoint goal;
	/// <summary>ゴールの処理に使うアイコン</summary>
	private int goalIdx;
	/// <summary>設定類</summary>
	private Info info;
	/// <summary>アイコンの処理リスト</summary>
	private BetterList<Process> processList = new BetterList<Process>();

	/// <summary>最速を調べる際に利用する記録。配列追加の計算処理を省く為1フレーム中はそのままの値を使用する</summary>
	private decimal[] recordTimes = new decimal[0];
	/// <summary>インデックス（詳細でプロセスの指定がされていた場合）の記録</summary>
	private int[] recordIndices = new int[0];
	/// <summary>設定されているチェックポイント</summary>
	private List<CheckPoint> checkPointList = new List<CheckPoint>();

	/// <summary>
	/// Only stores the settings; Initialize, SetViewer and SetCreateIcon must be called before
	/// units or items are added, since their constructors read the goal, the viewer and the icon
	/// factory.
	/// </summary>
	public BattleSpeedManager(Info info)
	{
		this.info = info;
	}

	/// <summary>
	/// 準備
	/// </summary>
	public void Initialize()
	{
		// The goal is a plain point at activePoint; it is never in checkPointList and never
		// removed.
		goal = new CheckPoint(Type.Normal, info.activePoint);
	}

	/// <summary>
	/// シミュレーションをスタートから、強制的に時間を進めます
	/// </summary>
	public void Next()
	{
		// 有効かどうかを先に検出する
		int pLength = 0;
		// Processes whose SetReady returns false are destroyed and removed; the index moves on
		// only when one is kept, and size is reread each pass so processes appended meanwhile are
		// prepared too.
		while (pLength < processList.size)
		{
			if (!processList[pLength].SetReady())
			{
				processList[pLength].Destroy();
				processList.RemoveAt(pLength);
			}
			else
			{
				++pLength;
			}
		}

		// 各変数のキャッシュ
		int p = processList.size, c = checkPointList.Count;

		// 計算用配列の初期化
		if (recordTimes.Length != p)
		{
			// The arrays are reallocated only when the process count changes; indices are reset
			// every round so each process starts again from the first check point.
			recordTimes = new decimal[p];
			recordIndices = new int[p];
		}
		for (int i = p - 1; 0 <= i; --i)
			recordIndices[i] = 0;

		// NearestCheck
		CheckPoint nearestCheckPoint = null, checkPoint = null;

		// init
		goal.through = false;
		// Each pass advances the whole field to the next event; the loop ends when that event is
		// the goal or when the list is empty.
		while (nearestCheckPoint != goal && 0 != p)
		{
			int nIdx = 0;
			for (int i = 0; i < p; ++i)
			{
				int idx = recordIndices[i];
				// From the last point this process looked at, points that are through or at or
				// behind it give -1 and are skipped; past the last point the goal is tested, with
				// a negative result taken as 0.
				do
				{
					if (idx < c)
					{
						checkPoint = checkPointList[idx];
						recordTimes[i] = checkPoint.through ? -1m : processList[i].TimeTest(checkPoint);
					}
					else
					{
						var nextFourTime = processList[i].TimeTest(goal);
						recordTimes[i] = (nextFourTime < 0m) ? 0m : nextFourTime;
					}
				}
				while (recordTimes[i] < 0m && ++idx <= c);			// マイナスだったならずらす。且つ、次の要素を超える可能性があるならもう回す
				// Stored so later passes do not retest points this process has already passed.
				recordIndices[i] = idx;

				// Example: times 3, -1 and 2 keep index 0 first, skip index 1 as negative and end
				// on index 2 with the smaller 2.
				SetNearTime(ref nIdx, i);
			}
			float time = (float)recordTimes[nIdx];
			if (time < 0)
				continue;

			// この計算に利用するポイントと進める時間を検出成功
			int index = recordIndices[nIdx];
			// An index past the list means the nearest event is the goal, which also ends the
			// outer loop.
			nearestCheckPoint = c > index ? checkPointList[index] : goal;
			for (int i = 0; i < p; ++i)
			{
				// Only the nearest process receives the point; all others advance by the same
				// span, keeping every process on one shared clock.
				if (i == nIdx)
					nearestCheckPoint.through = processList[i].Reflect(time, nearestCheckPoint);
				else
					processList[i].Reflect(time, null);
			}
			// After the loop this holds the process that reached the goal, which Update then
			// fires.
			goalIdx = nIdx;
		}

		// 早送り関連処理
		for (int i = 0; i < p; ++i)
			processList[i].StartUp();

		// 処理を すべて終えた小細工を削除
		for (int i = c - 1; 0 <= i; --i)
		{
			// Points reached this round are removed, walking backward so removals do not shift
			// indices still to be visited.
			if (checkPointList[i].through)
				checkPointList.RemoveAt(i);
		}
	}

	/// <summary>
	/// レコードに残っている記録保存と、処理対象への代入を行います
	/// </summary>
	/// <param name="index">代入対象のインデックス</param>
	/// <param name="newIdx">比較対照のインデックス</param>
	private void SetNearTime(ref int index, int newIdx)
	{
		// Keeps the index with the smallest non-negative time; on a tie the earlier index stays,
		// and a negative current time is replaced by any non-negative one.
		if (index == newIdx)
			return;
		decimal indexTime = recordTimes[index], newTime = recordTimes[newIdx];
		if (newTime < 0)
			return;
		if (indexTime < 0)
		{
			index = newIdx;
			return;
		}
		if (newTime < indexTime)
			index = newIdx;
	}

	/// <summary>実行(この中に処理量を増やさない)</summary>
	/// <returns>true で終了の合図</returns>
	public bool Update()
	{
		// そのまま実行
		bool finished = false;
		// Unity's Time.deltaTime is already scaled by Time.timeScale, so the speed set by
		// BattleTimeManager speeds the replay up or down.
		float deltaTime = UnityEngine.Time.deltaTime;
		for (int i = processList.size - 1; 0 <= i; --i)
			finished |= processList[i].Update(deltaTime);
		// Some process still has segments to play, so the goal waits.
		if (finished)
			return false;

		// goalIdx is -1 after the goal has fired until the next Next, so the goal runs once per
		// round.
		if (goalIdx < 0)
			return false;

		// ゴールするやつのお知らせ！
		Process nameGalProcess = processList[goalIdx];
		nameGalProcess.GoalProcess();
		// Units continue and stay in the list; every other type is destroyed and removed.
		if (!nameGalProcess.IsContinue())
		{
			nameGalProcess.Destroy();
			processList.RemoveAt(goalIdx);
		}
		goalIdx = -1;

		return true;
	}

	/// <summary>
	/// このレンジで速度アイコンを表示する用
	/// </summary>
	/// <param name="bsViewer">自分への参照変数</param>
	public void SetViewer(BattleSpeedViewer bsViewer) { this.bsViewer = bsViewer; }

	/// <summary>
	/// 外部から速度アイコンを生成できるようデリゲートを登録
	/// </summary>
	/// <param name="createIcon">アイコン生成デリゲート</param>
	public void SetCreateIcon(System.Func<BattleSpeedIcon> createIcon) { this.createIcon = createIcon; }

	/// <summary>
	/// ユニットの速度表示アイコンを生成し追加する
	/// </summary>
	/// <param name="buddy">移動させるものの参照キー</param>
	/// <param name="offset">行動開始地点</param>
	/// <param name="nextCall">速度計測終了時の処理</param>
	public void AddUnitProcess(GameManager.BuddyUnit buddy, int offset, System.Action<GameManager.BuddyUnit> nextCall)
	{
		// そもそもプレイヤーがいない
		if (!buddy.isFront && !buddy.isBack)
			return;

		// アイコン生成
		processList.Add(new UnitProcess(this, buddy, offset, nextCall));
	}

	/// <summary>
	/// アイテムの速度表示アイコンを生成し追加する
	/// </summary>
	/// <param name="item">速度表示するモノ</param>
	/// <param name="timer">速度表示する時間</param>
	/// <param name="putCall">速度表示終了時の処理</param>
	public void AddItemProcess(BattleSpeedIcon.IconAccessor item, float timer, System.Action putCall)
	{
		// Speed is chosen so the item crosses the whole gauge in timer seconds, with timer floored
		// at 0.1; a goal of 1000 and timer 4 give 250.
		processList.Add(new ItemProcess(this, item, (float)goal.length / (0.1f <= timer ? timer : 0.1f), putCall));
	}

	/// <summary>
	/// タイマーの速度表示アイコンを生成し追加する
	/// </summary>
	/// <param name="timer">動作時間</param>
	/// <param name="updateCall">数値チェンジ側</param>
	/// <param name="endCall">生存終了時の処理</param>
	public void AddTimerProcess(float timer, System.Action<float> updateCall, System.Action endCall)
	{
		// Same derivation as for items, without the 0.1 floor.
		processList.Add(new TimerProcess(this, (float)goal.length / timer, timer, updateCall, endCall));
	}

	/// <summary>
	/// マークの速度表示アイコンを生成し追加する
	/// </summary>
	/// <param name="timer">処理発動時間</param>
	/// <param name="endCall">実行時処理</param>
	private void AddMark(float timer, System.Action endCall)
	{
		// Marks with no time left are not added.
		if (timer <= 0f)
			return;
		processList.Add(new MarkProcess(this, (float)goal.length / timer, endCall));
	}

	/// <summary>
	/// バインド演出の為通過イベント
	/// </summary>
	/// <param name="position">通過させる位置</param>
	public void AddBindPoint(int position, int target, int bindTurn)
	{
		// The turn count goes into param1 and the side mask into target, both read by
		// UnitProcess.Reflect.
		var bind = new CheckPoint(Type.Bind, (decimal)position);
		bind.param1 = bindTurn;
		bind.target = target;
		AddPoint(bind);
	}

	/// <summary>
	/// 通過する小細工を追加
	/// </summary>
	/// <param name="cp">追加するポイント</param>
	private void AddPoint(CheckPoint cp)
	{
		// Clamps the length into 0..activePoint and keeps the list sorted ascending; a new point
		// goes before existing ones of equal length, so with lengths 100 and 300 a new 300 is
		// inserted at index 1.
		cp.length = (cp.length < 0 ? 0m : (info.activePoint < cp.length ? (decimal)info.activePoint : cp.length));
		for (int i = 0, size = checkPointList.Count; i < size; ++i)
		{
			if (checkPointList[i].length < cp.length)
				continue;
			checkPointList.Insert(i, cp);
			return;
		}
		checkPointList.Add(cp);
	}

	/// <summary>後片づけ</summary>
	public void Destroy()
	{

	}

	/// <summary>
	/// 緊急回避や高速化でシャッフルされるをを行うための処理
	/// </summary>
	public void ExchangePosition()
	{
		// Only unit positions are exchanged, and only among units; list order and other processes
		// stay as they are.
		BetterList<Process> list = new BetterList<Process>();
		int size = processList.size;
		for (int i = 0; i < size; ++i)
		{
			if (processList[i].processType != ProcessType.Unit)
				continue;
			list.Add(processList[i]);
		}
		size = list.size;
		float[] randArd = new float[size];
		for (int i = 0; i < size; ++i)
			randArd[i] = list[i].getPosition;
		// The shuffled values are written back in list order, so each unit takes some unit's old
		// position.
		this.Shuffle(randArd);
		for (int i = 0; i < size; ++i)
			list[i].ChangePosition((decimal)randArd[i]);
	}
	/// <summary>
	/// 配列をランダムにソートする
	/// </summary>
	/// <typeparam name="T">配列の変数の型</typeparam>
	/// <param name="array">配列値渡し</param>
	public void Shuffle<T>(T[] array)
	{
		int n = array.Length;
		while (1 < n)
		{
			// Random.Range with ints excludes the upper bound, so k lies in 0..n after n is
			// decremented; swapping from the end backward gives a Fisher-Yates shuffle.
			int k = Random.Range(0, n--);
			T tmp = array[n];
			array[n] = array[k];
			array[k] = tmp;
		}
	}
}
