using UnityEngine;
public class ArenaPageManager : ManagerPageBase {}
