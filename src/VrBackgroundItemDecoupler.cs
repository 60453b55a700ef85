/*
 * Moves a set of background objects under one holder object while VR is on, and puts them back
 * under their first parents when VR is turned off. Decouple and Recouple run from Awake and from
 * the VR enabled and disabled messages, and they share two maps: each object's parent from before
 * its first move, and each animated object's recorded world pose. While the pose map has entries,
 * LateUpdate writes those poses back every frame, so any earlier motion of those objects in that
 * frame is overridden.
 */
using UnityEngine;
using System.Collections.Generic;

public class VrBackgroundItemDecoupler : MonoBehaviour
{
	[SerializeField] GameObject [] backgroundObjects;
	[SerializeField] GameObject [] animatedBackgroundObjects;

	class Tuple
	{
		public Vector3 pos;
		public Quaternion quat;
		
		public Tuple( Vector3 v, Quaternion q )
		{
			pos = v;
			quat = q;
		}
	}

	[SerializeField] bool spawnNewObject;
	GameObject bgObj;

	Dictionary<GameObject, Transform> mapObjToParent = new Dictionary<GameObject, Transform>();
	Dictionary<GameObject, Tuple> mapObjToQuat = new Dictionary<GameObject, Tuple>();
	
	void MsgVrDisabled()
	{
		Recouple();
	}

	void MsgVrEnabled()
	{
		Decouple();
	}

	void Decouple()
	{
		if( spawnNewObject )
		{
			if( null == bgObj )
			{
				bgObj = new GameObject( "BackgroundObjects" );
				bgObj.transform.SetParent( transform );
			}
		}
		else
		{
			bgObj = gameObject;
		}

		int len = backgroundObjects.Length;
		for( int i = 0; i < len; ++i )
		{
			GameObject obj = backgroundObjects[ i ];
			if( null != obj )
			{
				// Only the first parent is stored, so a second Decouple does not replace it with
				// the holder.
				if( !mapObjToParent.ContainsKey( obj ) )
				{
					mapObjToParent.Add( obj, obj.transform.parent );
				}

				obj.transform.SetParent( bgObj.transform );
			}
		}

		for( int i = 0; i < animatedBackgroundObjects.Length; ++i )
		{
			GameObject obj = animatedBackgroundObjects[ i ];
			if( null != obj )
			{
				if( !mapObjToQuat.ContainsKey( obj ) )
				{
					// The pose is taken once, at the first Decouple, and LateUpdate pins the
					// object to it.
					mapObjToQuat.Add( obj, new Tuple( obj.transform.position, obj.transform.rotation ) );
				}
			}
		}
	}

	void Recouple()
	{
		foreach( KeyValuePair<GameObject, Transform> kvp in mapObjToParent )
		{
			if( null == kvp.Key ) { continue; }
			kvp.Key.transform.SetParent( kvp.Value );
		}

		// Clearing the poses stops the pinning in LateUpdate, but the parent map is kept for the
		// next Decouple.
		mapObjToQuat.Clear();
	}
	
	void Awake()
	{
		if(Gnog.Utility.GetVrEnabled())
		{
			Decouple();
		}
		
		Gnog.Utility.AddSendMessageComponent( gameObject, Events.EvtVrDisabled );
		Gnog.Utility.AddSendMessageComponent( gameObject, Events.EvtVrEnabled );
	}

	void LateUpdate()
	{
		foreach( KeyValuePair<GameObject, Tuple> kvp in mapObjToQuat )
		{
			if( null == kvp.Key ) { continue; }

			kvp.Key.transform.position = kvp.Value.pos;
			kvp.Key.transform.rotation = kvp.Value.quat;
		}
	}
}
