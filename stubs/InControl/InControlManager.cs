// Stand-in for the InControl asset's InControlManager: the component that sets up InControl's
// input and refreshes it each frame. See InputManager.
using UnityEngine;

namespace InControl
{
	public class InControlManager : MonoBehaviour
	{
	}
}
