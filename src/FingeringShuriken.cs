/*
 * A projectile that flies from a touch release point at a fixed per-frame velocity while spinning.
 * It stops when it meets a screen edge or another collidable fingering, then fades out and removes
 * itself through the manager. Its phase goes Move, Hit, Destroy, and only Move takes part in
 * collisions.
 */
using UnityEngine;

public class FingeringShuriken : FingeringBase {
	public enum Phase {
		Move,
		Hit,
		Destroy,
	}
	
	[SerializeField]
	private UISprite sprite;
	
	[SerializeField]
	private float radius;
	
	private Phase phase;
	
	private float time;
	
	private Vector3 position;
	
	private Vector3 speed;
	
	private Vector3 omega;
	
	private const float ArriveTime = 3f;

	protected override void Awake() {
		base.Awake();

		this.phase = Phase.Move;
		this.time = 0f;

		this.position = Vector3.zero;
		this.speed = Vector3.zero;
		this.omega = Vector3.zero;
	}

	private const float FadeTime = 1f;
	
	public override FingeringType GetFingeringType() {
		return FingeringType.Shuriken;
	}
	
	public override float GetArriveTime() {
		return ArriveTime;
	}
	
	public override void Setup(FingeringManager manager, params string[] args) {
		this.fm = manager;

		// With fewer than four values the shuriken stays at the origin with zero speed and plays
		// no launch sound.
		if (args.Length < 4) {
			return;
		}
		
		this.position = Vector3.zero;
		float.TryParse(args[0], out this.position.x);
		float.TryParse(args[1], out this.position.y);
		
		this.speed = Vector3.zero;
		float.TryParse(args[2], out this.speed.x);
		float.TryParse(args[3], out this.speed.y);

		// Spin in degrees per frame: a speed of 500 gives min(5, 100) × 30 = 150, and the cap
		// limits it to 3000.
		this.omega = new Vector3(0f, 0f, Mathf.Min(this.speed.magnitude / 100f, 100f) * 30f);
		
		gameObject.transform.localPosition = this.position;
		SingleObject<AudioManager>.instance.SEPlay("SE_21_hit_miss", SingleObject<ExternalData>.instance.getSEVolume);
	}
	
	protected override void Update() {
		base.Update();
		
		switch (this.phase) {
		case Phase.Move:
			// Speed is added once per frame and is not scaled by deltaTime.
			this.position += this.speed;
			var screen = this.fm.screenSize;
			var x = screen.x / 2;
			var y = screen.y / 2;
			
			// Bounds lie half the screen each way from the centre, inset by radius; any axis that
			// crosses is clamped to the edge and ends the flight.
			if (this.position.x < -x + radius) {
				this.position.x = -x + this.radius;
				this.phase = Phase.Hit;
			}
			
			if (this.position.x > x - this.radius) {
				this.position.x = x - this.radius;
				this.phase = Phase.Hit;
			}
			
			if (this.position.y < -y + this.radius) {
				this.position.y = -y + this.radius;
				this.phase = Phase.Hit;
			}
			
			if (this.position.y > y - this.radius) {
				this.position.y = y - this.radius;
				this.phase = Phase.Hit;
			}
			
			// Checked after all four axes, so a corner hit plays the sound only once.
			if (this.phase == Phase.Hit) {
				SingleObject<AudioManager>.instance.SEPlay("SE_25_kunai_hitwall", SingleObject<ExternalData>.instance.getSEVolume);
			}

			gameObject.transform.localPosition = this.position;
			gameObject.transform.localEulerAngles += this.omega;
			break;
		
		case Phase.Hit:
			this.time += Time.deltaTime;
			sprite.alpha = 1f - Mathf.Clamp01(this.time / FadeTime);
			
			// Alpha reaches 0 at one second, and Destroy runs on the frame after.
			if (this.time > FadeTime) {
				this.phase = Phase.Destroy;
			}

			break;
		
		case Phase.Destroy:
			this.fm.DestroyFingering(this, true);
			break;
		}
	}
	
	protected override FingeringBase.CollideParam GetCollideParam() {
		var copa = new FingeringBase.CollideParam();
		copa.type = CollideType.Circle;
		copa.position = gameObject.transform.localPosition;
		copa.radius = this.radius;
		return copa;
	}
	
	public override bool IsCollide() {
		return this.phase == Phase.Move;
	}

	/// <summary>
	/// Only the first hit counts; later callbacks in Hit or Destroy do nothing.
	/// </summary>
	public override void CollideCallback(FingeringBase other) {
		switch (this.phase) {
		case Phase.Move:
			this.phase = Phase.Hit;
			SingleObject<AudioManager>.instance.SEPlay("SE_25_kunai_hitwall", SingleObject<ExternalData>.instance.getSEVolume);
			break;
		}
	}
}
