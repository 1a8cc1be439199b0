/// <summary>
/// ミッションの状態(clear_flag)
/// </summary>
public enum MissionState
{
	NotClear = 0,
	Clear = 1,
}
