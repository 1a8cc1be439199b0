/*
 * Brings battle units onto the field one at a time through a FIFO queue that WaveUpdate drains
 * frame by frame. Each entry gets an entrance effect from the registered mount callback, or a
 * direct mount when it has no effect. A null-unit entry from SetEmpty just passes a turn. When
 * skip is set by a non-zero SetCount, emitted units bypass the queue and mount at once. The wave
 * count goes up each time WaveUpdate empties the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleWaveManager : RoutineManagerBase
{
	public enum MountType
	{
		Emit,
		Mount
	}

	public class WaveEmit
	{
		public CharacterUnit unit;

		public bool wave;

		public WaveEmit(CharacterUnit unit, bool wave)
		{
			this.unit = unit;
			this.wave = wave;
		}
	}

	private Func<CharacterUnit, SpriteEffectController> mountWave;

	private Func<CharacterUnit, SpriteEffectController> mountUnit;

	private Action<CharacterUnit> mountIn;

	private Queue<BattleWaveManager.WaveEmit> waveUnit = new Queue<BattleWaveManager.WaveEmit>();

	/// <summary>
	/// The entry being processed. It stays non-null until its entrance finishes, which keeps IsWave
	/// true.
	/// </summary>
	private BattleWaveManager.WaveEmit current;

	private int count;

	private bool skip;

	private SpriteEffectController emit;

	/// <summary>
	/// Tracks the entrance effect's two stages. It is reset to Emit for every dequeued entry.
	/// </summary>
	private BattleWaveManager.MountType mount;

	public int waveCount
	{
		get
		{
			return this.count;
		}
	}

	public bool waveSkip
	{
		get
		{
			return this.skip;
		}
	}

	public void Initialize()
	{
	}

	public void SetMountWaveUnitCall(Func<CharacterUnit, SpriteEffectController> callback)
	{
		this.mountWave = callback;
	}

	public void SetMountUnitCall(Func<CharacterUnit, SpriteEffectController> callback)
	{
		this.mountUnit = callback;
	}

	public void SetMountInCall(Action<CharacterUnit> callback)
	{
		this.mountIn = callback;
	}

	public bool IsWave()
	{
		return this.waveUnit.Any<BattleWaveManager.WaveEmit>() || this.current != null;
	}

	public void MyDeckEmit(CharacterUnit unit)
	{
		if (this.skip)
		{
			// In skip mode the returned effect is not kept, and the unit is mounted right away
			// instead of being queued.
			this.mountUnit(unit);
			unit.MountController();
		}
		else
		{
			this.Enqueue(unit, false);
		}
	}

	public void EmDeckEmit(CharacterUnit unit)
	{
		if (this.skip)
		{
			this.mountWave(unit);
			unit.MountController();
		}
		else
		{
			this.Enqueue(unit, true);
		}
	}

	public void SetEmpty()
	{
		// Queues an entry with no unit. WaveUpdate dequeues it and clears it on the same call.
		this.Enqueue(null, false);
	}

	private void Enqueue(CharacterUnit unit, bool wave)
	{
		this.waveUnit.Enqueue(new BattleWaveManager.WaveEmit(unit, wave));
	}

	public void SetCount(int count)
	{
		this.count = count;
		// SetCount(3) turns skip on, and SetCount(0) turns it off.
		this.skip = (count != 0);
	}

	public void ResetWaveCount()
	{
		this.count = 0;
	}

	public void WaveCountIncrement()
	{
		this.count++;
	}

	public void ResetSkip()
	{
		this.skip = false;
	}

	public void WaveUpdate()
	{
		if (!this.IsWave())
		{
			return;
		}
		if (this.current == null)
		{
			// Destroys the finished effect left over from the previous entry before the next one
			// is dequeued.
			if (this.emit)
			{
				UnityEngine.Object.Destroy(this.emit.gameObject);
			}
			this.emit = null;
			this.EnterUnit();
		}
		if (this.emit)
		{
			if (!this.emit.isPlay())
			{
				// When the first playback ends, the controller is mounted and the effect plays
				// again. When that playback ends, the unit is pushed to GameManager and the entry
				// is done.
				switch (this.mount)
				{
				case BattleWaveManager.MountType.Emit:
					this.emit.PlayEffect("Start", string.Empty);
					this.current.unit.MountController();
					this.mount = BattleWaveManager.MountType.Mount;
					break;
				case BattleWaveManager.MountType.Mount:
					UnityEngine.Object.Destroy(this.emit.gameObject);
					GameManager.instance.AddPushUnit(this.current.unit);
					this.current = null;
					break;
				}
			}
		}
		else if (this.current != null)
		{
			if (this.current.unit)
			{
				// Boss parts are mounted and pushed directly. Other units go to the mountIn
				// callback.
				if (this.current.unit.isBossParts)
				{
					this.current.unit.MountController();
					GameManager.instance.AddPushUnit(this.current.unit);
				}
				else
				{
					this.mountIn(this.current.unit);
				}
			}
			this.current = null;
		}
		// Reached only on the call that finishes the last queued entry, because the early return
		// skips calls when nothing is queued.
		if (!this.IsWave())
		{
			this.count++;
		}
	}

	private void EnterUnit()
	{
		this.current = this.waveUnit.Dequeue();
		this.mount = BattleWaveManager.MountType.Emit;
		if (!this.current.unit)
		{
			return;
		}
		if (this.current.wave)
		{
			this.emit = this.mountWave(this.current.unit);
		}
		else
		{
			this.emit = this.mountUnit(this.current.unit);
		}
		if (this.emit)
		{
			this.emit.PlayEffect(string.Empty, "Start");
			SingleObject<AudioManager>.instance.SEPlay("SE_58_escape_2", SingleObject<ExternalData>.instance.getSEVolume, false);
		}
	}

	public int GetTargetEmUnitCount()
	{
		int num = 0;
		// Counts only queued entries, not the one currently entering. Null units fail the type
		// test and are skipped.
		BattleWaveManager.WaveEmit[] array = this.waveUnit.ToArray();
		for (int i = 0; i < array.Length; i++)
		{
			BattleWaveManager.WaveEmit waveEmit = array[i];
			if (waveEmit.unit is CharacterEnemy && waveEmit.unit.isTarget)
			{
				num++;
			}
		}
		return num;
	}

	public void Destroy()
	{
	}
}
