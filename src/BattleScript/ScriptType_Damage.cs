/*
 * Sets the defaults for damage-dealing scripts. passiveMask is None, support is false and isChain
 * is true. Every setup, passive and calculation hook, including CalculateChainStatus, does
 * nothing. CalculateInfo returns false here, so a subclass that deals damage overrides it to fill
 * DamageInfo and return true, as Script_Attack does. The remaining identifiers return zero, null
 * or -1.
 */
namespace BattleScript
{
    public abstract class ScriptType_Damage : DetailScript
    {
        //------------------------------------------------------------

        protected ScriptType_Damage( ) { }

        //------------------------------------------------------------

        public override PassiveType passiveMask { get { return PassiveType.None; } }

        public override ComHitType hitType { get { return ComHitType.Damage; } }

        public override bool support { get { return false; } }

        /// <summary>
        /// Damage scripts report true here, while the chain and change bases both report false.
        /// </summary>
        public override bool isChain { get { return true; } }

        public override bool isShare { get { return false; } }

        public override bool isProtectSensor { get { return false; } }

        public override int getExCounter { get { return 0; } }

        public override int getExCounterID { get { return -1; } }

        public override bool isGimmick { get { return false; } }

        public override int gimmickId { get { return -1; } }

        public override Gimmick.Data gimmick { get { return null; } }

        public override int buddyTextIdx { get { return -1; } }

        public override int isTurnIndex { get { return -1; } }
        public override int requiredValueCnt { get { return 0; } }

        public override bool isPvPTimer { get { return false; } }

        //------------------------------------------------------------

        public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
        {
            //何もしない
        }

        public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field)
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
            // A false result means nothing was written to info. Script_Attack overrides this to
            // set dmgRate and return true.
            return false;
        }

        public override void CalculateStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {//何もしない
        }

        /// <summary>
        /// The body is empty, so a damage script contributes nothing to the chain status it is
        /// handed.
        /// </summary>
        public override void CalculateChainStatus(BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status)
        {//何もしない
        }
    }
}
