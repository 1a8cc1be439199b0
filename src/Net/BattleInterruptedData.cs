namespace Net { public class BattleInterruptedData { public class InterruptedBuddy {} } }
