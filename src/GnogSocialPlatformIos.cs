/*
 * Satisfies ISocialPlatform for iOS with members that do no work. Reports, loads, UI calls and
 * Authenticate return without invoking their callbacks. The create methods return null and
 * GetLoading returns false, while localUser and the two-argument Authenticate throw
 * NotImplementedException.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class GnogSocialPlatformIos : ISocialPlatform
{
	public GnogSocialPlatformIos()
	{
	}

	public ILocalUser localUser
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// A caller waiting on callback never hears back, since it is not invoked.
	/// </summary>
	public void Authenticate(ILocalUser user, Action<bool> callback)
	{
	}

	public void Authenticate(ILocalUser user, Action<bool, string> callback)
	{
		throw new NotImplementedException();
	}

	public IAchievement CreateAchievement()
	{
		return null;
	}

	public ILeaderboard CreateLeaderboard()
	{
		return null;
	}

	public bool GetLoading(ILeaderboard board)
	{
		return false;
	}

	public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
	{
	}

	public void LoadAchievements(Action<IAchievement[]> callback)
	{
	}

	public void LoadFriends(ILocalUser user, Action<bool> callback)
	{
	}

	public void LoadScores(ILeaderboard board, Action<bool> callback)
	{
	}

	public void LoadScores(string leaderboardID, Action<IScore[]> callback)
	{
	}

	public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
	{
	}
	
	public void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
	{
	}

	public void ReportScore(long score, string board, System.Action<bool> callback)
	{
	}

	public void ShowAchievementsUI()
	{
	}

	public void ShowLeaderboardUI()
	{
	}

	/// <summary>
	/// Not part of ISocialPlatform; it only writes a log line.
	/// </summary>
	public void DestroyPlatform()
	{
		Debug.Log("Destroying IOS");
	}
}
