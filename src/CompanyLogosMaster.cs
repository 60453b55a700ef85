/*
 * Runs the logo scene. Awake makes sure a Meta object exists, creating it from Resources if
 * needed. It then spawns a static or animated logo by platform, attaches it to its anchor, and
 * plays the matching clip. Start can erase save data and waits one second. It then chooses the
 * next level and starts loading it asynchronously, waits for the logo animation to end or be
 * skipped, and blends in the fade-out. When the fade and the load are done, it activates the new
 * scene and unloads this one.
 */
using UnityEngine;
using System.Collections;

public class CompanyLogosMaster : MonoBehaviour
{
	[SerializeField] private Animation animComp;
	[SerializeField] private GameObject pfbDratavexStaticLogo;
	[SerializeField] private AnimationClip animatedAnimClip;
	[SerializeField] private AnimationClip staticAnimClip;
	[SerializeField] private AnimationClip fadeOutAnimClip;
	[SerializeField] private Transform xfmDratavexLogoAttachPoint;
	[SerializeField] private GameLevel nextLevel;
	[SerializeField] private GameLevel firstTimeNextLevel;
	[SerializeField] private GameLevel nthTimeNextLevel;
	
	GameObject objDratavexLogo;

	string GetNextLevelInfo()
	{
		string levelName = string.Empty;
		
		// A nextLevel of _NOT_SET means the level is chosen from the save flag: nthTimeNextLevel
		// if the garage intro has been played, otherwise firstTimeNextLevel. The choice is written
		// back into nextLevel so Start can set it as the current level.
		if (GameLevel._NOT_SET == nextLevel)
		{
			if (SingletonMonoBehaviour<SaveGameSystem>.Instance.GetBool("DATA_PLAYED_GARAGE_INTRO"))
			{
				levelName = Gnog.Utility.GameLevelToLevelName(nthTimeNextLevel);
				nextLevel = nthTimeNextLevel;
			}
			else
			{
				levelName = Gnog.Utility.GameLevelToLevelName(firstTimeNextLevel);
				nextLevel = firstTimeNextLevel;
			}
		}
		else
		{
			levelName = Gnog.Utility.GameLevelToLevelName(nextLevel);
		}
		
		return levelName;
	}
	
	bool KeyboardSkipPresssed()
	{
		return ((Input.GetKeyDown(KeyCode.Space)) ||
				(Input.GetKeyDown(KeyCode.Return)));
	}
	
	void Awake()
	{
		Meta metaSys = FindObjectOfType<Meta>();
		if (!metaSys)
		{
			GameObject metaObj = Instantiate(Resources.Load("Meta")) as GameObject;
			metaSys = metaObj.GetComponent<Meta>();
		}
		
		if (Gnog.Utility.IsMobile())
		{
			objDratavexLogo = Instantiate(pfbDratavexStaticLogo) as GameObject;
		}
		else
		{
			objDratavexLogo = Instantiate(metaSys.pfbDratavexAnimatedLogo) as GameObject;
		}
		
		if (null == objDratavexLogo)
		{
			Debug.LogError("[GNOG] Instantiated DRATAVEX logo was null!");
		}
		else
		{
			// Removes the "(Clone)" suffix Unity adds to instantiated objects, so "Logo(Clone)"
			// becomes "Logo".
			objDratavexLogo.name = objDratavexLogo.name.Remove(objDratavexLogo.name.IndexOf("(Clone)"));
			objDratavexLogo.transform.SetParent(xfmDratavexLogoAttachPoint);
		}
		
		// Platforms not listed here play no clip, so animComp.isPlaying is false and Start's wait
		// loop exits at once.
		switch (Gnog.Utility.GetPlatformType())
		{
			case PlatformType.Mobile:
			{
				animComp.Play(staticAnimClip.name);
				break;
			}
			case PlatformType.PlayStation:
			case PlatformType.Standalone:
				animComp.Play(animatedAnimClip.name);
				break;
		}
		
	}

	IEnumerator Start()
	{
		Meta metaSys = FindObjectOfType<Meta>();
		if (metaSys && metaSys.eraseEverythingInLogosAlways &&
			SingletonMonoBehaviour<SaveGameSystem>.Instance.saveSystemEnabled)
		{
			Debug.Log("Deleting data in Logos...");
			SingletonMonoBehaviour<SaveGameSystem>.Instance.DeleteGameData();
		}
		
		// Loading begins only after this one-second pause.
		yield return new WaitForSeconds(1f);
		
		string nextLevelName = GetNextLevelInfo();
		// Only this one level has a VR variant, selected by appending "-vr" to its name.
		if (Gnog.Utility.GetVrEnabled() && ("introGarage-final" == nextLevelName))
			nextLevelName += "-vr";
		
		SingletonMonoBehaviour<GameLevelObserver>.Instance.CurrentLevel = nextLevel;
		
		AsyncOperation asyncLoad = null;
		asyncLoad = Gnog.Utility.LoadSceneAsync(nextLevelName, null);
		
		// The action button, Space or Return ends the wait before the animation finishes.
		while ((true == animComp.isPlaying))
		{
			if (JoystickControls.ActionButton.WasPressed || KeyboardSkipPresssed())
				break;
			
			yield return null;
		}
		
		animComp.Blend(fadeOutAnimClip.name, 1, 0);
			
		AnimationState animState = animComp[fadeOutAnimClip.name];
		// Polls the fade-out state each frame until its normalized time reaches 1.
		while ( animState.normalizedTime < 1f)
			yield return null;
		
		// If no async operation was returned, this wait is skipped.
		while (null != asyncLoad && !asyncLoad.isDone)
			yield return null;
		
		Gnog.Utility.ActivateNextScene(nextLevelName);


		// Unloads the scene that holds this object, after the next scene is activated.
		UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(gameObject.scene);
	}

}
