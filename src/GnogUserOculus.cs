/*
 * Local-user object handed out by the Oculus platform class. Every profile property and
 * LoadFriends throw NotImplementedException, so only authentication can be used.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GnogUserOculus : ILocalUser, IUserProfile
{
	public GnogUserOculus()
	{
	}
	
	public bool authenticated
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	public IUserProfile[] friends
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	public string id
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	public Texture2D image
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	public bool isFriend
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	public UserState state
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	public bool underage
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	public string userName
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	public void Authenticate(Action<bool> callback)
	{
		// Reports success at once; no platform state is checked, so any caller is told it
		// authenticated.
		callback(true);
	}

	/// <summary>
	/// The overload with a message leaves callback uninvoked.
	/// </summary>
	public void Authenticate(Action<bool, string> callback)
	{
	}

	public void LoadFriends(Action<bool> callback)
	{
		throw new NotImplementedException();
	}
}
