// Stand-in for the GOG Galaxy SDK (Galaxy.Api): no server. Initialised by GogGalaxyManager, the
// user is then signed in; achievements set and stored are kept where the host can read them
// (GalaxyInstance.Stats().unlocked and .stored).
using System.Collections.Generic;

namespace Galaxy.Api
{
	public static class GalaxyInstance
	{
		static IUser user;
		static IStats stats;

		static GalaxyInstance()
		{
			UnityEngine.EngineHost.AddResetHook(Shutdown);
		}

		internal static void Init()
		{
			user = new IUser();
			stats = new IStats();
		}

		internal static void Shutdown()
		{
			user = null;
			stats = null;
		}

		// Like the SDK, these may only be called after initialisation.
		public static IUser User()
		{
			if (user == null)
				throw new System.InvalidOperationException("Galaxy is not initialised.");
			return user;
		}

		public static IStats Stats()
		{
			if (stats == null)
				throw new System.InvalidOperationException("Galaxy is not initialised.");
			return stats;
		}
	}

	public class IUser
	{
		public bool SignedIn()
		{
			return true;
		}
	}

	public class IStats
	{
		bool retrieved;
		// Unlocked in this session, and what the last store sent (in unlock order).
		public readonly List<string> unlocked = new List<string>();
		public readonly List<string> stored = new List<string>();

		public void RequestUserStatsAndAchievements()
		{
			retrieved = true;
		}

		public void SetAchievement(string name)
		{
			if (!retrieved)
				throw new System.InvalidOperationException("Galaxy: user stats and achievements were not retrieved.");
			if (!unlocked.Contains(name))
				unlocked.Add(name);
		}

		public void StoreStatsAndAchievements()
		{
			stored.Clear();
			stored.AddRange(unlocked);
		}
	}
}
