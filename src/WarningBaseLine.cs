/*
 * Destroys its GameObject once 3 seconds have elapsed outside the Start phase, counting only while
 * GameManager exists.
 */
using UnityEngine;

public class WarningBaseLine : MonoBehaviour {

	private float time;

	public void Start()
	{
		time = 3.0f;
	}

	public void Update()
	{
		//フェーズが始まってから一定時間で消す
		if( GameManager.instance != null && GameManager.instance.GetPhase != GameManager.Phase.Start )
		{
			time -= Time.deltaTime;
			if( time < 0.0f )
			{
				Destroy( gameObject );
			}
		}
	}
}
