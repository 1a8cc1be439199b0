/*
 * Vertical menu variant: the y component of each movement drives paging and inertia, and a drag
 * may start only where the touch x lies strictly between validRangeMin and validRangeMax.
 */
using UnityEngine;

public class FlickMenuRotX : FlickMenuBase
{
	private FlickMenuRotX(){}
	public FlickMenuRotX(float indexWidth, float minX, float maxX) : base (indexWidth, minX, maxX) { }
	public FlickMenuRotX(int count, float indexWidth, float minX, float maxX) : base (count, indexWidth, minX, maxX) { }

	protected override bool IsDragEnable(Vector2 inputPosition){
		return 	( inputPosition.x > validRangeMin && inputPosition.x < validRangeMax );
	}
	protected override Vector3 ComputeDistance(float d){
		return new Vector3(0f,d,0f);
	}
	protected override float ComputeD(Vector3 distance){
		return distance.y;
	}
}
