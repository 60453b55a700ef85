/*
 * Shared curves: NormalCurve goes 0 to a peak of 1 halfway and back to 0; LinearDown falls
 * straight from 1 to 0 with tangents of -1.
 */
using UnityEngine;

public class AnimationCurves{
	
		public static AnimationCurve NormalCurve= new AnimationCurve(new Keyframe(0,0),new Keyframe(.5f,1f),new Keyframe(1f,0f));
		
		
		public static AnimationCurve LinearDown= new AnimationCurve(new Keyframe(0,1,-1,-1),new Keyframe(1f,0,-1,-1));
	
}
