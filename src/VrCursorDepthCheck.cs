/*
 * Moves every collider whose object name starts with "VrCursorDist" or "CursorDist" to the Cursor
 * layer and clears its tag.
 */
using UnityEngine;

public class VrCursorDepthCheck
{
	public static void CheckVrDepthColliders()
	{
		Collider[] objs = Resources.FindObjectsOfTypeAll<Collider>();

		foreach( Collider col in objs )
		{
			if( col.gameObject.name.IndexOf( "VrCursorDist" ) == 0
				|| col.gameObject.name.IndexOf( "CursorDist" ) == 0 )
			{
				col.gameObject.tag = "Untagged";
				col.gameObject.layer = LayerMask.NameToLayer("Cursor");
			}
		}
	}
}
