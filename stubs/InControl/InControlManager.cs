// Stand-in for the InControl asset's InControlManager: the component on the Meta prefab that runs
// InControl. The controls here keep each frame's value themselves (see OneAxisInputControl), so
// the manager has nothing to refresh; scripts wait for it to be active and enabled.
using UnityEngine;

namespace InControl
{
	public class InControlManager : MonoBehaviour
	{
	}
}
