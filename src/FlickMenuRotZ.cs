/*
 * Horizontal menu variant: paging and inertia follow the x component of movement, and a drag
 * begins only when the touch y is strictly inside validRangeMin to validRangeMax.
 */
using UnityEngine;

public class FlickMenuRotZ : FlickMenuBase
{
	private FlickMenuRotZ(){}
	public FlickMenuRotZ (float indexWidth, float minY, float maxY) : base (indexWidth, minY, maxY) { }
	public FlickMenuRotZ (int count, float indexWidth, float minY, float maxY) : base (count, indexWidth, minY, maxY) { }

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
