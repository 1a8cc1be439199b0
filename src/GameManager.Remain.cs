/*
 * Adds display and comparison helpers to the base-life Remain: it mirrors life and max onto three
 * sprite slots and ranks two sides by life lost.
 */
using UnityEngine;

#region Remain(自軍拠点ライフ_m用)
public partial class GameManager
{
    public partial class Remain
    {
        public void ReflectSprite(UISprite[] lives, UISprite[] blocks)
        {
            // Slot i is shown when i < value − 1, so a life of 3 lights slots 0 and 1.
            int life = this.life.Value - 1;
            int max = this.max.Value - 1;
            for (int i = 0; i < 3; i++)
            {
                lives[i].enabled = i < life;
                blocks[i].enabled = i < max;
            }
        }
        public void SetTotalLife(int total)
        {
            this.total = total;
        }

        public void Reflect(BattleRemain remain)
        {
            remain.RemoveLifeImmediate(life.Value);
        }

        /// <summary>
        /// Positive when a lost less life than b; a = 3/3 and b = 1/3 gives 2 − 0 = 2. Ties fall
        /// back to a.total − b.total.
        /// </summary>
        public static int Result(Remain a, Remain b)
        {
            int bRemain = b.max.Value - b.life.Value;
            int aRemain = a.max.Value - a.life.Value;
            if (bRemain != aRemain)
            {
                return bRemain - aRemain;
            }
            return a.total - b.total;
        }
        /// <summary>
        /// Same lost-life comparison as Result but without the total tie-break, so ties return 0.
        /// </summary>
        public static int CompareRemain(Remain a, Remain b)
        {
            return (b.max.Value - b.life.Value) - (a.max.Value - a.life.Value);
        }
    }
}
#endregion Remain(自軍拠点ライフ_m用)
