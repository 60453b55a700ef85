/*
 * Routes the game's achievement reports to the GOG Galaxy SDK through Unity's ISocialPlatform
 * interface. Authenticate checks that the Galaxy manager is initialised and the user is signed in,
 * then requests the user's stats and achievements. ReportProgress makes the same checks, maps the
 * game's achievement id to its GOG id, and unlocks and stores it. The user object is created
 * lazily, and the leaderboard, friend and loading members are empty or throw
 * NotImplementedException.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GnogSocialPlatformGog : ISocialPlatform
{
	public GnogSocialPlatformGog()
	{
	}

	Galaxy.Api.IUser m_galaxyPlayer;

    private float m_flGameFeetTraveled;
    private float m_ulTickCountGameStart;
    private double m_flGameDurationSeconds;

    /// <summary>
    /// GOG-side achievement API names; each is the result for exactly one game id in
    /// MapAchievementFromGnogToGogString.
    /// </summary>
    const string GOG_ACH_ID_BEDROOM_SECRET = "ACH_FROG_FRUSTRATER";
    const string GOG_ACH_ID_CABIN_SECRET = "ACH_ACCLAIMED_CHEF";
    const string GOG_ACH_ID_CANDY_SECRET = "ACH_CHOCOLATE_CHEATER";
    const string GOG_ACH_ID_ELEVATOR_SECRET = "ACH_GHOST";
    const string GOG_ACH_ID_FINISH_BEDROOM = "ACH_FINISH_FRG_Y";
    const string GOG_ACH_ID_FINISH_CABIN = "ACH_FINISH_EATER";
    const string GOG_ACH_ID_FINISH_CANDY = "ACH_FINISH_CANDY";
    const string GOG_ACH_ID_FINISH_ELEVATOR = "ACH_FINISH_HOM_3";
    const string GOG_ACH_ID_FINISH_GAME = "ACH_HEAD_OF_THE_CLASS";
    const string GOG_ACH_ID_FINISH_LAB = "ACH_FINISH_LAB_O";
    const string GOG_ACH_ID_FINISH_LOG = "ACH_FINISH_LOG";
    const string GOG_ACH_ID_FINISH_SHUTTLE = "ACH_FINISH_VORT_X";
    const string GOG_ACH_ID_FINISH_SUB = "ACH_FINISH_SUB_01";
    const string GOG_ACH_ID_FINISH_SYNTH = "ACH_FINISH_PURP_L";
    const string GOG_ACH_ID_LAB_SECRET = "ACH_CLASS_CLOWN";
    const string GOG_ACH_ID_LOG_SECRET = "ACH_WORM_HUNTER";
    const string GOG_ACH_ID_SHUTTLE_SECRET = "ACH_STRONG_STOMACH";
    const string GOG_ACH_ID_SUB_SECRET = "ACH_AQUATIC";
    const string GOG_ACH_ID_SYNTH_SECRET = "ACH_VIRTUOSO";
    const string GOG_ACH_ID_UNBOXING = "ACH_UNBOXING";

	/// <summary>
	/// Translates a game achievement id into its GOG name by exact, case-sensitive comparison,
	/// checked in order. For example, ACHIEVEMENT_ID_FINISHED_SUBMARINE yields ACH_FINISH_SUB_01.
	/// Any id not listed, including null, falls through to string.Empty.
	/// </summary>
	string MapAchievementFromGnogToGogString(string gnogId)
	{
		if ("ACHIEVEMENT_ID_FINISHED_BEDROOM" == gnogId)
		{
			return GOG_ACH_ID_FINISH_BEDROOM;
		}
		
		if ("ACHIEVEMENT_ID_FINISHED_CABIN" == gnogId)
		{
			return GOG_ACH_ID_FINISH_CABIN;
		}
		
		if ("ACHIEVEMENT_ID_FINISHED_CANDY" == gnogId)
		{
			return GOG_ACH_ID_FINISH_CANDY;
		}
		
		if ("ACHIEVEMENT_ID_FINISHED_ELEVATOR" == gnogId)
		{
			return GOG_ACH_ID_FINISH_ELEVATOR;
		}
		
		if ("ACHIEVEMENT_ID_FINISHED_LAB" == gnogId)
		{
			return GOG_ACH_ID_FINISH_LAB;
		}
		
		if ("ACHIEVEMENT_ID_FINISHED_LOG" == gnogId)
		{
			return GOG_ACH_ID_FINISH_LOG;
		}
		
		if ("ACHIEVEMENT_ID_FINISHED_SHUTTLE" == gnogId)
		{
			return GOG_ACH_ID_FINISH_SHUTTLE;
		}
		
		if ("ACHIEVEMENT_ID_FINISHED_SUBMARINE" == gnogId)
		{
			return GOG_ACH_ID_FINISH_SUB;
		}
		
		if ("ACHIEVEMENT_ID_FINISHED_SYNTH" == gnogId)
		{
			return GOG_ACH_ID_FINISH_SYNTH;
		}
		
		if ("ACHIEVEMENT_ID_BEDROOM_SECRET" == gnogId)
		{
			return GOG_ACH_ID_BEDROOM_SECRET;
		}
		
		if ("ACHIEVEMENT_ID_CABIN_SECRET" == gnogId)
		{
			return GOG_ACH_ID_CABIN_SECRET;
		}
		
		if ("ACHIEVEMENT_ID_CANDY_SECRET" == gnogId)
		{
			return GOG_ACH_ID_CANDY_SECRET;
		}
		
		if ("ACHIEVEMENT_ID_ELEVATOR_SECRET" == gnogId)
		{
			return GOG_ACH_ID_ELEVATOR_SECRET;
		}
		
		if ("ACHIEVEMENT_ID_LAB_SECRET" == gnogId)
		{
			return GOG_ACH_ID_LAB_SECRET;
		}
		
		if ("ACHIEVEMENT_ID_LOG_SECRET" == gnogId)
		{
			return GOG_ACH_ID_LOG_SECRET;
		}
		
		if ("ACHIEVEMENT_ID_SHUTTLE_SECRET" == gnogId)
		{
			return GOG_ACH_ID_SHUTTLE_SECRET;
		}
		
		if ("ACHIEVEMENT_ID_SUBMARINE_SECRET" == gnogId)
		{
			return GOG_ACH_ID_SUB_SECRET;
		}
		
		if ("ACHIEVEMENT_ID_SYNTH_SECRET" == gnogId)
		{
			return GOG_ACH_ID_SYNTH_SECRET;
		}
		
		if ("ACHIEVEMENT_ID_UNBOXED_EVERYTHING" == gnogId)
		{
			return GOG_ACH_ID_UNBOXING;
		}
		
		if ("ACHIEVEMENT_ID_FINISHED_GAME" == gnogId)
		{
			return GOG_ACH_ID_FINISH_GAME;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Backing field for localUser, created on first read and then reused.
	/// </summary>
	private ILocalUser _localUser;
	
    /// <summary>
    /// Returns the same GnogUserGog on every read. That object's profile properties all throw
    /// NotImplementedException, so callers can authenticate it but not query it.
    /// </summary>
    public ILocalUser localUser
    {
        get
        {
	        if (_localUser == null)
	        {
		        _localUser = new GnogUserGog();
	        }

	        return _localUser;
        }
    }

    /// <summary>
    /// Both failure paths log and return without invoking callback, so a caller waiting on it gets
    /// no answer when Galaxy is uninitialised or the user is signed out. The user argument is not
    /// used.
    /// </summary>
    public void Authenticate(ILocalUser user, Action<bool> callback)
    {
        if (GogGalaxyManager.IsInitialized())
        {
            if (Galaxy.Api.GalaxyInstance.User().SignedIn())
            {
                Debug.Log("[GNOG] GOG Galaxy Manager initialised & user is signed in.");
            }
            else
            {
                Debug.LogError("[GNOG] GOG user is not signed in, cannot check achievements.");
                return;
            }
        }
        else
        {
	        Debug.LogError("[GNOG] GOG Galaxy Manager not initialised, cannot check achievements.");
            return;
        }

		// The callback runs as soon as this request call returns; nothing here waits for a Galaxy
		// listener to report the loaded data.
		Galaxy.Api.GalaxyInstance.Stats().RequestUserStatsAndAchievements();

        // IsInitialized is read again. On this path it was true at the start of the method, so
        // success is reported unless it changed in the meantime.
        callback(GogGalaxyManager.IsInitialized());
    }

    /// <summary>
    /// The overload that takes an error message is not supported and throws.
    /// </summary>
    public void Authenticate(ILocalUser user, Action<bool, string> callback)
    {
        throw new NotImplementedException();
    }

    public IAchievement CreateAchievement()
    {
		//  CreateAchievement() method will never be required by the game
	    throw new NotImplementedException();
    }

    public ILeaderboard CreateLeaderboard()
    {
		// CreateLeaderboard() method will never be required by the game
		throw new NotImplementedException();
    }

    /// <summary>
    /// Throws NotImplementedException, so any caller polling leaderboard loading fails.
    /// </summary>
    public bool GetLoading(ILeaderboard board)
    {
	    throw new NotImplementedException();
    }

    /// <summary>
    /// Returns without invoking callback, so no descriptions are delivered.
    /// </summary>
    public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
    {
    }

    /// <summary>
    /// Likewise returns without invoking callback, so achievement state is not read back through
    /// this class.
    /// </summary>
    public void LoadAchievements(Action<IAchievement[]> callback)
    {
    }

    public void LoadFriends(ILocalUser user, Action<bool> callback)
    {
		// LoadFriends() will not be required for any of the achievement platforms, but might be required for leaderboards etc
    }

    public void LoadScores(ILeaderboard board, Action<bool> callback)
    {
	    // we have no leaderboards, so no need to implement
    }

    public void LoadScores(string leaderboardID, Action<IScore[]> callback)
    {
	    // we have no leaderboards, so no need to implement
    }

    public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
    {
	    // LoadUsers() will not be required for any of the achievement platforms, but might be required for leaderboards etc
    }

    /// <summary>
    /// Unlocks outright: progress is ignored, so any value, even 0, sets the achievement. The
    /// callback is not invoked on any path, and the sign-in failure only logs.
    /// </summary>
    public void ReportProgress(string achievementID, double progress, Action<bool> callback)
    {
        if (GogGalaxyManager.IsInitialized())
        {
            if (Galaxy.Api.GalaxyInstance.User().SignedIn())
            {
				// The id is mapped first, so an unknown game id reaches SetAchievement as
				// string.Empty.
				Galaxy.Api.GalaxyInstance.Stats().SetAchievement(MapAchievementFromGnogToGogString(achievementID));

				// this is required for Galaxy so the unlock is stored
				Galaxy.Api.GalaxyInstance.Stats().StoreStatsAndAchievements();
						
            }
            else
            {
                Debug.LogError("[GNOG] GOG user not signed in, cannot award achievement.");
            }
        }
        else
        {
	        Debug.LogError("[GNOG] GOG Galaxy not initialised, cannot award achievement.");
            return;
        }
    }

    public void ReportScore(long score, string board, Action<bool> callback)
    {
	    // we have no leaderboards, so no need to implement
    }

    public void ShowAchievementsUI()
    {
	    // We only use the in-game achievement UI
	}

    public void ShowLeaderboardUI()
    {
	    // We only use the in-game achievement UI
	}
}
