/*
 * Runs a data-driven AI state machine for one character: states (AIPatternDataList) hold weighted
 * sub-states (AIPatternData), and each sub-state supplies the action, skill, AI targeting type and
 * parameters that battle code reads through the public getters. The constructor indexes states by
 * seq id and enters the Init state, which immediately picks a weighted-random sub-state. After an
 * action, callers use OnFinishAction or UpdateSubState to request a move and UpdateState to apply
 * it. Requests go through IsChangeState and the m_ChangeState, m_ReserveState and m_ChangeSubState
 * fields. MileStone snapshots and restores this mutable state.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace AIPattern
{

	public class AIPatternController
	{
		/// <summary>
		/// Serializable snapshot of the controller's mutable fields. The current state is stored by
		/// seq id and the sub-state by list index, so both can be rebuilt from the same
		/// AIPatternList; -1 marks an absent value. Record copies values out, and Reflect writes
		/// them back into a controller.
		/// </summary>
		[Serializable]
		public class MileStone
		{
			public int m_CurrentSeqId = -1;
			public int m_CurrentSubStateIndex = -1;
			public bool isChangeState;
			public int m_ChangeState = -1;
			public int m_ReserveState = -1;
			public int m_ChangeSubState = -1;
			public int m_AISkip = -1;
			public AIType.Type m_CurrentAIType;
			public int m_CurrentAttackPoint_x;
			public int m_CurrentAttackPoint_y;
			public int m_CurrentRepeatCount = -1;
			public int m_RepeatCount = -1;
			/// <summary>
			/// Skill-use counts are flattened as key, value pairs: a dictionary {196610: 2, 65536:
			/// 1} is stored as [196610, 2, 65536, 1] in enumeration order.
			/// </summary>
			public int[] m_UseSkillList = new int[0];

			public MileStone() {}
			public void Record(AIPatternController ctrl) {
				if( ctrl == null ) return;
				m_CurrentSeqId = ctrl.m_CurrentState != null ? ctrl.m_CurrentState.m_SeqId : -1;
				// IndexOf gives -1 when the sub-state is null or not in the state's list, so a
				// missing sub-state round-trips as null.
				m_CurrentSubStateIndex = m_CurrentSeqId == -1 ? -1 : ctrl.m_CurrentState.m_AIPattenData.IndexOf( ctrl.m_CurrentSubState );
				this.isChangeState = ctrl.IsChangeState;
				m_ChangeState = ctrl.m_ChangeState;
				m_ReserveState = ctrl.m_ReserveState;
				m_ChangeSubState = ctrl.m_ChangeSubState;
				m_AISkip = ctrl.m_AISkip;
				m_CurrentAIType = ctrl.m_CurrentAIType;
				m_CurrentAttackPoint_x = ctrl.m_CurrentAttackPoint.x;
				m_CurrentAttackPoint_y = ctrl.m_CurrentAttackPoint.y;
				m_CurrentRepeatCount = ctrl.m_CurrentRepeatCount;
				m_RepeatCount = ctrl.m_RepeatCount;

				int index = ctrl.m_UseSkillList.Count;
				// The array is reallocated only when the entry count changes; otherwise it is
				// overwritten in place.
				if( m_UseSkillList.Length != index * 2 ) {
					m_UseSkillList = new int[ index * 2 ];
				}
				int copyIndex = 0;
				foreach( KeyValuePair<int,int> kvp in ctrl.m_UseSkillList ) {
					m_UseSkillList[copyIndex++] = kvp.Key;
					m_UseSkillList[copyIndex++] = kvp.Value;
				}
			}
			public void Reflect(AIPatternController ctrl) {
				if( ctrl == null ) return;
				// Seq id lookup returns null for an id that this controller's states do not
				// contain.
				ctrl.m_CurrentState = m_CurrentSeqId != -1 ? ctrl.GetState(m_CurrentSeqId) : null;
				ctrl.m_CurrentSubState = m_CurrentSubStateIndex != -1 ? ctrl.m_CurrentState.m_AIPattenData[m_CurrentSubStateIndex] : null;
				ctrl.IsChangeState = this.isChangeState;
				ctrl.m_ChangeState = m_ChangeState;
				ctrl.m_ReserveState = m_ReserveState;
				ctrl.m_ChangeSubState = m_ChangeSubState;
				ctrl.m_AISkip = m_AISkip;
				ctrl.m_CurrentAIType = m_CurrentAIType;
				ctrl.m_CurrentAttackPoint.x = m_CurrentAttackPoint_x;
				ctrl.m_CurrentAttackPoint.y = m_CurrentAttackPoint_y;
				ctrl.m_CurrentRepeatCount = m_CurrentRepeatCount;
				ctrl.m_RepeatCount = m_RepeatCount;

				// Merges the saved counts: keys in the snapshot overwrite or add entries, while
				// keys present only in the controller keep their current counts.
				for( int i = m_UseSkillList.Length, copyIndex = 0;copyIndex < i;copyIndex += 2 ) {
					int key = m_UseSkillList[copyIndex];
					int value = m_UseSkillList[copyIndex+1];
					if( ctrl.m_UseSkillList.ContainsKey(key) ) {
						ctrl.m_UseSkillList[key] = value;
					}
					else {
						ctrl.m_UseSkillList.Add(key,value);
					}
				}
			}
		}

		/** AIキャラがデータを読み込んで使用するべき情報の格納先
		 * 戦闘情報を管理するクラスで実装すること
		 * */
		private IAIPatternChara m_Chara;
		/** AIデータ */
		private readonly AIPatternList m_AIPattern;
		/** stateを格納 */
		private Dictionary<int,AIPatternDataList> m_AIStateList = new Dictionary<int, AIPatternDataList>();
		/** 現在のstate */
		private AIPatternDataList m_CurrentState = null;
		/** 現在のsub_state */
		private AIPatternData m_CurrentSubState = null;
		/** state切り替わり */
		private bool IsChangeState{ get; set; }
		/** 次のステート */
		private int m_ChangeState = -1;
		/** 予約ステート */
		private int m_ReserveState = -1;
		/** 次のサブステート */
		private int m_ChangeSubState = -1;
		/** スキップAI */
		private int m_AISkip = -1;
		/** スキップ中に通過したステート */
		private HashSet<int> m_AISkipVisited = new HashSet<int>();
		/** 現在のAIタイプ. AIType.Type で保存する */
		private AIType.Type m_CurrentAIType;
		/** AIタイプがFloorの場合の攻撃するポイント */
		private IVector2 m_CurrentAttackPoint = new IVector2();
		/** stateの繰り返し回数 */
		private int m_RepeatCount;
		/** stateの現在の繰り返し回数 */
		private int m_CurrentRepeatCount;
		/** スキル使用回数 */
		private Dictionary<int,int> m_UseSkillList = new Dictionary<int, int>();



		/** コンストラクタ */
		private AIPatternController() {}
		/// <summary>
		/// Initialize reads m_AIPattern, so the pattern is assigned first; a null pattern fails in
		/// CreateStateList's foreach.
		/// </summary>
		public AIPatternController(IAIPatternChara chara, AIPatternList pattern) 
		{
			m_Chara = chara;
			m_AIPattern = pattern;

			Initialize();
		}
		/** ステートが開始しているか */
		public bool IsCurrentState() {
			return (m_CurrentState!=null);
		}
		/** セットアップ */
		public void Initialize() 
		{
			// The seq id dictionary is built before entering Init, because later transitions and
			// skips look states up through it.
			CreateStateList();
			
			// 最初のstateをセット
			SetState( GetState( StateType.Type.Init ) );
		}
		/** サブステートの更新.行動が終わった際に呼んでください */
		public bool UpdateSubState()
		{
			// Without a current sub-state there are no interrupt transitions to check, so nothing
			// changes and false is returned.
			if( m_CurrentSubState == null )
			{
				return false;
			}
			
			// Returns true only when a Transit sub-state produced a destination and the pending
			// change was applied immediately.
			return NextStateInSubState();
		}
		/** ステートの更新.更新がない場合は Update を読んでください */
		public void UpdateState()
		{
			// Applies whatever OnFinishAction or UpdateSubState requested; with no pending request
			// it does nothing.
			ChangeState();
		}
		
		/** ステート移行処理 */
		private void ChangeState()
		{
			// The flag is cleared before applying, so SetState and SetSubState run with nothing
			// pending. A reserved state outranks a requested state, which outranks a requested
			// sub-state, and only one of them is applied per call.
			if( IsChangeState )
			{
				IsChangeState = false;
				
				if( m_ReserveState != -1 ) {
					SetState(m_ReserveState);
				}
				else if( m_ChangeState != -1 ) {
					SetState(m_ChangeState);
				}
				else if( m_ChangeSubState != -1 ) {
					SetSubState(m_ChangeSubState);
				}
			}
		}
		/** 行動を終了したときに呼ぶ. State の Init 時 */
		public void OnFinishAction()
		{
			// Counts the finished action against the state's repeat limit. With a limit of 3, the
			// 1st and 2nd actions leave counts 1 and 2, which are below 3, so a new sub-state is
			// requested; after the 3rd, the count equals 3 and a state transition is requested. A
			// limit of 0 or 1 moves on after every action.
			m_CurrentRepeatCount++;
			if( m_RepeatCount > m_CurrentRepeatCount )
			{
				NextSubState();
			}else{
				NextState();
			}
		}
		
		
		/** AIスキップ */
		private void AISkip()
		{
			// Unlike NextState, this switches state at once through SetState instead of queuing a
			// request, and falls back to the Init state when no transition applies. SetState then
			// selects a sub-state again, which can re-enter this skip path.
			int nextState = GetNextState( m_CurrentState );
			if( nextState == -1 ) {
				SetState(GetState(StateType.Type.Init).GetSeqId());
			}else {
				SetState(nextState);
			}
		}
		/** 次の状態を決めて、移行する */
		private void NextState()
		{
			// Only queues the change, which UpdateState applies later. A -1 result is replaced by
			// the Init state's seq id, so the machine restarts from Init.
			int nextState = GetNextState( m_CurrentState );
			if( nextState == -1 ) {
				ChangeState( GetState( StateType.Type.Init ).GetSeqId() );
			}else {
				ChangeState( nextState );
			}
		}
		/** 次のステートを取得する */ 
		private int GetNextState( AIPatternDataList state ) {

			// A state whose transit reports no next step yields -1, which callers treat as a
			// return to Init.
			if( !state.m_Transit.IsNext() ) return -1;

			AIPatternTransit transit = state.GetTransit();
			List<AIPatternTransit.Transit> transitList = transit.GetList();
			// isMain is true here, so Percent transitions are weighted ratios rather than
			// independent percentage thresholds.
			int nextState = GetNextStateId( true, transit.GetTransitType(), transitList );
			if( nextState != -1 ) {
				AIPatternDataList stateData = GetState(nextState);
				// 行き先が Switch 以外ならポーズ
				if( stateData.GetStateType() == StateType.Type.Switch ) {
					// A Switch state is passed through: its own transitions are evaluated and
					// their result, possibly -1, is returned, so a Switch is never the chosen
					// target on this path.
					return GetNextState(stateData);
				}
			}

			return nextState;
		}

		/// <summary>
		/// Dispatches by transit type. Only Percent differs between main state transitions (isMain,
		/// weighted ratio) and sub-state interrupts (threshold roll), and types without a case
		/// yield -1.
		/// </summary>
		private int GetNextStateId( bool isMain, TransitType.Type type, List<AIPatternTransit.Transit> transitList ) {
			int ret = -1;

			switch( type ) {
			case TransitType.Type.Percent:
				if( isMain ) {
					ret = OnChangeNextStateRatio( transitList );
				}
				else {
					ret = OnChangeNextStatePercent( transitList );
				}
				break;
			case TransitType.Type.Hp:
				ret = OnChangeNextStateHP( transitList );
				break;
			case TransitType.Type.Turn:
				ret = OnChangeNextStateTurn( transitList );
				break;
			case TransitType.Type.ALive:
				ret = OnChangeNextStateAlive( transitList );
				break;
			case TransitType.Type.Dead:
				ret = OnChangeNextStateDead( transitList );
				break;
			case TransitType.Type.Reactive:
				ret = OnChangeNextStateReactive( transitList );
				break;
			}
			return ret;
		}

		/** 次のサブステートを決めて、移行する
		 * これは必ずメインステートの中で移行する
		 * */
		private void NextSubState()
		{
			// Only queues the sub-state change; a -1 result queues nothing, though GetNextSubState
			// may already have skipped into another state.
			int nextSubState = GetNextSubState();
			if( nextSubState != -1 )
			{
				ChangeSubState( nextSubState );
			}
		}
		private int GetNextSubState()
		{
			if( m_CurrentState == null )
			{
				return -1;
			}

			// メインステートで使用出来る候補
			int totalSelectRatio = 0;
			// Maps each sub-state index to the running weight total. For enabled weights 30, 0 and
			// 70 at indices 0, 1 and 2, the map is {0:30, 1:30, 2:100}; a roll of 1..30 picks
			// index 0 and 31..100 picks index 2, so the zero-weight index 1 can never be picked.
			Dictionary<int,int> data = new Dictionary<int, int>();
			for( int i=0;i< m_CurrentState.m_AIPattenData.Count;i++ )
			{
				AIPatternData pattern = m_CurrentState.m_AIPattenData[i];
				
				if( !pattern.m_IsEnable )
				{
					continue;
				}
				
				// ステート切り替えは無視
				if( pattern.m_SubStateType.m_AISubStateType == (int)AISubStateType.Type.Transit )
				{
					continue;
				}
				
				AIAction.Type action = pattern.m_Data.GetAction();
				if( action == AIAction.Type.Skill )
				{
					// スキル使用の場合。使用できないかチェック
					if( !CheckUseSkill( m_CurrentState, pattern ) )
					{
						// 使用できないので対象外
						continue;
					}
				}
				
				// Disabled entries, Transit entries and unusable skill entries add no weight and
				// are absent from the map, so they cannot be chosen.
				totalSelectRatio += pattern.m_SelectType.m_Select;
				data.Add( i, totalSelectRatio );
			}
			
			// With nothing selectable, the first occurrence starts an AI skip and jumps to the
			// next state, and repeated occurrences keep jumping until the skip stops. -1 is
			// returned either way, although AISkip may already have set a new state and sub-state.
			if( totalSelectRatio == 0 ) {
				if( UpdateAISkip() ) {
					AISkip();
				}
				return -1;
			}
			
			int rnd;
			// Uses the game's random source when a GameManager exists and Unity's otherwise;
			// UnityEngine.Random.Range excludes its upper bound, so the roll covers 1..total
			// inclusive.
			if( GameManager.instance == null ) rnd = UnityEngine.Random.Range( 1, totalSelectRatio +1 );
			else rnd = GameManager.instance.RandomRange(1,totalSelectRatio+1 );

			foreach( KeyValuePair<int,int> kvp in data ) {
				if( rnd <= kvp.Value ) {
					return kvp.Key;
				}
			}

			return -1;
		}

		private static List<KeyValuePair<int,AIPatternData>> sortByValue(Dictionary<int,AIPatternData> dict){
			List<KeyValuePair<int,AIPatternData>> list =
				new List<KeyValuePair<int,AIPatternData>>(dict);
			list.Sort(
				(kvp1, kvp2) => kvp1.Value.m_SubStateType.m_Priority - kvp2.Value.m_SubStateType.m_Priority
			);
			return list;
		}
		/** サブステートの状態を取得 */
		private bool NextStateInSubState() {

			int nextState = GetNextStateInSubState( m_CurrentState );
			if( nextState == -1 ) {
				return false;
			}else {
				// ChangeState(int) is ignored if another change is already pending; the
				// parameterless ChangeState then applies whichever request is pending.
				ChangeState(nextState);
			}

			ChangeState();

			return true;
		}
		/** 次のステートを取得する */ 
		private int GetNextStateInSubState( AIPatternDataList state ) {
			if( state == null ) return -1;

			Dictionary<int,AIPatternData> dict = new Dictionary<int, AIPatternData>();
			for( int i=0;i< state.m_AIPattenData.Count;i++ )
			{
				AIPatternData pattern = state.m_AIPattenData[i];
				dict.Add( i, pattern );
			}
			// Sub-states are scanned in ascending m_Priority order, so the lowest value is checked
			// first; OrderBy is stable, so equal priorities keep list order.
			var orderd = dict.OrderBy(x => x.Value.m_SubStateType.m_Priority);

			int nextState = -1;
			foreach( KeyValuePair<int,AIPatternData> kvp in orderd ) {
				AIPatternData pattern = kvp.Value;
				
				if( !pattern.m_IsEnable ) {
					continue;
				}
				
				// 中断の時だけ考えるようにする
				if( pattern.m_SubStateType.m_AISubStateType != (int)AISubStateType.Type.Transit ) {
					continue;
				}
				
				AIPatternTransit transit = pattern.m_Transit;
				List<AIPatternTransit.Transit> transitList = transit.GetList();
				// isMain is false, so a Percent interrupt fires when a 1..100 roll is at or below
				// the entry's value.
				nextState = GetNextStateId( false, transit.GetTransitType(), transitList );
				// The first Transit sub-state that yields a destination ends the search. A Switch
				// destination is resolved through its own state transitions, and the search still
				// stops if that resolution gives -1.
				if( nextState != -1 ) {
					AIPatternDataList stateData = GetState(nextState);
					// 行き先が Switch 以外ならポーズ
					if( stateData.GetStateType() == StateType.Type.Switch ) {
						nextState = GetNextState(stateData);
					}
					break;
				}
			}
			
			return nextState;
		}

		/// <summary>
		/// AIスキップ中かを調べる
		/// </summary>
		private bool IsAISkip()
		{
			return (m_AISkip != -1);
		}
		/// <summary>
		/// AIスキップを更新する
		/// AIスキップ中なら、スキップを開始したステートに戻るまでスキップを継続する
		/// AIスキップ中でないなら、スキップを開始する
		/// </summary>
		/// <returns><c>true</c>, スキップする場合, それ以外は<c>false</c>.</returns>
		private bool UpdateAISkip()
		{
			// m_AISkip holds the seq id where skipping began, and m_AISkipVisited holds every
			// state passed since then. InitSubState resets m_AISkip to -1 once a sub-state is
			// chosen, which ends the skip.
			if (m_AISkip == -1)
			{
				//AIスキップを開始する
				m_AISkip = this.m_CurrentState.GetSeqId();
				m_AISkipVisited.Clear();
				m_AISkipVisited.Add(m_AISkip);
				return true;
			}

			//AIスキップを開始したSEQIDか、通過済みのSEQIDに戻った場合は、スキップを継続しない。
			return (m_AISkip != this.m_CurrentState.GetSeqId()) && m_AISkipVisited.Add(this.m_CurrentState.GetSeqId());
		}

		/** 次ステートへの変更チェック */
		private int OnChangeNextStateRatio(IList<AIPatternTransit.Transit> transitList)
		{
			// Builds running totals keyed by destination id. Weights A:1 and B:3 give {A:1, B:4};
			// a roll of 1 picks A, and 2..4 picks B.
			int totalSelectRatio = 0;
			Dictionary<int,int> indexer = new Dictionary<int, int>();
			
			foreach( AIPatternTransit.Transit data in transitList )
			{
				totalSelectRatio += data.m_Num;
				// Destination ids must be distinct, because Dictionary.Add throws on a repeated
				// id.
				indexer.Add( data.m_Id, totalSelectRatio );
			}
			
			int rnd;
			if( GameManager.instance == null ) rnd = UnityEngine.Random.Range( 1, totalSelectRatio +1 );
			else rnd = GameManager.instance.RandomRange(1,totalSelectRatio+1 );
			
			foreach( KeyValuePair<int,int> kvp in indexer ) {
				if( rnd <= kvp.Value ) {
					return kvp.Key;
				}
			}
			
			// An empty list has no entry to match, so it yields -1.
			return -1;
		}
		/// <summary>
		/// 次ステートへの変更チェック(パーセンテージ指向)
		/// </summary>
		private int OnChangeNextStatePercent(IList<AIPatternTransit.Transit> transitList)
		{
			int rnd;
			// A single 1..100 roll is compared with each entry's own value in list order, not with
			// a running total. For entries 30 then 50, a roll of 20 picks the first, 40 picks the
			// second, and 60 picks neither and yields -1.
			if( GameManager.instance == null ) rnd = UnityEngine.Random.Range( 1, 100 + 1 );
			else rnd = GameManager.instance.RandomRange( 1, 100 + 1 );
			foreach( AIPatternTransit.Transit data in transitList ) {
				if( rnd <= data.m_Num ) {
					return data.m_Id;
				}
			}
			return -1;
		}
		/** 次ステートへの変更チェック */
		private int OnChangeNextStateHP(IList<AIPatternTransit.Transit> transitList)
		{
			// Sorting a copy leaves the configured list order untouched; the other conditions
			// below do the same.
			List<AIPatternTransit.Transit> sortList = new List<AIPatternTransit.Transit>(transitList);
			sortList.Sort(delegate (AIPatternTransit.Transit a,AIPatternTransit.Transit b){
				return a.m_Num - b.m_Num;
			});

			// HP is rounded up to a percentage, and the first ascending threshold at or above it
			// wins. A ratio of 0.421 becomes 43; with thresholds 50 and 80, 43 picks 50, 65 picks
			// 80, and 90 matches nothing.
			int hp = UnityEngine.Mathf.CeilToInt( m_Chara._HpRatio * 100f );
			foreach( AIPatternTransit.Transit data in sortList ) {
				if( hp <= data.m_Num ) {
					return data.m_Id;
				}
			}
			
			return -1;
		}
		/** 次ステートへの変更チェック */
		private int OnChangeNextStateTurn(IList<AIPatternTransit.Transit> transitList)
		{
			List<AIPatternTransit.Transit> sortList = new List<AIPatternTransit.Transit>(transitList);
			sortList.Sort(delegate (AIPatternTransit.Transit a,AIPatternTransit.Transit b){
				return b.m_Num - a.m_Num;
			});

			// Thresholds are sorted descending, so the largest one not above the current turn
			// wins. With thresholds 3 and 5, turn 4 picks 3, turn 6 picks 5, and turn 2 yields -1.
			int turn = m_Chara._Turn;
			foreach( AIPatternTransit.Transit data in sortList ) {
				if (data.m_Num <= turn) {
					return data.m_Id;
				}
			}
			
			return -1;
		}
		/** 次ステートへの変更チェック */
		private int OnChangeNextStateAlive(IList<AIPatternTransit.Transit> transitList)
		{
			// m_Num holds a character id, and entries are tried from the highest id down. The
			// first entry whose character is both present and alive in _AllCurrentDeck wins, and a
			// null deck matches nothing.
			List<AIPatternTransit.Transit> sortList = new List<AIPatternTransit.Transit>(transitList);
			sortList.Sort(delegate (AIPatternTransit.Transit a,AIPatternTransit.Transit b){
				return b.m_Num - a.m_Num;
			});

			foreach( AIPatternTransit.Transit data in sortList ) {
				bool isAlive = false;
				IEnumerable<CharacterUnit> decks = m_Chara._AllCurrentDeck;
				if( decks!=null ) {
					foreach( CharacterUnit character in decks ) {
						if( character.unitData.chara_id == data.m_Num && character.isAlive ) {
							isAlive = true;
							break;
						}
					}
				}
				if( isAlive ) {
					return data.m_Id;
				}
			}
			return -1;
		}
		/** 次ステートへの変更チェック */
		private int OnChangeNextStateDead(IList<AIPatternTransit.Transit> transitList)
		{
			// Only a unit present in the deck with isAlive false counts as dead; a character id
			// absent from the deck never matches.
			List<AIPatternTransit.Transit> sortList = new List<AIPatternTransit.Transit>(transitList);
			sortList.Sort(delegate (AIPatternTransit.Transit a,AIPatternTransit.Transit b){
				return b.m_Num - a.m_Num;
			});

			foreach( AIPatternTransit.Transit data in sortList ) {
				bool isDead = false;
				IEnumerable<CharacterUnit> decks = m_Chara._AllCurrentDeck;
				if( decks!=null ) {
					foreach( CharacterUnit character in decks ) {
						if( character.unitData.chara_id == data.m_Num && character.isAlive == false ) {
							isDead = true;
							break;
						}
					}
				}
				if( isDead ) {
					return data.m_Id;
				}
			}
			
			return -1;
		}
		/** 次ステートへの変更チェック */
		private int OnChangeNextStateReactive(IList<AIPatternTransit.Transit> transitList)
		{
			List<AIPatternTransit.Transit> sortList = new List<AIPatternTransit.Transit>(transitList);
			sortList.Sort(delegate (AIPatternTransit.Transit a,AIPatternTransit.Transit b){
				return b.m_Num - a.m_Num;
			});

			foreach( AIPatternTransit.Transit data in sortList ) {
				// m_Num is a bit mask tested against the character's reactive flags, with larger
				// masks tried first. With flags 6 and entries 4 and 2, both match and 4 is chosen.
				if( (m_Chara._ReactiveType & data.m_Num) != 0 ) {
					return data.m_Id;
				}
			}

			return -1;
		}
		
		/** ステートをリストに格納 */
		private void CreateStateList()
		{
			// The map is rebuilt from scratch on each Initialize; seq ids must be unique because
			// Dictionary.Add throws on a duplicate.
			m_AIStateList.Clear();
			foreach( AIPatternDataList data in m_AIPattern.m_AIPatternList )
			{
				m_AIStateList.Add( data.GetSeqId(), data );
			}
		}
		/** ステートの変更 */ 
		private void ChangeState(int stateId)
		{
			// The first request wins: while a change is pending, later state requests are dropped
			// until UpdateState applies the pending one.
			if( IsChangeState ) {
				return;
			}
			m_ChangeState = stateId;
			IsChangeState = true;
		}
		
		/** ステートを予約する */
		private void ReserveState(int stateId)
		{
			// IsReserve is true only while nothing is reserved, so an existing reservation is
			// never replaced until SetState clears it. Unlike ChangeState, this does not check
			// IsChangeState.
			if (!IsReserve()) {
				return;
			}
			m_ReserveState = stateId;
			IsChangeState = true;
		}
		/** seqId で予約が行われているかどうか調べる */
		private bool IsReserve()
		{
			return (m_ReserveState == -1);
		}
		
		/** サブステートの変更 */
		private void ChangeSubState(int subStateId) 
		{
			// Like a state request, this is dropped while any change is pending.
			if( IsChangeState )
			{
				return;
			}
			m_ChangeSubState = subStateId;
			IsChangeState = true;
		}
		
		/** 指定したステートに変更されているかどうか */
		private bool IsState( int stateId )
		{
			if( !m_AIStateList.ContainsKey(stateId) ) {
				return false;
			}
			// Compares by reference with the current state; an unknown id gives false.
			return (m_AIStateList[stateId] == m_CurrentState);
		}
		
		/** ステートデータリセット */
		private void ResetStateData()
		{
			// Only the repeat counter is reset; skill-use counts persist across states.
			m_CurrentRepeatCount = 0;
		}
		/** ステートかサブステートに変更する */ 
		private void SetState( StateType.Type stateType )
		{
			SetState( GetState( stateType ) );
		}
		private void SetState(int stateId)
		{
			SetState( GetState(stateId) );
		}
		/** ステートを変更する */ 
		private void SetState( AIPatternDataList state )
		{
			// The current state is replaced even with null, and a null state leaves the sub-state,
			// pending ids and counters untouched.
			m_CurrentState = state;
			
			if( m_CurrentState == null )
			{
				return;
			}
			
			// Entering a state clears pending state requests, restarts the repeat count at 0 and
			// loads the new state's repeat limit before the first sub-state is selected.
			m_ChangeState = -1;
			m_ReserveState = -1;
			ResetStateData();
			m_RepeatCount = m_CurrentState.GetRepeatCount();
			
			// If no sub-state is selectable, the previous sub-state stays current, and
			// GetNextSubState may trigger an AI skip into another state from here.
			int nextSubState = GetNextSubState();
			if( nextSubState != -1 )
			{
				SetSubState( nextSubState );
			}
		}
		/** サブステートを変更 */
		private void SetSubState( int subStateId )
		{
			// subStateId is an index into the current state's m_AIPattenData, as produced by
			// GetNextSubState.
			SetSubState( m_CurrentState.m_AIPattenData[subStateId] );
		}
		/** サブステートを設定 */
		private void SetSubState( AIPatternData subState )
		{
			m_CurrentSubState = subState;
			// Each new sub-state recomputes the AI type, clears a pending sub-state request and
			// ends any AI skip.
			InitSubState();
		}
		/** サブステート初期化 */
		private void InitSubState() 
		{
			UpdateAIType();
			m_ChangeSubState = -1;
			m_AISkip = -1;
		}
		
		/** ステートを取得 */
		public AIPatternDataList GetState( StateType.Type type)
		{
			// Searches list order rather than the dictionary, so the first state of that type
			// wins; the result is null when there is none.
			return m_AIPattern.m_AIPatternList.Find(delegate (AIPatternDataList data) {
				return data.IsStateType(type);
			});
		}
		public AIPatternDataList GetState(int seqId)
		{
			// The check is needed because the indexer throws KeyNotFoundException for an unknown
			// seq id.
			if( m_AIStateList.ContainsKey(seqId) ) {
				return this[seqId];
			}
			return null;
		}
		/** アクション番号を取得 */
		public AIAction.Type GetAction()
		{
			if( m_CurrentSubState == null )
			{
				// With no sub-state the action defaults to Attack.
				return AIAction.Type.Attack;
			}
			
			return m_CurrentSubState.m_Data.GetAction();
		}
		/** アクションがスキル使用のときのスキルID */
		public uint GetActionSkillId()
		{
			if( GetAction() != AIAction.Type.Skill )
			{
				return 0;
			}
			// Reached only for a Skill action, which implies a current sub-state because the
			// fallback without one is Attack.
			return m_CurrentSubState.GetData().GetComParam().GetSkillId();
		}
		/// <summary>
		/// 使用するAIタイプを設定する
		/// </summary>
		private void SetAIType(AIType.Type ai)
		{
			m_CurrentAIType = ai;
			// For Floor, the attack point is copied from the sub-state's map coordinates and
			// truncated to int; without a sub-state the previous point is kept.
			if( ai == AIType.Type.Floor ) {
				if( m_CurrentSubState != null ) {
					m_CurrentAttackPoint.x = (int)m_CurrentSubState.m_Type.m_mapX;
					m_CurrentAttackPoint.y = (int)m_CurrentSubState.m_Type.m_mapY;
				}
			}
		}

		/** 使用するAIタイプ.AIType.Type で返る */
		public AIType.Type GetAIType()
		{
			return m_CurrentAIType;
		}
		/** 指定したAITypeはFloorの場合の攻撃位置 */
		public IVector2 GetAttackPoint()
		{
			return m_CurrentAttackPoint;
		}
		/** AIType更新 */
		private void UpdateAIType()
		{
			// The raw AI type value is reinterpreted as AIEnum so that Default and Keep can be
			// detected; with no sub-state, the character's default type is used. Keep leaves both
			// the AI type and the attack point unchanged.
			AIEnum.Type aitype = (AIEnum.Type)( m_CurrentSubState != null ? ((AIType.Type)m_CurrentSubState.m_Type.m_AIType) : GetDefaultAIType() );
			if( aitype == AIEnum.Type.Default ) {
				SetAIType( GetDefaultAIType() );
			}else if( aitype == AIEnum.Type.Keep ) {
				// 前回のAIタイプを継続する
			}else {
				SetAIType(( AIType.Type )aitype);
			}
		}
		/** デフォルトデータを見てターンを決める */
		private AIType.Type GetDefaultAIType()
		{
			return m_Chara._DefaultAI;	
		}
		/** AITurnTypeの取得 */
		public AITurnType.Type GetAITurnType()
		{
			// Requires a current sub-state, because this getter has no null fallback.
			return (AITurnType.Type)m_CurrentSubState.m_TurnType.m_AITurnType;
		}
		/** ターンを取得する */ 
		public int GetTurn()
		{
			if(GetAction() == AIAction.Type.Stop )
			{
				// A Stop action reports 99 turns.
				return 99;
			}
			// Turn values below zero are clamped to 0, and 1 is returned without a sub-state.
			return m_CurrentSubState == null ? 1 : Mathf.Max( 0, (int)m_CurrentSubState.GetData().m_Turn );
		}
		/** 最初のターンを取得 */
		public int GetFirstTurn()
		{
			// Same as GetTurn without the Stop case.
			return (m_CurrentSubState == null ? 1 : Mathf.Max( 0,( int )m_CurrentSubState.GetData().m_Turn ));
		}
		/** スキルを使用できるか */
		private bool CheckUseSkill( AIPatternDataList main, AIPatternData sub )
		{
			// Sealed skills make every Skill sub-state unselectable.
			if( m_Chara._IsSkillSeal )
			{
				return false;
			}
			
			int maxUse = sub.GetData().GetComParam().GetMaxUse();
			// 0 以下なら最大数無制限
			if( maxUse <= 0 )
			{
				return true;
			}
			
			// Counts are kept per state and sub-state index, not per skill id, so the same skill
			// in two sub-states has separate limits.
			int use = GetUseSkillCount(main,sub);
			if( use >= maxUse )
			{
				return false;
			}
			
			return true;
		}
		/** スキル使用回数を加算 */
		public void IncrementSkillCount() {
			// Needs a current state and sub-state, and counts the use against that pair.
			IncrementSkillCount( m_CurrentState, m_CurrentSubState );
		}
		private void IncrementSkillCount( AIPatternDataList main, AIPatternData sub ) {
			int key = CreateUseSkillKey(main, sub);
			if( !m_UseSkillList.ContainsKey(key) ) {
				m_UseSkillList.Add( key, 0 );
			}
			// Counts saturate at 255.
			m_UseSkillList[key] = Mathf.Min(255,m_UseSkillList[key] + 1);
		}
		/** スキル使用回数を取得 */
		private int GetUseSkillCount(AIPatternDataList main, AIPatternData sub)
		{
			int key = CreateUseSkillKey(main, sub);
			// A lookup also inserts a 0 entry, so skills that were checked but never used appear
			// in m_UseSkillList and in MileStone snapshots.
			if( !m_UseSkillList.ContainsKey(key) ) {
				m_UseSkillList.Add( key, 0 );
			}
			return m_UseSkillList[key];
		}
		/** 使用回数リストで使用するキー情報を作成 */
		private int CreateUseSkillKey( AIPatternDataList main, AIPatternData sub ) {
			// Packs the seq id above the low 16 bits and the sub-state index into them: seq id 3
			// with index 2 gives 3 << 16 | 2 = 196610. A sub-state absent from the list gives key
			// 0.
			int sub_index = main.m_AIPattenData.IndexOf( sub );
			if (sub_index < 0) {
				return 0;
			}
			return main.GetSeqId() << 16 | sub_index;
		}
		
		/** キャラクターIDを取得(上限3くらいを想定しています) */
		public uint GetCharacterId0()
		{
			// Character id getters return 0 without a sub-state, and FindCharacterIds treats 0 as
			// an empty slot.
			if( m_CurrentSubState == null )
			{
				return 0;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetCharacterId0();
		}
		public uint GetCharacterId1()
		{
			if( m_CurrentSubState == null )
			{
				return 0;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetCharacterId1();
		}
		public uint GetCharacterId2()
		{
			if( m_CurrentSubState == null )
			{
				return 0;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetCharacterId2();
		}
		
		/** レベル取得(キャラers中の実装で必ず正当性を担保するようにして下さい) */
		public uint GetLevel0()
		{
			// Level getters fall back to 1 without a sub-state.
			if( m_CurrentSubState == null )
			{
				return 1;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetLevel0();
		}
		public uint GetLevel1()
		{
			if( m_CurrentSubState == null )
			{
				return 1;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetLevel1();
		}
		public uint GetLevel2()
		{
			if( m_CurrentSubState == null )
			{
				return 1;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetLevel2();
		}
		
		/** 配置限界値を取得 */
		public uint GetMax0()
		{
			// Placement limit getters also fall back to 1.
			if( m_CurrentSubState == null )
			{
				return 1;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetMax0();
		}
		public uint GetMax1()
		{
			if( m_CurrentSubState == null )
			{
				return 1;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetMax1();
		}
		public uint GetMax2()
		{
			if( m_CurrentSubState == null )
			{
				return 1;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetMax2();
		}
		
		/** 攻撃補正値の取得 */
		public int GetBuffAtkUpValue()
		{
			// Buff amount getters fall back to 0, while the buff turn getters below fall back to
			// 1.
			if( m_CurrentSubState == null )
			{
				return 0;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetBuffAtkUpValue();
		}
		/** 防御補正値の取得 */
		public int GetBuffProtectValue()
		{
			if( m_CurrentSubState == null )
			{
				return 0;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetBuffProtectValue();
		}
		/** 属性防御補正値の取得 */
		public int GetBuffBarrierValue()
		{
			if( m_CurrentSubState == null )
			{
				return 0;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetBuffBarrierValue();
		}
		
		/** 攻撃アップターン数の取得 */
		public int GetBuffAtkUpTurn()
		{
			if( m_CurrentSubState == null )
			{
				return 1;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetBuffAtkUpTurn();
		}
		/** 防御アップターン数の取得 */
		public int GetBuffProtectTurn()
		{
			if( m_CurrentSubState == null )
			{
				return 1;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetBuffProtectTurn();
		}
		/** 属性防御アップターン数の取得 */
		public int GetBuffBarrierTurn()
		{
			if( m_CurrentSubState == null )
			{
				return 1;
			}
			return m_CurrentSubState.m_Data.m_ComParam.GetBuffBarrierTurn();
		}
		
		/** コレクションのように操作したり、プロパティのように取り扱えるように */ 
		private AIPatternDataList this[int indexer]{
			// Throws KeyNotFoundException for an unknown seq id, which is why GetState(int) checks
			// first.
			get{ return m_AIStateList[indexer]; }
		}

	}

}
