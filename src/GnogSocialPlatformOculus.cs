/*
 * Satisfies ISocialPlatform for Oculus with a lazily created GnogUserOculus as localUser.
 * Authenticate hands a coroutine to a local StartCoroutine. The create methods, GetLoading and the
 * two-argument Authenticate throw NotImplementedException, and the remaining members return
 * without calling their callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class GnogSocialPlatformOculus : ISocialPlatform
{
	public GnogSocialPlatformOculus()
	{
	}

	private ILocalUser _localUser;

	public ILocalUser localUser
	{
		get
		{
			if (_localUser == null)
			{
				_localUser = new GnogUserOculus();
			}

			return _localUser;
		}
	}

	public void Authenticate(ILocalUser user, Action<bool> callback)
	{
		// This calls the private StartCoroutine below, not Unity's, since the class is not a
		// MonoBehaviour; the enumerator is not stepped and callback is never invoked.
		StartCoroutine(DoWaitForOculusAuth(callback));
	}

	System.Collections.IEnumerator DoWaitForOculusAuth(Action<bool> callback)
	{
		// Ends at once, so even if it were stepped it would not touch callback.
		yield break;
	}

	public void Authenticate(ILocalUser user, Action<bool, string> callback)
	{
		throw new NotImplementedException();
	}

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
	
	public void ReportProgress(string achievementID, double progress, Action<bool> callback)
	{
	}

	public void ReportScore(long score, string board, Action<bool> callback)
	{
	}

	public void ShowAchievementsUI()
	{
	}

	public void ShowLeaderboardUI()
	{
	}
}
