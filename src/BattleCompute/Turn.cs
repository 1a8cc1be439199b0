/*
 * Holds the turn-limited status entries that BuffStatus reads through the MileStoneAccessor
 * overrides. Turn tracks only a remaining turn count. TurnValue also tracks a value. Each has an
 * optional instant component that keeps it active at zero turns. RankRate turns a TurnValue's rank
 * into a multiplier from a table. _Add sets the update flag whenever it changes something,
 * TurnDecrement skips while that flag is set, and CleanUp clears it.
 */
using System;
using UnityEngine;

namespace BattleCompute
{
    class RankRate
    {
        float @default;
        float[] buffer;
        int length;

        public RankRate(float @default)
        {
            this.@default = @default;
        }

        public int size { get { return length; } }

        /// <summary>
        /// The array is kept by reference, so later writes to it change the rates returned.
        /// </summary>
        public void Setup(float[] buffer)
        {
            this.buffer = buffer;
            this.length = buffer.Length;
        }

        public void Release()
        {
            this.buffer = null;
            this.length = 0;
        }

        public float GetInc(TurnValue value)
        {
            // Each instant point adds 0.01 to the rate. Example: rate 1.2 and instant 10 give 1.3
            // here, 1.1 from GetDec and 1.2 × 1.1 = 1.32 from GetMul. An inactive entry gets the
            // default.
            return value.isActive ? GetRate(value.val) + value.getInstant * 0.01f : @default;
        }

        public float GetDec(TurnValue value)
        {
            return value.isActive ? GetRate(value.val) - value.getInstant * 0.01f : @default;
        }

        public float GetMul(TurnValue value)
        {
            return value.isActive ? GetRate(value.val) * (1 + value.getInstant * 0.01f) : @default;
        }

        public float GetRate(int index)
        {
            // Ranks start at 1. Rank 0 or below, or an empty table, gives the default. Ranks past
            // the end use the last entry: with 3 rates, rank 2 reads buffer[1] and rank 5 reads
            // buffer[2].
            return 0 < index && length != 0 ? buffer[Mathf.Min(index, length) - 1] : @default;
        }
    }

    [Serializable]
    public class Turn : BuffStatus.MileStoneAccessor
    {
        bool instantTurn;
        float timer;


        public int turn;

        public bool update;

        /// <summary>
        /// Turn carries no value, so recordValue always reads 0 and ignores writes.
        /// </summary>
        protected override int  recordValue { get { return 0; } set {} }
        protected override int  recordTurn { get { return turn; } set { turn = value; } }
        protected override bool recordUpdate { get { return update; } set { update = value; } }


        public bool isTurnOnly { get { return true; } }

        public int getTurn { get { return turn; } }
        public float getFloat { get { return 0; } }
        public int getInt { get { return 0; } }

        /// <summary>
        /// The instant flag keeps the entry active even after turns reach 0.
        /// </summary>
        public bool isActive { get { return turn != 0 || isInstant; } }
        public bool isInstant { get { return instantTurn; } }
        public int getInstant { get { return instantTurn ? 1 : 0; } }

        public virtual bool expand { get { return false; } set {} }

        /// <summary>
        /// The timer rounds up to whole turns: 1.2 gives 2 turns and 0.01 gives 1. Zero or a
        /// negative value gives 0 turns.
        /// </summary>
        public float Timer { get{ return timer; } set
        {
            timer = value;

            if(timer <= 0) turn = 0;
            else turn = Mathf.CeilToInt(value);
        }}

        public void SetInstant(int value) { instantTurn = 0 != value;}

        public void TurnDecrement()
        {
            // An entry changed since the last CleanUp keeps its turns this time.
            if(update) return;
            turn = Mathf.Max(0, turn - 1);
        }

        /// <summary>
        /// Turn has no value to reduce, so this does nothing.
        /// </summary>
        public void SubValue(int v){}


        public bool Reset()
        {
            // Returns true only if turns were nonzero before the reset.
            bool b = turn != (turn = 0);
            timer = 0;
            return b;
        }

        public void CleanUp()
        {
            update = false;
        }

        protected bool _Add
            ( int addTurn, int limitTurn)
        {
            if(0 < addTurn){
                int oldTurn = turn;
                // The new count is clamped to 0 to limitTurn, and the timer moves by the real
                // change. Example: turn 2, add 3, limit 4 gives turn 4 and timer +2. A positive
                // add into a full count changes nothing. The return value also reflects changes
                // made earlier, before CleanUp.
                update |= ( turn != (turn = Mathf.Clamp( turn + addTurn, 0, limitTurn)));
                timer += turn - oldTurn;
            }

            return update;
        }
    }

    [Serializable]
    public class TurnValue : BuffStatus.MileStoneAccessor
    {
        int instantValue;
        float timer;

        public int val;
        public int turn;

        public bool update;

        public TurnValue(){}

        public TurnValue( int val, int turn)
        {
            this.val = val;
            this.turn = turn;
        }

        public virtual int getInt { get{ return getValue; } }
        protected override int recordValue { get { return val; } set { val = value; } }
        protected override int recordTurn { get { return turn; } set { turn = value; } }
        protected override bool recordUpdate { get { return update; } set { update = value; } }

        public bool isTurnOnly { get { return false; } }


        protected int getValue { get { return val + instantValue; } }
        public int getTurn { get { return turn; } }

        public bool isActive { get { return turn != 0 || isInstant; } }
        public bool isInstant { get { return 0 != instantValue;} }
        public int getInstant { get { return instantValue; } }

        public virtual bool expand { get { return false; } set {} }

        public float Timer { get { return timer; } set
        {
            timer = value;
            
            // In TurnValue, a timer of zero or less calls Reset, which also zeroes val and sets
            // timer to 0 rather than the negative value.
            if(timer <= 0) Reset();
            else turn = Mathf.CeilToInt(value);
        }}

        public void SetInstant(int value)
        {
            instantValue = value;
        }

        public void TurnDecrement()
        {
            if(!update)
                turn = Mathf.Max(0, turn - 1);
            // The value is cleared whenever turns are 0, even when update blocked the decrement.
            if(turn == 0)
                val = 0;
        }

        public void SubValue(int v)
        {
            // Instant points absorb the reduction first. Example: instant 3, val 5, v 4 leaves
            // instant 0 and val 4. Reaching val 0 also ends the turns.
            if(0 < instantValue)
            {
                var d = Mathf.Max(0, v - instantValue);
                instantValue = Mathf.Max(0, instantValue - v);
                v = d;
            }
                
            val = Mathf.Max(0, val - v);
            if(val == 0)
                turn = 0;
        }



        public bool Reset()
        {
            val = 0;
            bool b = turn != (turn = 0);
            timer = 0;
            return b;
        }

        public void CleanUp()
        {
            update = false;
        }

        protected static int PerToInt(float v)
        {
            // Converts a fraction to a percent, so 0.25 becomes 25. Negative input gives 0.
            return Mathf.RoundToInt(Mathf.Max(0, v * 100));
        }

        protected bool _Add
            ( int addValue, int addTurn, int limitValue, int limitTurn)
        {
            if(0 < addValue){
                // val is clamped the same way as turns, to 0 to limitValue. A non-positive
                // addValue is ignored.
                update |= ( val != (val = Mathf.Clamp( val + addValue, 0, limitValue)));
            }

            if(0 < addTurn){
                int oldTurn = turn;
                update |= ( turn != (turn = Mathf.Clamp( turn + addTurn, 0, limitTurn)));
                timer += turn - oldTurn;
            }

            return update;
        }
    }
}
