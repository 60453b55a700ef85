using UnityEngine;

/// <summary>
/// On the Meta, so it lives through scene loads: which level the game is in. The logos set it to
/// the first level they load, the pause menu to the level select it goes to.
/// </summary>
public class GameLevelObserver : SingletonMonoBehaviour<GameLevelObserver>
{
	public GameLevel CurrentLevel { get; set; }
}
