namespace GameBattle { public class SkillInfo : AttackInfo {} public class SecretInfo : AttackInfo {} public class ResultUpdate {} }
