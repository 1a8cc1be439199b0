/// <summary>
/// リーグ決勝進出に関するお知らせの種類(DescriptionDisplayData.maxTitle に入る)
/// </summary>
public enum NoticeLeagueFinalStatusType
{
	DecideResult,
	CompleteChallengeFinal,
}
