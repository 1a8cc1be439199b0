using UnityEngine;
public class BattleResultPageManager : ManagerPageBase {}
