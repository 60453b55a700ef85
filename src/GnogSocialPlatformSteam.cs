/*
 * Satisfies ISocialPlatform for Steam with a lazily created GnogUserSteam, returned as the same
 * instance on every localUser read. The create methods, GetLoading and the two-argument
 * Authenticate throw NotImplementedException. Authenticate, the loads, the reports and the UI
 * calls return without invoking their callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class GnogSocialPlatformSteam : ISocialPlatform
{
	public GnogSocialPlatformSteam()
	{
	}
	
	private ILocalUser _localUser;

	public ILocalUser localUser
	{
		get
		{
			if (_localUser == null)
			{
				_localUser = new GnogUserSteam();
			}

			return _localUser;
		}
	}

	/// <summary>
	/// Leaves callback uninvoked, so a caller awaiting authentication gets no answer.
	/// </summary>
	public void Authenticate(ILocalUser user, Action<bool> callback)
	{
	}

	public void Authenticate(ILocalUser user, Action<bool, string> callback)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Takes an enumerator and discards it without stepping it, since the class is not a
	/// MonoBehaviour.
	/// </summary>
	void StartCoroutine(System.Collections.IEnumerator enumerator)
	{
	}

	public IAchievement CreateAchievement()
	{
		throw new NotImplementedException();
	}

	public ILeaderboard CreateLeaderboard()
	{
		throw new NotImplementedException();
	}

	public bool GetLoading(ILeaderboard board)
	{
		throw new NotImplementedException();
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
}
