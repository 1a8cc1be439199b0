/*
 * Sets the defaults for scripts that act when their owner joins a chain attack. Every flag and
 * identifier returns a neutral value, and every setup and calculation hook except PassiveUpdate
 * does nothing. CalculateInfo returns false. Each concrete chain script overrides type,
 * RegexFormat and CalculateChainStatus, and adds requiredValueCnt and isTurnIndex when it takes
 * arguments. PassiveUpdate is the only working hook here: it puts the script into the passive
 * status's chainBuffs collection.
 */
namespace BattleScript
{
    public abstract class ScriptType_Chain : DetailScript
    {
        //------------------------------------------------------------

        protected ScriptType_Chain() { }

        //------------------------------------------------------------
        public virtual float chainRate { get { return 1F; } }
        //------------------------------------------------------------

        public override PassiveType passiveMask { get { return PassiveType.Full; } }

        public override ComHitType hitType { get { return ComHitType.Chain; } }

        public override bool support { get { return true; } }

        /// <summary>
        /// isChain is false here, while the damage base returns true.
        /// </summary>
        public override bool isChain { get { return false; } }

        public override bool isShare { get { return false; } }

        public override bool isProtectSensor { get { return false; } }

        public override int getExCounter { get { return 0; } }

        public override int getExCounterID { get { return -1; } }

        public override bool isGimmick { get { return false; } }

        public override int gimmickId { get { return -1; } }

        public override Gimmick.Data gimmick { get { return null; } }

        /// <summary>
        /// This is 0, where the change and damage bases return -1.
        /// </summary>
        public override int buddyTextIdx { get { return 0; } }

        /// <summary>
        /// A value of -1 means there is no turn argument. Subclasses that take a turn count
        /// override this with the index of that argument.
        /// </summary>
        public override int isTurnIndex { get { return -1; } }
        /// <summary>
        /// Subclasses that do not override this, such as ChainNoAttrAttack, declare no arguments.
        /// </summary>
        public override int requiredValueCnt { get { return 0; } }

        public override bool isPvPTimer { get { return false; } }

        //------------------------------------------------------------

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
        {
            // The type argument is ignored, so the script is added the same way for every passive
            // type passed in.
            passive.chainBuffs.Add(this);
        }

        public override void FieldSetup(CharacterUnit owner ,FieldBuff.Info field)
        {//何もしない
        }

        public override void BuddySetup(BuddyBuff.Info buddy)
        {//何もしない
        }

        public override void AbilitySetup( AbilityBuff.Info ability )
        {//何もしない
        }

        public override void ConnectSetup(ConnectBuff.Info connect)
        {//何もしない
        }

        public override void ConnectUpdate(CharacterUnit owner)
        {//何もしない
        }

        //------------------------------------------------------------

        public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
        {
            // Chain scripts fill no DamageInfo. Their effect goes through CalculateChainStatus
            // instead.
            return false;
        }

        public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {//何もしない
        }
    }
}
