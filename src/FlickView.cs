/*
 * Horizontal FlickBase: the input x drives paging and inertia, and a drag starts only when the
 * touch y lies strictly between validRangeMin and validRangeMax.
 */
using UnityEngine;

public class FlickView : FlickBase
{
	private FlickView(){}
	public FlickView (float indexWidth, float minY, float maxY) : base (indexWidth, minY, maxY) { }
	public FlickView (int count, float indexWidth, float minY, float maxY) : base (count, indexWidth, minY, maxY) { }

	protected override bool IsDragEnable(Vector2 mousePosition){
		return 	( mousePosition.y > validRangeMin && mousePosition.y < validRangeMax );
	}
	protected override float ComputeD(Vector3 distance){
		return distance.x;
	}
	protected override Vector3 ComputeDistance(float d){
		return new Vector3(d,0,0);
	}
}
