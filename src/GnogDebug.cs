/*
 * Singleton holding debug flags; other components read DEBUG_IS_DEBUG_BUILD to remove themselves
 * outside debug builds.
 */
using UnityEngine;

public class GnogDebug : SingletonMonoBehaviour<GnogDebug>
{
    public bool DEBUG_IS_DEBUG_BUILD = false;
    public bool DEBUG_TRIANGLE_WINS_LEVELS = false;
    public bool DEBUG_SQUARE_WINS_GAME = false;
    public GameLevel DEBUG_FAKE_LAST_LEVEL;
}
