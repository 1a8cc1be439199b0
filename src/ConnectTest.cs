/*
 * Animates a ConnectLine through the targets' local positions one segment at a time, interpolating
 * between neighbouring targets with a CLerp and removing the line once the last segment is
 * reached.
 */
using UnityEngine;

using static GameBattle.GameUtility;

public class ConnectTest : MonoBehaviour
{
	[SerializeField]
	private ConnectLine prefab;
	
	private ConnectLine line;

	[SerializeField]
	private bool start;

	private int index;

	[SerializeField]
	private float startWidth	= 32.0f;

	[SerializeField]
	private float endWidth		= 32.0f;

	[SerializeField]
	private Transform[] targets	= new Transform[]{};

	private CLerp lerp			= 0.1f;

	private float lastTime		= 0.1f;

	[SerializeField]
	private float time			= 0.1f;

	// Use this for initialization
	void Start ()
	{
		line = Instantiate<ConnectLine> (prefab);
		line.cacheTransform.localPosition = Vector3.zero;
		// targets needs at least one entry here, or indexing throws.
		line.SetStartPosition(targets[0].localPosition);
		lerp.lerp = 1.0f;
	}

	// Update is called once per frame
	void Update ()
	{
		// Ticking start restarts the run from the first target; lastTime keeps lerp from being
		// rebuilt unless time has changed.
		if(start && targets.Length > 0)
		{
			line.SetStartPosition(targets[0].localPosition);
			line.startWidth = startWidth;
			line.endWidth = endWidth;
			start = false;
			if(lastTime != time){
				lerp = (lastTime = time);
			}
			lerp.start = 0.0f;
			lerp.next = 1.0f;
			index = 0;
		}

		// With three targets the segments are index 0 and 1, and the line is removed once index
		// reaches 2; with no targets this check is already true.
		if(lerp.isEnd || targets.Length - 1 <= index)
		{
			line.EndRemove();
			return;
		}
		
		lerp.time = 1.0f;
		line.UpdatePoint(Vector2.Lerp(targets[index].localPosition, targets[index + 1].localPosition, lerp));
		if(lerp.isEnd){
			index ++;
			lerp.start = 0.0f;
			lerp.next = 1.0f;
		}
	}
}
