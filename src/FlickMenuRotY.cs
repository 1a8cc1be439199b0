/*
 * Horizontal menu variant: the x component of each movement drives paging and inertia, and a drag
 * may start only where the touch y lies strictly between validRangeMin and validRangeMax.
 */
using UnityEngine;

public class FlickMenuRotY : FlickMenuBase
{
	private FlickMenuRotY(){}
	public FlickMenuRotY (float indexWidth, float minY, float maxY) : base (indexWidth, minY, maxY) { }
	public FlickMenuRotY (int count, float indexWidth, float minY, float maxY) : base (count, indexWidth, minY, maxY) { }

	protected override bool IsDragEnable(Vector2 inputPosition){
		return 	( inputPosition.y > validRangeMin && inputPosition.y < validRangeMax );
	}
	protected override Vector3 ComputeDistance(float d){
		return new Vector3(d,0f,0f);
	}
	protected override float ComputeD(Vector3 distance){
		return distance.x;
	}
}
