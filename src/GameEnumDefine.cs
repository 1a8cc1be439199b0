/// <summary>
/// Holds four separate enums: scene identifiers, help list kinds, loading help phases and stage
/// kinds.
/// </summary>
public enum SceneList
{
	SceneEvolve,
	SceneNotes,
	SceneFriendMenu,
	SceneFriend,
	SceneGacha,
	SceneGachaResult,
	SceneGashaView,
	SceneHome,
	SceneLobby,
	SceneLocation,
	SceneMission,
	SceneShop,
	SceneUnit,
	SceneUnitDetail,
	SceneUnitMenu,
	SceneBattle,
	SceneBattleLoader,
	SceneBoot,
	SceneConnect,
	SceneDownLoader,
	SceneOnDemand,
	SceneOtherMenu,
	SceneTitle,
	SceneArena,
	SceneMix,
	SceneBattleResult,
	SceneStoryPlayer,
	ScenePresentBox,
	SceneMailBox,
	SceneNekobaa,
	SceneTower,
	SceneAchievements,
	SceneLeague,
	SceneLeagueResult,
	SceneLauncher,
	SceneSkillViewer,
	SceneDebugAPI,
	SceneCommonManager,
	/// <summary>
	/// Back takes 38 and None 39 in sequence with the scenes, so inserting a member earlier shifts
	/// them and every later scene.
	/// </summary>
	Back,
	None,
	SceneConfirmation,
	SceneLegendMix
}

public enum HelpListType
{
	Main,
	Sub
}

public enum LoadingHelpPhase
{
	/// <summary>
	/// Error is set to -1 so that Wait starts at 0, Loading is 1 and Unload is 2.
	/// </summary>
	Error = -1,
	Wait,
	Loading,
	Unload
}

public enum StageType2
{
	Story,
	Event
}
