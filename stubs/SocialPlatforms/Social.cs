// Stand-in for the Unity engine's Social: statics that forward to Social.Active. Until a platform
// is set, Active is a local platform with no service behind it: nothing is signed in, and every
// request reports failure.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// Only localUser and ReportProgress forward here; Unity's Social also has statics such as
	/// ReportScore, LoadAchievements and ShowAchievementsUI.
	/// </summary>
	public static class Social
	{
		static ISocialPlatform active;

		static Social()
		{
			EngineHost.AddResetHook(() => active = null);
		}

		public static ISocialPlatform Active
		{
			get { return active ?? (active = new LocalPlatform()); }
			set { active = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		sealed class LocalUser : ILocalUser
		{
			public string userName { get { return "Local user"; } }
			public string id { get { return "0"; } }
			public bool isFriend { get { return false; } }
			public UserState state { get { return UserState.Offline; } }
			public Texture2D image { get { return null; } }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
			public bool authenticated { get { return false; } }
			public bool underage { get { return false; } }
			/// <summary>
			/// Sign-in always fails here, while Unity's own local fallback platform signs the user
			/// in and reports success.
			/// </summary>
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
			public void Authenticate(Action<bool, string> callback) { callback?.Invoke(false, "No social platform."); }
			public void LoadFriends(Action<bool> callback) { callback?.Invoke(false); }
		}

		sealed class LocalPlatform : ISocialPlatform
		{
			readonly LocalUser user = new LocalUser();

			public ILocalUser localUser { get { return user; } }
			public void Authenticate(ILocalUser u, Action<bool> callback) { u.Authenticate(callback); }
			public void Authenticate(ILocalUser u, Action<bool, string> callback) { u.Authenticate(callback); }
			public IAchievement CreateAchievement() { return null; }
			public ILeaderboard CreateLeaderboard() { return null; }
			public bool GetLoading(ILeaderboard board) { return false; }
			public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback?.Invoke(new IAchievementDescription[0]); }
			public void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
			public void LoadFriends(ILocalUser u, Action<bool> callback) { u.LoadFriends(callback); }
			public void LoadScores(ILeaderboard board, Action<bool> callback) { callback?.Invoke(false); }
			public void LoadScores(string leaderboardID, Action<IScore[]> callback) { callback?.Invoke(new IScore[0]); }
			public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { callback?.Invoke(new IUserProfile[0]); }
			/// <summary>
			/// Always fails, while Unity's local platform records progress once the user is signed
			/// in.
			/// </summary>
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
			public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
			public void ShowAchievementsUI() { }
			public void ShowLeaderboardUI() { }
		}
	}
}
