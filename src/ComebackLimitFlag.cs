/// <summary>
/// Values of a banner's comeback_limit_flag; OFF (0) marks a banner that is not limited to
/// returning players.
/// </summary>
public enum ComebackLimitFlag
{
	OFF
}
