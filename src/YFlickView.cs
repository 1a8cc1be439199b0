/*
 * Vertical FlickBase: the input y drives paging and inertia, and a drag starts only when the touch
 * x lies strictly between validRangeMin and validRangeMax.
 */
using UnityEngine;

public class YFlickView : FlickBase
{
	private YFlickView(){}
	public YFlickView (float indexWidth, float minX, float maxX) : base (indexWidth, minX, maxX) { }
	public YFlickView (int count, float indexWidth, float minX, float maxX) : base (count, indexWidth, minX, maxX) { }

	protected override bool IsDragEnable(Vector2 mousePosition){
		return 	( mousePosition.x > validRangeMin && mousePosition.x < validRangeMax );
	}
	protected override float ComputeD(Vector3 distance){
		return distance.y;
	}
	protected override Vector3 ComputeDistance(float d){
		return new Vector3(0,d,0);
	}
}
