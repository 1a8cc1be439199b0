/// <summary>
/// Numeric result codes where OK, BadRequest, Forbidden, Conflict and InternalServerError keep
/// their usual HTTP numbers, and the rest are game-specific values in runs that count up from one
/// explicit start.
/// </summary>
public enum StatusCode
{
	OK = 200,
	BadRequest = 400,
	Forbidden = 403,
	Conflict = 409,
	/// <summary>
	/// The implicit values run from 430 to 443, so Unauthorized is 435, not 401.
	/// </summary>
	ChangeAppleJudgeEnv = 430,
	SuspendedAccount,
	RequiredNewestVersion,
	RequiredPlayerInfo,
	ContainedNgwordPlayerName,
	Unauthorized,
	NoDataTransferCode,
	DeniedSelfTransferCode,
	InvalidReceipt,
	InvalidSignature,
	TransferLimited,
	TransferDenyInTutorial,
	ContainedNgword,
	DeniedAccountTransferCode,
	FullStamina = 450,
	FullPvpEnergy,
	/// <summary>
	/// The implicit values run from 460 to 466, and NotOpenCampaign is pinned at 469, which leaves
	/// 467 and 468 unused.
	/// </summary>
	NotOpenMission = 460,
	NotOpenGasha,
	NotOpenJewelShopItem,
	NotOpenPvp,
	NotOpenRtpvp,
	NotOpenRtpvp2Cycle,
	NotOpenRtpvp2Season,
	NotOpenCampaign = 469,
	/// <summary>
	/// This block repeats the NotOpen pattern ten higher, at 470 to 476 and 479.
	/// </summary>
	ClosedMission = 470,
	ClosedGasha,
	ClosedJewelShopItem,
	ClosedPvp,
	ClosedRtpvp,
	ClosedRtpvp2Cycle,
	ClosedRtpvp2Season,
	ClosedCampaign = 479,
	/// <summary>
	/// The implicit values run from 480 to 492, which makes ConflictGuest 492.
	/// </summary>
	NoDataPlayerId = 480,
	AlreadyFriendRequest,
	FullMyFriendList,
	FullMyFriendRequestList,
	FullPartnerFriendAcceptList,
	FullPartnerFriendList,
	AlreadyFriend,
	ContainedNgwordMail,
	ExceedPurchaseLimit,
	ExceedStoneLimit,
	ExceedCharaTeamMissionCostLimit,
	ExceedLimitedTimesMission,
	ConflictGuest,
	InternalServerError = 500,
	AppleServerError = 511,
	ServiceUnavailable = 530,
	/// <summary>
	/// The implicit values run from 540 to 555, which makes ServiceUnavailableGashaFree 555.
	/// </summary>
	ServiceUnavailablePlayerRegist = 540,
	ServiceUnavailableTransfer,
	ServiceUnavailableGashaRare,
	ServiceUnavailableGashaEvent,
	ServiceUnavailableGashaFriend,
	ServiceUnavailableMissionMulti,
	ServiceUnavailablePvp,
	ServiceUnavailableShopPurchase,
	ServiceUnavailableShopJewel,
	ServiceUnavailableGashaTutorial,
	ServiceUnavailableGashaTicket,
	ServiceUnavailableGashaStepup,
	ServiceUnavailableRtpvp,
	ServiceUnavailableRtpvp2,
	ServiceUnavailableRtpvp2Portion,
	ServiceUnavailableGashaFree,
	MasterSettingIsNotEnough = 570,
	UnexpectedError = 999
}
