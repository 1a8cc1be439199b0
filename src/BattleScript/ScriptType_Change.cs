/*
 * Sets the defaults for scripts whose hit type is Change. support is true, every other flag and
 * identifier is neutral, and every hook does nothing, including PassiveUpdate and
 * CalculateChainStatus. CalculateInfo returns false. Unlike the chain and damage bases, this class
 * leaves passiveMask alone, and each subclass shown sets it to Ability or Full. Subclasses that
 * edit ability values override AbilitySetup, and those that act on a hit override CalculateInfo.
 */
namespace BattleScript
{
    public abstract class ScriptType_Change : DetailScript
    {
        //------------------------------------------------------------

        protected ScriptType_Change() { }

        //------------------------------------------------------------

        public override ComHitType hitType { get { return ComHitType.Change; } }

        public override bool support { get { return true; } }

        public override bool isChain { get { return false; } }

        public override bool isShare { get { return false; } }

        public override bool isProtectSensor { get { return false; } }

        public override int getExCounter { get { return 0; } }

        public override int getExCounterID { get { return -1; } }

        public override bool isGimmick { get { return false; } }

        public override int gimmickId { get { return -1; } }

        public override Gimmick.Data gimmick { get { return null; } }

        /// <summary>
        /// This is -1, where the chain base returns 0.
        /// </summary>
        public override int buddyTextIdx { get { return -1; } }

        /// <summary>
        /// A value of -1 means there is no turn argument. ForcedChangeBuddy overrides this with 0.
        /// </summary>
        public override int isTurnIndex { get { return -1; } }
        public override int requiredValueCnt { get { return 0; } }

        public override bool isPvPTimer { get { return false; } }

        //------------------------------------------------------------

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
        {
            //何もしない
        }

        public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field)
        {
            //何もしない
        }

        public override void BuddySetup(BuddyBuff.Info buddy)
        {//何もしない
        }

        public override void AbilitySetup(AbilityBuff.Info ability)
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
            // ForcedChangeBuddy overrides this to write into the target's compute result and
            // return true.
            return false;
        }

        public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {//何もしない
        }

        /// <summary>
        /// The body is empty, so a change script adds nothing when chain status is computed.
        /// </summary>
        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {//何もしない
        }
    }
}
