/*
 * Draws an arc of plate sprites that fill up to a gauge value. Initialize clones count normal
 * plates into indices 0 to count-1 and count skill plates into count to 2*count-1. When the unit
 * has an sSkillId, it adds one more plate at the last index. UpdateGauge sets a new target and
 * resets the plates. Update then animates the plates between the old and new value each frame and
 * calls Finish once the shared progress gaugeT reaches 1.
 */
using UnityEngine;

public class UnitChakuraGuageBar : MonoBehaviour
{
	const float cPinLength = 66f;
	const float cGaugeTime = 0.5f;
	/// <summary>
	/// Per-second rate used when the gauge falls, so a drop always takes 0.5 seconds.
	/// </summary>
	const float cGaugeTInv = 2f;
	const float cGaugeScaleT = 2f;
	/// <summary>
	/// Delay between successive plates while rising; it also lengthens the total rise time per
	/// added plate.
	/// </summary>
	const float cGaugeAddNext = 0.1f;

	int count;
	int lastGauge;
	int gauge;
	float gaugeT;
	float gaugeTInv;

	bool sskillView;

	UISprite plate;
	UISprite[] plateSprites;
	int plateLen;

	public GameObject normal;
	public GameObject skill;
	[SerializeField] UISprite normalSprite;
	[SerializeField] UISprite skillSprite;
	[SerializeField] UISprite sskillSprite;
	[SerializeField] UISprite pinSprite;

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public void Initialize(Unit _unit, int count)
	{
		// The bar stays unchanged when the unit is null, has id 0 or is not in ed.units.
		if (_unit == null || _unit.id == 0u || !ed.units.ContainsKey(_unit.id))
			return;
		this.count = count;

		gameObject.SetActive(true);
		if (_unit.sSkillId != 0u)
		{
			sskillView = true;

			// With the special skill, the extra plate sits at the last index, plateLen - 1, which
			// equals count*2.
			plateLen = count * 2 + 1;
			plateSprites = new UISprite[plateLen];
			plateSprites[plateLen - 1] = sskillSprite;
			sskillSprite.cachedGameObject.SetActive(false);
		}
		else
		{
			sskillView = false;

			plateLen = count * 2;
			plateSprites = new UISprite[plateLen];
			Destroy(sskillSprite.cachedGameObject);
		}

		SetGauge(normalSprite, 0);
		SetGauge(skillSprite, count);
		skill.SetActive(false);

		SetPin();
	}

	public void UpdateGauge(int gauge)
	{
		gauge = Mathf.Clamp(gauge, 0, count * 2);
		// The value is clamped to count*2. With the special-skill plate shown, a full gauge is
		// stored as plateLen so that the last plate is lit too. The second condition skips
		// repeating that full state.
		if (this.gauge == gauge || (sskillView && gauge == plateLen - 1 && this.gauge == plateLen))
			return;

		normal.SetActive(true);
		skill.SetActive(true);

		lastGauge = this.gauge;
		this.gauge = gauge;

		if (sskillView && gauge == plateLen - 1)
			this.gauge++;

		gaugeT = 0;
		// Rising rate covers 0.5 seconds plus 0.1 per added plate. For example, from 2 to 5 the
		// rate is 1/(0.5+0.3)=1.25, so the animation takes 0.8 seconds.
		gaugeTInv = (gauge > lastGauge ? 1f / (cGaugeTime + (gauge - lastGauge) * cGaugeAddNext) : cGaugeTInv);
		for (var i = 0; i < plateLen; ++i)
		{
			plate = plateSprites[i];
			// Before animating, plates below the old value are shown at full size and the rest are
			// hidden.
			plate.alpha = (i >= lastGauge ? 0 : 1);
			plate.cachedTransform.localScale = Vector3.one;
			plate.cachedGameObject.SetActive(i < lastGauge);
		}
	}

	void Finish()
	{
		lastGauge = gauge;
		normal.SetActive(lastGauge < count * 2);
		skill.SetActive(count <= lastGauge);
	}

	void Update()
	{
		if (gauge == lastGauge)
			return;

		gaugeT = Mathf.Min(1, gaugeT + gaugeTInv * Time.deltaTime);

		if (gauge <= lastGauge)
		{
			// When falling, each plate from the new value up to the old one fades out while
			// growing from scale 1 to 3.
			float scale = GameBattle.GameUtility.EaseOutCubic(gaugeT);
			for (var i = gauge; i < lastGauge; ++i)
			{
				if (plateLen <= i)
					continue;

				plate = plateSprites[i];
				plate.cachedGameObject.SetActive(true);
				plate.alpha = 1 - scale;
				plate.cachedTransform.localScale = Vector3.one * (1 + scale * 2);
			}
		}
		else
		{
			// Converts progress back to seconds. Each later plate starts 0.1 seconds behind the
			// previous one, and a plate whose time is still at or below 0 stays hidden.
			float subGaugeTime = gaugeT * (cGaugeTime + (gauge - lastGauge) * cGaugeAddNext);
			for (var i = lastGauge; i < gauge; ++i)
			{
				if (plateLen <= i)
					continue;

				if (subGaugeTime <= 0)
				{
					plateSprites[i].cachedGameObject.SetActive(false);
				}
				else
				{
					plate = plateSprites[i];
					plate.cachedGameObject.SetActive(true);

					if (cGaugeTime < subGaugeTime)
					{
						plate.alpha = 1;
						plate.cachedTransform.localScale = Vector3.one;
					}
					else
					{
						// Doubling makes the ease run over 0.5 seconds, so the plate fades in
						// while shrinking from scale 3 to 1.
						float scale = GameBattle.GameUtility.EaseOutCubic(subGaugeTime * cGaugeScaleT);
						plate.alpha = scale;
						plate.cachedTransform.localScale = Vector3.one * (3 - 2 * scale);
					}

					subGaugeTime -= cGaugeAddNext;
				}
			}
		}

		if (1 <= gaugeT)
			Finish();
	}

	void SetGauge(UISprite sample, int offset)
	{
		Transform parent = sample.cachedTransform.parent;
		// The sample's local y sets the arc radius.
		float radius = sample.cachedTransform.localPosition.y;

		float split = 1.5f / count;

		float rot;
		Vector2 pos = Vector2.zero;
		UISprite g = null;
		for (var i = count - 1; 0 <= i; --i)
		{
			// The plates spread over 1.5*PI. For count 3, split is 0.5, so the plates sit at
			// -0.75, -0.25 and 0.25 times PI.
			rot = (-1f + split * (i + 0.5f)) * Mathf.PI;
			pos.x = -Mathf.Sin(rot) * radius;
			pos.y = Mathf.Cos(rot) * radius;

			// Index 0 reuses the sample itself and the other indices are clones. All of them start
			// hidden.
			g = plateSprites[offset + i] = (i != 0 ? Instantiate(sample) : sample);
			g.cachedTransform.parent = parent;
			g.cachedTransform.localScale = Vector3.one;
			g.cachedTransform.localRotation = Quaternion.AngleAxis(rot * Mathf.Rad2Deg, Vector3.forward);
			g.cachedTransform.localPosition = pos;

			g.cachedGameObject.SetActive(false);
		}
	}

	void SetPin()
	{
		if (!pinSprite)
			return;

		Transform parent = pinSprite.cachedTransform.parent;

		float split = 1.5f / count;

		float rot;
		Vector2 pos = Vector2.zero;
		UISprite g = null;
		for (var i = count - 1; 0 < i; --i)
		{
			// count-1 pins sit at radius 66 on the boundaries between plates. For count 3 they
			// land at -0.5 and 0 times PI. The pin for i==1 is the original sprite.
			rot = (0.5f - split * i) * Mathf.PI;
			pos.x = -Mathf.Sin(rot) * cPinLength;
			pos.y = Mathf.Cos(rot) * cPinLength;

			g = (i != 1 ? Instantiate(pinSprite) : pinSprite);
			g.cachedTransform.parent = parent;
			g.cachedTransform.localScale = Vector3.one;
			g.cachedTransform.localRotation = Quaternion.AngleAxis(rot * Mathf.Rad2Deg, Vector3.forward);
			g.cachedTransform.localPosition = pos;
		}
	}
}
