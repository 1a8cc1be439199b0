using UnityEngine;
public class BattlePageManager : ManagerPageBase {}
