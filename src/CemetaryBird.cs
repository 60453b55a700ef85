/*
 * Component whose Start and Update methods are both empty.
 */
using UnityEngine;

public class CemetaryBird : MonoBehaviour
{
	void Start () {
	}

	void Update () {
	}
}
