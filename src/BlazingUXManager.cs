using UnityEngine;

/// <summary>
/// 神化(覚醒)演出: shows the card before and after blazing evolution or its reverse, as the evolution
/// show does.
/// </summary>
public class BlazingUXManager : EvolveUXManager
{
	// true: 神化, false: 神化解除
	private bool isAdvance;

	public void SetMode(bool isAdvance)
	{
		this.isAdvance = isAdvance;
	}
}
