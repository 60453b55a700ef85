using UnityEngine;

/// <summary>
/// roughly an optimization script to normalize some transform heiarchies
/// </summary>
public class BecomeParentOfTransforms : MonoBehaviour
{
	public Transform[] transforms;

	private void Start()
	{
		foreach(Transform t in transforms)
		{
			// a shame that unity re-transforms the entire heirarchy on any change
			// making all these objects my children risks bad transformation / physics updates on the child
			// but is lower cost than each child becoming the root of an ever changing tree
			t.parent = this.transform;
		}
	}
}
