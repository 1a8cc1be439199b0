/*
 * A game-manager task that pushes the owner back along the speed track by its lineBack amount over
 * a timed interpolation, easing the position out and pulsing the speed icon's scale, then
 * restoring that scale in Final.
 */
using GameBattle;
using UnityEngine;

public partial class CharacterPvP : CharacterUnit
{
	private class LineBack : GameManager.ITask
	{
		private CharacterPvP owner;
		private GameUtility.CLerp lerp;
		private BattleSpeedIcon icon;
		private BattleSpeedManager.ProcessModule process;
		private float position;
		private float arrival;
		public bool isEnd
		{
			get
			{
				return lerp.isEnd;
			}
		}
		public LineBack(CharacterPvP owner, float time)
		{
			this.owner = owner;
			lerp = (GameUtility.CLerp)time;
		}
		public void Setup()
		{
			process = owner.process;
			position = process.getPosition;
			// Arrival is clamped at the track start, so position 3 with back 5 gives 0, not -2.
			arrival = Mathf.Max(0f, position - (float)owner.back);
			icon = process.getIcon;
			lerp.start = 0f;
			lerp.next = 1f;
		}
		public void UpdateReset()
		{
		}
		public void Update()
		{
			lerp.time = 1f;
			float p = (float)lerp;
			icon.SetLocalScale(GameUtility.EaseQuadRoundTrip(p));
			process.SimulateLineBack(Mathf.Lerp(position, arrival, GameUtility.EaseOutQuad(p)));
		}
		public void Final()
		{
			icon.ResetLocalScale();
		}
	}
}
