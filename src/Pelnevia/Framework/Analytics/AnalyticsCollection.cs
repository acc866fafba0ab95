namespace Pelnevia.Framework.Analytics
{
	/// <summary>
	/// The names of the tracked events and their parameters, each of the form "Category_Key".
	/// </summary>
	public static class AnalyticsCollection
	{
		public enum EventNames
		{
			UI_View,
			UserFlow_ScreenVisit,
			UserFlow_EnterGameplay,
			UserFlow_ExitGameplay,
			Gameplay_RebootGame,
			Gameplay_Crash,
			Gameplay_FinishSection,
			Gameplay_FinishRoute,
			Social_CreateNewUser,
			Social_RecreateUser,
			Social_LoginFail,
			Social_LoginSuccess
		}

		public enum ParameterNames
		{
			None,
			UI_ScreenName,
			Gameplay_Route,
			Gameplay_Section,
			Gameplay_Controls,
			Gameplay_CrashReason,
			Gameplay_TotalCrashCnt,
			Gameplay_TotalResetCnt,
			Gameplay_BoostActive,
			Gameplay_BoostRatio,
			Gameplay_Dist,
			Gameplay_Velocity,
			Gameplay_Time,
			Gameplay_TimeTotal,
			Gameplay_FPS
		}
	}
}
