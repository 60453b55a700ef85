using UnityEngine;

/// <summary>
/// A component of which the game expects one: Instance is the last one that woke, or, when a
/// derived class has its own Awake or none has woken yet, the one found in play (null if none).
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (null == instance)
				instance = FindObjectOfType<T>();
			return instance;
		}
	}

	void Awake()
	{
		instance = this as T;
	}
}
