/*
 * Cycles a UISprite through the names in spriteNames, advancing one frame whenever frameTime
 * seconds have built up and wrapping back to the first name after the last.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
	public UISprite sprite;
	public string[] spriteNames;
	public float frameTime;

	private int frame = 0;
	private float time = 0;

	public void Init()
	{
		frame = 0;
		time = 0;

		SetFrameSprite( frame );
	}

	public void Update()
	{
		// The timer is reset to zero, not reduced by frameTime, so any time beyond frameTime is
		// dropped.
		if( (time += Time.deltaTime) >= frameTime )
		{
			frame = TrimFrame( frame + 1 );
			time = 0;

			SetFrameSprite( frame );
		}
	}

	public void End()
	{}

	int TrimFrame( int frame )
	{
		if( frame < 0 )
		{
			return spriteNames.Length - 1;
		}

		if( frame >= spriteNames.Length )
		{
			return 0;
		}

		return frame;
	}

	void SetFrameSprite( int frame )
	{
		if( spriteNames.Length < 1 )
		{
			return;
		}

		if( sprite != null )
		{
			sprite.spriteName = spriteNames[ frame ];
		}
	}
}
