using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameBattle;

public class BattleLabelManager : RoutineManagerBase
{
	/// <summary>
	/// Starting counter color for heal labels; when a heal turns into damage,
	/// HealLabel.DamageUpdate blends from this color toward purple.
	/// </summary>
	private static readonly Color healColor = new Color32(0, 246, 180, 255);
	private static readonly Color hitsColor = new Color32(255, 255, 255, 255);

	#region Delegates
	//ラベル生成用デリゲート
	public delegate DamageCountLabel CreateDCLabel(bool idHud);
	/// <summary>
	/// Factory set through SetCreateDCLabelCall and called by the private AddLabel with the queued
	/// HUD flag; it must be set before Update dequeues a label that asks for a text label.
	/// </summary>
	private CreateDCLabel createUICall = null;

	public delegate UISprite CreateDCSprite();
	/// <summary>
	/// Sprite factory set through SetCreateDCSpriteCall; the private AddLabel calls it only when
	/// activateSprite was queued.
	/// </summary>
	private CreateDCSprite createSpriteCall = null;

	public delegate TextureString CreateTextureString(bool idHud);
	/// <summary>
	/// Texture-string factory set through SetCreateTextureStringCall; the private AddLabel calls it
	/// only when activateStrTex was queued.
	/// </summary>
	private CreateTextureString createStrTexCall = null;
	#endregion

	/// <summary>
	/// Rises over the first half and falls back over the second, symmetric about 0.5: t and 1-t
	/// give the same value, and the peak is EaseInQuad(1) at t = 0.5.
	/// </summary>
	public static float EaseRoundQuad(float t)
	{
		return t < 0.5f ? GameUtility.EaseInQuad(t * 2.0f)
				 : GameUtility.EaseInQuad(1.0f - (t - 0.5f) * 2.0f);
	}

	/// <summary>
	/// Quarter sine: 0 at t = 0 and 1 at t = 1, fast at first and slowing toward the end.
	/// </summary>
	public static float EaseSin(float t)
	{
		return Mathf.Sin(t * Mathf.PI * 0.5f);
	}

	/// <summary>
	/// Quarter cosine: 1 at t = 0 and 0 at t = 1; used to shrink an overshoot scale back to its
	/// base.
	/// </summary>
	public static float EaseCos(float t)
	{
		return Mathf.Cos(t * Mathf.PI * 0.5f);
	}

	/// <summary>
	/// Traces one full circle of radius 0.5 centred on (0.5, 0.5) each time t grows by 1, so both
	/// components stay in 0..1; t = 0 gives (0, 0.5).
	/// </summary>
	public static Vector2 EaseRotate(float t)
	{
		float x = -Mathf.Cos(t * 2.0f * Mathf.PI) * 0.5f + 0.5f;
		float y = -Mathf.Sin(t * 2.0f * Mathf.PI) * 0.5f + 0.5f;
		return new Vector2(x, y);
	}

	/// <summary>
	/// Text label only, with a custom outline; the outline is applied only when outlineSize is
	/// positive.
	/// </summary>
	public void AddLabel(BaseLabel label, int frame, int outlineSize)
	{
		AddLabel(label, frame, true, false, false, false, outlineSize);
	}

	/// <summary>
	/// Leaves the outline at the label's default (-1) and creates no texture string.
	/// </summary>
	public void AddLabel(BaseLabel label, int frame, bool activateLabel, bool activateSprite)
	{
		AddLabel(label, frame, activateLabel, activateSprite, false, false, -1);
	}

	public void AddLabel(BaseLabel label, int frame, bool activateLabel, bool activateSprite, bool labelHud)
	{
		AddLabel(label, frame, activateLabel, activateSprite, false, labelHud, -1);
	}

	/// <summary>
	/// Takes a shallow MemberwiseClone, so later changes to the caller's object do not reach the
	/// queued copy. Update builds at most one queued label per tick, so three labels added in one
	/// frame appear over three ticks. A null label is ignored.
	/// </summary>
	public void AddLabel(BaseLabel label, int frame, bool activateLabel, bool activateSprite, bool activateStrTex, bool labelHud, int outlineSize)
	{
		if (label == null) return;
		LabelContains labCon = new LabelContains();
		labCon.label = label.clone;
		labCon.frame = frame;
		labCon.activateLabel = activateLabel;
		labCon.activateSprite = activateSprite;
		labCon.activateStrTex = activateStrTex;
		labCon.labelHud = labelHud;
		labCon.outlineSize = outlineSize;
		nextContains.Enqueue(labCon);
	}

	/// <summary>
	///  ラベルの追加
	///  同じユニークIDとラベルタイプが存在する場合は削除する
	/// </summary>
	private void AddLabel(LabelContains contains)
	{
		if (contains.activateLabel)
		{
			// The new UI object is stored on the clone; from here the label owns it, and
			// BaseLabel.Destroy destroys its GameObject.
			contains.label.label = createUICall(contains.labelHud);
			contains.label.label.cachedGameObject.SetActive(true);
			// Zero and -1 both keep whatever outline the factory produced.
			if (0 < contains.outlineSize)
			{
				contains.label.label.outline = contains.outlineSize;
			}
		}

		if (contains.activateSprite)
		{
			contains.label.sprite = createSpriteCall();
			contains.label.sprite.cachedGameObject.SetActive(true);
		}

		if (contains.activateStrTex)
		{
			contains.label.strTex = createStrTexCall(contains.labelHud);
			contains.label.strTex.cachedGameObject.SetActive(true);
		}

		BaseLabel.LabelType labelType = contains.label.GetLabelType();

		//引数のラベルが既に存在する場合管理から外す・被る位置から消す
		switch (contains.label.GetLabelType())
		{
			case BaseLabel.LabelType.UniqueDamageLabel:
			case BaseLabel.LabelType.UniqueSubDamageLabel:
			case BaseLabel.LabelType.UniqueCriticalDamageLabel:
			case BaseLabel.LabelType.UniqueSubCriticalDamageLabel:
				RemoveUniqueDamageLabelType(contains.label);
				break;
			case BaseLabel.LabelType.ComboLabel:
			case BaseLabel.LabelType.HitsLabel:
				// Every combo or hits label already listed is removed whatever its uniqueId, so
				// only the newest of each of these types is shown.
				for (int i = labels.size - 1; 0 <= i; --i)
				{
					BaseLabel baseLabel = labels[i];
					if (baseLabel.GetLabelType() == labelType)
					{
						labels.RemoveAt(i);
						baseLabel.Destroy();
					}
				}
				break;
			case BaseLabel.LabelType.HealLabel:
				RemoveUniqueHealLabelType(contains.label);
				break;
		}

		// Start runs before frame is set; several Start overrides rewrite toDamage into the
		// difference from fromDamage, so it must run exactly once per label.
		contains.label.Start();

		contains.label.frame = contains.frame;
		contains.label.maxFrame = contains.frame;
		// Example: frame 60 gives maxFrame 60 and invFrame 1/60, then frame becomes 61. Frame 0
		// gives invFrame 0, so progress reads 1 and the label shows its end state for one tick
		// before removal.
		contains.label.invFrame = contains.label.frame > 0 ? 1.0f / contains.label.frame : 0.0f;
		//最初のアップデートでdeltaTime分引かれるので総フレームよりも1フレーム長くなる
		contains.label.frame++;

		labels.Add(contains.label);
	}

	/// <summary>
	///  追加しようとするラベルが既存のラベルと同種の場合レイアウトを変える
	///  引数になるラベルはIsOverrideLabelTypeでチェックされていること
	/// </summary>
	public void RemoveUniqueDamageLabelType(BaseLabel label)
	{
		// Uses the uniqueId only, not the type of the listed label. It stops at the newest listed
		// label with that id that can still pause, releases its hold, and pushes the incoming
		// label 100 units away in a random direction so the two numbers do not overlap.
		if (label is BaseUniqueDamageLabel)
		{
			BaseUniqueDamageLabel addLabel = (BaseUniqueDamageLabel)label;

			for (int i = labels.size - 1; 0 <= i; --i)
			{
				BaseLabel baseLabel = labels[i];
				if (baseLabel.uniqueId == addLabel.uniqueId && baseLabel.enablePause)
				{
					baseLabel.enablePause = false;
					//位置を放射状に飛ばす
					float rand = UnityEngine.Random.value * 2f * Mathf.PI;
					addLabel.labelP.x += Mathf.Sin(rand) * 100.0f;
					addLabel.labelP.y += Mathf.Cos(rand) * 100.0f;
					break;
				}
			}
		}
	}

	/// <summary>
	///  追加しようとしているラベルが回復ならすでに出ている回復とマージする
	/// </summary>
	public void RemoveUniqueHealLabelType(BaseLabel label)
	{
		// An id of 0 means no merging; the heal label simply joins the list.
		if (label.uniqueId == 0) return;

		if (label is HealLabel)
		{
			HealLabel heeal = (label as HealLabel);
			for (int i = labels.size - 1; 0 <= i; --i)
			{
				BaseLabel baseLabel = labels[i];
				if ((baseLabel is HealLabel)
					&& baseLabel.uniqueId == heeal.uniqueId && baseLabel.enablePause)
				{
					// Folds each matching pausable heal label into the incoming one and removes
					// it, so one label shows the combined total for that id.
					heeal.AddHealLabel(baseLabel as HealLabel);
					labels.RemoveAt(i);
					baseLabel.Destroy();
				}
			}
		}
	}

	public void Initialize()
	{

	}

	public void SetCreateDCLabelCall(CreateDCLabel callback)
	{
		createUICall = callback;
	}

	public void SetCreateDCSpriteCall(CreateDCSprite callback)
	{
		createSpriteCall = callback;
	}

	public void SetCreateTextureStringCall(CreateTextureString callback)
	{
		createStrTexCall = callback;
	}

	private Queue<LabelContains> nextContains = new Queue<LabelContains>();
	private BetterList<BaseLabel> labels = new BetterList<BaseLabel>();

	/// <summary>
	/// Per tick: build at most one queued label, then advance every listed label from the end of
	/// the list backward so that RemoveAt does not skip entries.
	/// </summary>
	public void Update()
	{
		if (nextContains.Any())
		{
			AddLabel(nextContains.Dequeue());
		}

		if (labels.size == 0) return;

		// Frames elapsed this tick at the target rate, as a float. Example: deltaTime 0.0333 at a
		// target of 60 gives about 2, so labels keep their duration in seconds when the game runs
		// slow.
		float frameCount = Time.deltaTime * Application.targetFrameRate;

		for (int index = labels.size - 1; 0 <= index; --index)
		{
			BaseLabel label = labels[index];
			// Removal happens on the tick after frame reaches zero, so the last drawn state is the
			// one from the step that used up the frames.
			if (label.frame <= 0)
			{
				labels.RemoveAt(index);
				label.Destroy();
				continue;
			}

			if (label.label != null)
			{
				label.label.UpdateCounter();
			}

			// t is progress before this tick's step and _t is progress after the step of
			// frameCount frames, both in 0..1. Example: maxFrame 60, frame 31 and a step of one
			// frame give t about 0.483 and _t 0.5. IsUpdate uses the pair to check whether the
			// step would cross a stop boundary.
			float t = Mathf.Clamp01(1.0f - label.frame * label.invFrame);
			float _t = 1.0f - Mathf.Clamp01((label.frame - frameCount) * label.invFrame);

			// A label advances unless its IsUpdate reports that this step would cross a stop
			// boundary while pausing is still enabled. Example: HitsLabel ratios sum to 80, and
			// the -1 phase starts at 60/80 = 0.75, so the label holds just before 0.75 until
			// DisablePause clears enablePause.
			if (label.IsUpdate(t, _t) || !label.enablePause)
			{
				label.frame -= frameCount;

				label.Update(_t);
			}
			else
			{
				// While held, frame is left unchanged, so the same t pair is computed again next
				// tick and the label keeps redrawing at that point.
				label.Update(_t);
			}
		}
	}

	/// <summary>
	/// Destroys each label's UI objects, then releases the list.
	/// </summary>
	public void Destroy()
	{
		for (int i = labels.size - 1; 0 <= i; --i)
		{
			labels[i].Destroy();
		}
		labels.Release();
	}

	/// <summary>
	/// A queued request: the cloned label plus the options the private AddLabel applies when Update
	/// dequeues it.
	/// </summary>
	private class LabelContains
	{
		public BaseLabel label;
		public int frame;
		public bool activateLabel = false;
		public bool activateSprite = false;
		public bool activateStrTex = false;
		public bool labelHud = false;
		public int outlineSize = 0;	// -1 ならデフォルト値を使う
	}

	public class DamageParams
	{
		public int fromMainDamage = 0;
		public int toMainDamage = 0;
		/// <summary>
		/// Null when the result has no sub value; the single-value constructor always leaves both
		/// sub fields null.
		/// </summary>
		public int? fromSubDamage = null;
		public int? toSubDamage = null;
		public bool isCritical = false;

		public DamageParams(BattleCompute.DamageResult dr)
		{
			fromMainDamage = dr.mainS;
			toMainDamage = dr.mainE;
			fromSubDamage = dr.subS;
			toSubDamage = dr.subE;
			isCritical = dr.critical;
		}

		public DamageParams(int damage)
		{
			// From and to are equal, so no change is animated.
			toMainDamage = fromMainDamage = damage;
			toSubDamage = fromSubDamage = null;
			isCritical = false;
		}
	}

	/// <summary>
	/// Per-phase output of GetPhaseTimer: times holds each phase's local progress in 0..1, and
	/// inPhase tells whether t lies within that phase, boundaries included.
	/// </summary>
	public class PhaseTimer
	{
		public float[] times;
		public bool[] inPhase;
	}

	public abstract class BaseLabel
	{
		/// <summary>
		///  ラベルの種類を管理する
		/// </summary>
		public enum LabelType
		{
			BaseLabel,
			RiseLabel,
			MissLabel,
			DamageLabel,
			CriticalDamageLabel,
			UniqueDamageLabel,
			UniqueSubDamageLabel,
			UniqueCriticalDamageLabel,
			UniqueSubCriticalDamageLabel,
			HealLabel,
			ComboLabel,
			HitsLabel,
			StatusLabel,
		}

		/// <summary>
		/// Relative phase lengths. Only the magnitudes set the lengths; a negative entry marks a
		/// phase whose start is a stop point for IsStopPhase.
		/// </summary>
		public abstract int[] GetPhaseRatios();
		public abstract LabelType GetLabelType();

		public DamageCountLabel label;
		public UISprite sprite;
		public TextureString strTex;
		public int uniqueId;
		/// <summary>
		/// Frames still to play, as a float because Update subtracts fractional frame counts.
		/// Progress is 1 - frame * invFrame.
		/// </summary>
		public float frame;
		public int maxFrame;
		public float invFrame;
		/// <summary>
		/// While true, the label may hold at a stop boundary. Cleared by DisablePause or when a
		/// newer label with the same uniqueId arrives.
		/// </summary>
		public bool enablePause = true;

		/// <summary>
		/// A shallow copy: referenced objects such as the label, sprite and texture string are
		/// shared with the source until AddLabel assigns new ones.
		/// </summary>
		public BaseLabel clone { get { return this.MemberwiseClone() as BaseLabel; } }

		// アップデート判定
		public abstract bool IsUpdate(float startT, float endT);

		/// <summary>
		/// 開始
		/// </summary>
		public abstract void Start();

		/// <summary>
		/// i = 1へ→ i = 0へ
		/// </summary>
		public abstract void Update(float t);

		/// <summary>
		/// 指定した位相の最大にしたときのフレーム数
		/// </summary>
		public virtual int GetPhaseFrame(int phase)
		{
			// Returns the frame value that puts progress at the start of the given phase; it is 0
			// when there are no ratios.
			int result = 0;
			int[] pr = GetPhaseRatios();
			if (pr.Length > 0)
			{
				int s = 0;
				for (int i = 0; i < pr.Length; ++i)
				{
					s += Mathf.Abs(pr[i]);
				}
				float l = 0f;
				float h = 0f;
				int t = 0;
				for (int i = 0; i < pr.Length; ++i)
				{
					t += Mathf.Abs(pr[i]);
					h = (float)(t) / (float)(s);
					if (i == phase)
					{
						break;
					}
					l = h;
				}
				// Example: UniqueDamageLabel ratios sum to 24, and phase 5 starts at 14/24 of the
				// run. With maxFrame 60, that is (int)35 = 35, so the result is 60 - 35 + 1 = 26.
				// A phase past the end leaves l at 1, and the result is 1.
				result = maxFrame - (int)(maxFrame * l) + 1;
			}
			return result;
		}

		public virtual void Destroy()
		{
			// Unity objects are tested by implicit bool, so a GameObject that was already
			// destroyed is skipped. The fields are nulled afterwards so a second call does
			// nothing.
			if (label) GameObject.Destroy(label.cachedGameObject);
			if (sprite) GameObject.Destroy(sprite.cachedGameObject);
			if (strTex && strTex) GameObject.Destroy(strTex.cachedGameObject);

			label = null;
			sprite = null;
			strTex = null;
		}

		public virtual void SkipPhase()
		{

		}
	}

	//白文字を上に表示させるだけ・単発なのでユニークIDは持たない
	public class RiseLabel : BaseLabel
	{
		public Vector2 labelP = Vector2.zero;
		public float toUp;

		/// <summary>
		/// A single phase with no stop point, so IsUpdate always lets it advance; it rises toUp
		/// units with an ease-out.
		/// </summary>
		public override int[] GetPhaseRatios() { return new int[] { 1 }; }
		public override LabelType GetLabelType() { return LabelType.BaseLabel; }

		public override bool IsUpdate(float startT, float endT) { return true; }

		public override void Start()
		{
			label.cachedTransform.localPosition = labelP;
		}

		public override void Update(float t)
		{
			label.cachedTransform.localPosition = labelP + (Vector2.up * toUp * GameUtility.EaseOutQuad(t));
		}

		public override void Destroy()
		{
			base.Destroy();
		}

		public float GetLabelWidth()
		{
			return label.labelWidth;
		}
	}

	public class MissLabel : RiseLabel
	{
		/// <summary>
		/// The show phase takes the first third and the hide phase the rest. Example: at t = 0.5,
		/// alphaT = 1 and hideT = (0.5 - 1/3) / (2/3) = 0.25.
		/// </summary>
		private static readonly int[] cPhaseRatios = { 1, 2 };
		public override int[] GetPhaseRatios() { return cPhaseRatios; }
		public override LabelType GetLabelType() { return LabelType.RiseLabel; }

		public override bool IsUpdate(float startT, float endT) { return IsStopPhase(startT, endT, GetPhaseRatios()); }

		public override void Start()
		{
			base.Start();

			label.color = new Color(1f, 1f, 1f, 1f);
			label.effectColor = new Color(0f, 0f, 0f, 0.5f);
			label.text = "Miss";
		}

		public override void Update(float t)
		{
			PhaseTimer pt = GetPhaseTimer(t, GetPhaseRatios());
			float alphaT = pt.times[0];
			float hideT = pt.times[1];

			// Drifts right by up to 0.2 * toUp while rising; EaseCos(hideT) and alphaT * hideA
			// shape the climb and the fade.
			Vector2 right = Vector2.right * t * toUp * 0.2f;
			Vector2 down = Vector2.up * toUp;
			Vector2 position =
					labelP + right - down;

			Vector2 shownLpos = Vector2.up * toUp * EaseSin(alphaT) * 0.5f;
			float alpha = alphaT;

			Vector2 hideLpos = Vector2.up * toUp * EaseCos(hideT);
			float hideA = 1.0f - hideT;
			label.color = new Color(label.color.r, label.color.g, label.color.b, alpha * hideA);
			label.cachedTransform.localPosition = position + shownLpos + hideLpos;
		}
	}

	public class DamageLabel : RiseLabel
	{
		public int fromDamage;
		public int toDamage;
		public Color color = GameUtility.cPurple;
		public int? renderQueue = null;
		public float rootScale = 0.9f;

		/// <summary>
		/// Picked by the sign of toDamage after Start has turned it into a difference. In the base
		/// set, phases 3 and 4 have zero length at 6/12 = 0.5, so heightT jumps from 0 to 1 there.
		/// </summary>
		private static readonly int[] cPhaseRatios = { 2, 2, 2, 0, 0, 6 };
		private static readonly int[] cIncPhaseRatios = { 2, 2, 4, 2, 4, 6 };
		private static readonly int[] cDecPhaseRatios = { 2, 2, 4, 4, 0, 6 };
		public override int[] GetPhaseRatios()
		{
			return toDamage > 0 ? cIncPhaseRatios : toDamage < 0 ? cDecPhaseRatios : cPhaseRatios;
		}
		public override LabelType GetLabelType() { return LabelType.DamageLabel; }

		public override bool IsUpdate(float startT, float endT) { return IsStopPhase(startT, endT, GetPhaseRatios()); }


		public override void Start()
		{
			label.color = color;
			label.counter = fromDamage;
			if (renderQueue.HasValue)
			{
				label.startRenderQueue = renderQueue.Value;
			}
			// The angle argument only moves along the circle, so each axis gets an offset between
			// 0 and 30 units.
			labelP += EaseRotate(UnityEngine.Random.Range(0f, 360f)) * 30.0f;
			// From here on toDamage is the change to show. Example: from 100, to 150 gives 50; the
			// counter climbs 0 to 100 in phase 0, then adds 0 to 50 in phase 3.
			toDamage -= fromDamage;
		}

		public override void Update(float t)
		{
			PhaseTimer pt = GetPhaseTimer(t, GetPhaseRatios());
			float showT = pt.times[0];
			float updateT = pt.times[1];
			float heightT = pt.times[3];
			float moveT = pt.times[5];
			bool heightP = pt.inPhase[3];

			int shownCounter = (int)(fromDamage * Mathf.Clamp01(showT));
			float shownScale = 1.0f + EaseCos(showT);
			float update = 1.0f + GameUtility.EaseCircle(updateT) * 0.1f;
			int heightCounter = (int)(toDamage * Mathf.Clamp01(heightT));
			Color heightColor = color;
			float heightScale = 1.0f;
			// A decrease greys the label and drops it by half of toUp; an increase yellows it and,
			// while in phase 3, adds up to 0.5 extra scale.
			if (toDamage < 0)
			{
				heightColor = Color.Lerp(color, Color.gray, heightT);
			}
			else if (toDamage > 0)
			{
				heightColor = Color.Lerp(color, Color.yellow, heightT);
				heightScale = 1.0f + EaseCos(heightT) * (heightP ? 0.5f : 0.0f);
			}
			Vector2 heightPosition;
			if (toDamage < 0)
			{
				heightPosition = labelP + (Vector2.down * toUp) * GameUtility.EaseOutQuad(moveT) * 0.5f;
			}
			else
			{
				heightPosition = labelP + (Vector2.up * toUp) * GameUtility.EaseOutQuad(moveT);
			}

			heightColor.a = 1.0f - moveT;
			label.color = heightColor;
			label.counter = shownCounter + heightCounter;
			label.cachedTransform.localPosition = heightPosition;
			label.cachedTransform.localScale = Vector3.one * rootScale * shownScale * update * heightScale;
		}
	}

	/// <summary>
	///  ダメージラベルのベースクラス
	///  一意な存在として生成・追加した数値を足していく
	/// </summary>
	public abstract class BaseUniqueDamageLabel : RiseLabel
	{
		public int fromDamage;
		public int toDamage;
		public bool isAdd;

		public abstract bool IsOverrideLabelType(LabelType labelType);

		// 追加したことを記録する
		public void AddDamage(BaseLabel label)
		{
			if (label is BaseUniqueDamageLabel)
			{
				BaseUniqueDamageLabel addLabel = (BaseUniqueDamageLabel)label;
				int d = addLabel.fromDamage + addLabel.toDamage;
				fromDamage = d;
				toDamage += d;
				isAdd = true;
			}
		}
	}

	public class UniqueDamageLabel : BaseUniqueDamageLabel
	{
		public Color color = Color.red;
		public float rootScale = 1f;

		/// <summary>
		/// The second set opens phase 3 for a changed value and removes the final phase, keeping
		/// the same total of 24.
		/// </summary>
		private static readonly int[] cPhaseRatios = { 2, 2, 2, 0, 8, 6, 4 };
		private static readonly int[] cDiffPhaseRatios = { 2, 2, 2, 4, 8, 6, 0 };
		public override int[] GetPhaseRatios() { return toDamage != 0 ? cDiffPhaseRatios : cPhaseRatios; }
		public override LabelType GetLabelType() { return LabelType.UniqueDamageLabel; }
		public override bool IsOverrideLabelType(LabelType labelType)
		{
			switch (labelType)
			{
				case LabelType.UniqueDamageLabel:
				case LabelType.UniqueCriticalDamageLabel:
					return true;
			}
			return false;
		}

		public override bool IsUpdate(float startT, float endT) { return IsStopPhase(startT, endT, GetPhaseRatios()); }


		public override void Start()
		{
			// label.color gets the field's starting red. The field is then replaced by a color
			// chosen from the sign of the difference, and Update draws with the replaced value.
			label.color = color;
			label.counter = fromDamage;
			toDamage -= fromDamage;
			if (toDamage > 0)
			{
				color = GameUtility.cDamageTColor;
				rootScale = 1f;
			}
			else if (toDamage < 0)
			{
				color = GameUtility.cDamageRColor;
				rootScale = 0.8f;
			}
			else
			{
				color = GameUtility.cDamageNColor;
				rootScale = 0.9f;
			}
		}

		public override void Update(float t)
		{
			PhaseTimer pt = GetPhaseTimer(t, GetPhaseRatios());
			float showT = pt.times[0];
			float updateT = pt.times[1];
			float heightT = pt.times[3];
			float moveT = pt.times[5];
			bool heightP = pt.inPhase[3];

			// The counter counts up to fromDamage in phase 0, then adds the difference in phase 3
			// for the sum shown.
			int shownCounter = (int)(fromDamage * Mathf.Clamp01(showT));
			float shownScale = 1.0f + EaseCos(showT);
			float update = 1.0f + GameUtility.EaseCircle(updateT) * 0.1f;
			int heightCounter = (int)(toDamage * Mathf.Clamp01(heightT));

			Color heightColor = color;
			float heightScale = 1.0f + EaseCos(heightT) * (heightP ? 0.4f : 0.0f);

			Vector2 heightPosition = labelP + (Vector2.up * toUp) * GameUtility.EaseOutQuad(moveT);

			heightColor.a = 1.0f - moveT;
			label.color = heightColor;
			label.counter = shownCounter + heightCounter;
			label.cachedTransform.localPosition = heightPosition;
			label.cachedTransform.localScale = Vector3.one * rootScale * shownScale * update * heightScale;
		}

		public override void SkipPhase()
		{
			// Jumps to the rise-and-fade phase. With the base ratios and maxFrame 60, frame
			// becomes 26, as traced in GetPhaseFrame.
			frame = GetPhaseFrame(5);
		}
	}

	public class UniqueSubDamageLabel : UniqueDamageLabel
	{
		public override LabelType GetLabelType() { return LabelType.UniqueSubDamageLabel; }

		public override bool IsOverrideLabelType(LabelType labelType)
		{
			switch (labelType)
			{
				case LabelType.UniqueSubDamageLabel:
				case LabelType.UniqueSubCriticalDamageLabel:
					return true;
			}
			return false;
		}
	}

	public class UniqueCriticalDamageLabel : BaseUniqueDamageLabel
	{
		public Color color = Color.red;
		public float rootScale = 1f;

		/// <summary>
		/// Phases: slam-in scale, hold, swing to the new value, hold, rise and fade. A zero
		/// difference removes the swing phase.
		/// </summary>
		private static readonly int[] cPhaseRatios = { 4, 5, 0, 5, 6 };
		private static readonly int[] cDiffPhaseRatios = { 4, 3, 4, 3, 6 };
		public override int[] GetPhaseRatios() { return toDamage != 0 ? cDiffPhaseRatios : cPhaseRatios; }
		public override LabelType GetLabelType() { return LabelType.UniqueCriticalDamageLabel; }
		public override bool IsOverrideLabelType(LabelType labelType)
		{
			switch (labelType)
			{
				case LabelType.UniqueDamageLabel:
				case LabelType.UniqueCriticalDamageLabel:
					return true;
			}
			return false;
		}

		public override bool IsUpdate(float startT, float endT) { return IsStopPhase(startT, endT, GetPhaseRatios()); }


		public override void Start()
		{
			label.color = color;
			label.counter = fromDamage;
			toDamage -= fromDamage;
			if (toDamage > 0)
			{
				color = GameUtility.cDamageTColor;
			}
			else if (toDamage < 0)
			{
				color = GameUtility.cDamageRColor;
			}
			else
			{
				color = GameUtility.cDamageNColor;
			}

			// The critical texture sits 70 units above the number and at z -1.
			if (strTex && strTex)
			{
				strTex.fileName = "critical_txt";
				strTex.SetTexture(ResourceManager.ShaderFormat.RGBA);
				strTex.cachedTransform.localPosition = new Vector3(labelP.x, labelP.y + 70.0f, -1.0f);
			}
		}

		public override void Update(float t)
		{
			PhaseTimer pt = GetPhaseTimer(t, GetPhaseRatios());
			float sliceT = pt.times[0];
			float swingT = pt.times[2];
			float toUpT = GameUtility.EaseOutQuad(pt.times[4]);
			// Scales from 3 down to 0.8 during phase 0; when the value changes, the swing phase
			// then eases it to 0.7 for a decrease or 0.9 for an increase.
			float shownScale = GameUtility.Lerp(3.0f, 0.8f, sliceT);

			int heightCounter = (int)(toDamage * Mathf.Clamp01(swingT));
			if (0.0f < swingT)
			{
				if (toDamage < 0)
				{
					shownScale = GameUtility.Lerp(0.8f, 0.7f, GameUtility.EaseInBack(Mathf.Clamp01(swingT)));
				}
				else if (toDamage > 0)
				{
					shownScale = GameUtility.Lerp(0.8f, 0.9f, GameUtility.EaseOutBack(Mathf.Clamp01(swingT)));
				}
			}

			Vector2 toUpPosition = labelP + (Vector2.up * toUp) * toUpT;
			// Writes alpha into the color field itself, so the fade is kept between frames.
			color.a = 1.0f - toUpT;
			label.color = color;
			label.counter = fromDamage + heightCounter;
			label.cachedTransform.localScale = Vector3.one * (shownScale * rootScale);
			label.cachedTransform.localPosition = toUpPosition;
			label.cachedTransform.localRotation = UnityEngine.Quaternion.identity;

			if (strTex && strTex)
			{
				float critical_txt_shownScale = 1.0f + EaseCos(sliceT) * 0.5f;
				float critical_txt_alpha = 1.0f - toUpT;
				strTex.color = new Color(1.0f, 1.0f, 1.0f, critical_txt_alpha);
				strTex.cachedTransform.localScale = Vector3.one * critical_txt_shownScale;
			}
		}
	}

	public class UniqueSubCriticalDamageLabel : UniqueCriticalDamageLabel
	{
		public override LabelType GetLabelType() { return LabelType.UniqueSubCriticalDamageLabel; }

		public override bool IsOverrideLabelType(LabelType labelType)
		{
			switch (labelType)
			{
				case LabelType.UniqueSubDamageLabel:
				case LabelType.UniqueSubCriticalDamageLabel:
					return true;
			}
			return false;
		}
	}

	/// <summary>
	///  回復ラベル
	/// </summary>
	public class HealLabel : RiseLabel
	{
		public int heal;
		public int damage;
		public int renderQueue;

		/// <summary>
		/// Damage uses a longer middle phase and a twice-as-long final phase (1:3:12 against
		/// 1:1:6).
		/// </summary>
		private static readonly int[] cHealRatios = { 1, 1, 6 };
		private static readonly int[] cDamageRatios = { 1, 3, 12 };
		public override int[] GetPhaseRatios() {
			return !isDamage ? cHealRatios : cDamageRatios;
		}
		public override LabelType GetLabelType() { return LabelType.HealLabel; }

		private bool isDamage
		{
			get
			{
				// A label counts as damage once its damage is positive; result is then -damage,
				// otherwise heal.
				return 0 < damage;
			}
		}

		private int result
		{
			get
			{
				return isDamage ? -damage : heal;
			}
		}

		/// <summary>
		/// Same kind: heal and damage are summed. Mixed kinds net out. Example: this heals 30 and
		/// the other deals 50 damage, so t = -20; heal becomes the other's heal (0) and damage
		/// becomes 20, which makes this a damage label.
		/// </summary>
		public void AddHealLabel(HealLabel other)
		{
			if (other == null) return;
			if (isDamage == other.isDamage)
			{
				heal += other.heal;
				damage += other.damage;
				return;
			}
			else
			{
				int t = result + other.result;
				if (0 <= t)
				{
					heal = t;
					damage = 0;
				}
				else
				{
					heal = isDamage ? heal : other.heal;
					damage = -t;
				}
			}
		}

		public override bool IsUpdate(float startT, float endT) { return IsStopPhase(startT, endT, GetPhaseRatios()); }

		public override void Start()
		{
			base.Start();

			label.counter = heal;
			label.color = BattleLabelManager.healColor;
			label.startRenderQueue = renderQueue;
		}

		public override void Update(float t)
		{
			if (isDamage)
			{
				DamageUpdate(t);
			}
			else
			{
				NormalUpdate(t);
			}
		}

		private void DamageUpdate(float t)
		{
			PhaseTimer pt = GetPhaseTimer(t, cDamageRatios);
			float alphaT = pt.times[0];
			float resultT = pt.times[2];

			// The counter moves from heal to -damage over the first half of the last phase; its
			// absolute value is shown.
			float counterT = Mathf.Clamp01(resultT * 2.0f);
			bool shakeP = pt.inPhase[2];
			// Stays 1 until resultT reaches 0.75, then falls to 0 at 1; it scales both the shake
			// and the alpha, so the label fades out at the end.
			float shakeT = Mathf.Clamp01(1.0f - (resultT - 0.75f) * 4.0f);

			int counter = (int)Mathf.Abs(Mathf.Lerp(heal, -damage, counterT));
			float rootScale = 0.8f + EaseSin(alphaT) * 0.2f;
			Color counterColor = Color.Lerp(BattleLabelManager.healColor, GameUtility.cPurple, counterT);
			float shakeRate = toUp * (shakeP ? (UnityEngine.Random.value * 0.25f) : 0.0f) * shakeT;
			Vector2 position = labelP + (Vector2.up * (toUp * GameUtility.EaseOutQuad(1f - resultT))) + (Vector2.right * shakeRate);

			Color color = new Color(counterColor.r, counterColor.g, counterColor.b, shakeT * alphaT);
			label.color = color;
			label.counter = counter;
			label.cachedTransform.localPosition = position;
			label.cachedTransform.localScale = Vector3.one * rootScale;
		}

		private void NormalUpdate(float t)
		{
			PhaseTimer pt = GetPhaseTimer(t, cHealRatios);
			float shownT = pt.times[0];
			float fadeT = pt.times[2];

			// Counts up to heal in phase 0, then rises, grows slightly and fades in phase 2.
			int shownCounter = (int)(heal * Mathf.Clamp01(shownT));
			float shownRootScale = 0.8f + EaseSin(shownT) * 0.2f;
			float fadeScale = 1.0f + GameUtility.EaseCircle(fadeT) * 0.1f;
			Vector2 fadeLabelPos = labelP + (Vector2.up * toUp) * GameUtility.EaseOutQuad(fadeT);

			Color color = label.color;
			color = new Color(color.r, label.color.g, label.color.b, (1.0f - fadeT));
			label.color = color;
			label.counter = shownCounter;
			label.cachedTransform.localPosition = fadeLabelPos;
			label.cachedTransform.localScale = Vector3.one * shownRootScale * fadeScale;
		}
	}

	/// <summary>
	///  コンボの継続を表すラベル
	/// </summary>
	public class HitsLabel : RiseLabel
	{
		public int hits;
		public Vector2 spriteP = Vector2.zero;

		/// <summary>
		/// Sum 80. The -1 phase makes the label hold at 0.75 until pausing is disabled; phases 4
		/// and 5 then pulse the Hits texture.
		/// </summary>
		private static readonly int[] cPhaseRatios = { 1, 9, 50, -1, 1, 9, 9 };
		public override int[] GetPhaseRatios() { return cPhaseRatios; }
		public override LabelType GetLabelType() { return LabelType.HitsLabel; }

		public override bool IsUpdate(float startT, float endT) { return IsStopPhase(startT, endT, GetPhaseRatios()); }

		public override void Start()
		{
			base.Start();

			label.counter = hits;
			label.color = BattleLabelManager.hitsColor;
			label.countSet = false;
			strTex.fileName = "ani_Hits";
			strTex.SetTexture(ResourceManager.ShaderFormat.RGBA);
			label.cachedTransform.localPosition = labelP;
			strTex.cachedTransform.localPosition = spriteP;
		}

		public override void Update(float t)
		{
			PhaseTimer pt = GetPhaseTimer(t, GetPhaseRatios());
			float labAlphaT = pt.times[0];
			float labHideT = pt.times[1];
			float spriteHideT = pt.times[4];
			float spriteAlphaT = pt.times[5];

			// Shifts left by half the label width so the number is centred on labelP.x.
			Vector2 labPosition = new Vector2(labelP.x - GetLabelWidth() * 0.5f, labelP.y);

			float alphaLab = EaseSin(labAlphaT);
			float hideLab = EaseCos(labHideT);
			float alphaSpr = EaseSin(spriteHideT);
			float hideSpr = EaseCos(spriteAlphaT);
			// Only Y is stretched: the number pops up to 2.1 in phases 0 and 1, and both number
			// and texture add up to 2 during phases 4 and 5.
			Vector3 labScale =
					new Vector3(1.0f
							, (1f
									+ (alphaLab * hideLab * 1.1f))
									+ (alphaSpr * hideSpr * 2.0f)
							, 1.0f);
			Vector3 sprScale =
					new Vector3(1.0f
							, 1f + (alphaSpr * hideSpr * 2.0f)
							, 1.0f);

			label.cachedTransform.localPosition = labPosition;
			label.cachedTransform.localScale = labScale;
			strTex.cachedTransform.localScale = sprScale;
		}

		public override void Destroy()
		{
			base.Destroy();
		}

		public override void SkipPhase()
		{
			// Jumps past the hold. With maxFrame 80, the phase 4 start is 61/80, so frame becomes
			// 80 - 61 + 1 = 20.
			frame = GetPhaseFrame(4);
		}
	}

	public class StatusLabel : RiseLabel
	{
		public string text = string.Empty;
		public override BaseLabel.LabelType GetLabelType() { return BaseLabel.LabelType.StatusLabel; }

		/// <summary>
		/// No phase ratios or IsUpdate are defined here, so the RiseLabel versions apply: a plain
		/// rise at 0.6 scale with the given text.
		/// </summary>
		public override void Start()
		{
			base.Start();

			label.color = new Color(1, 1, 1, 1);
			label.effectColor = new Color(0, 0, 0, 1);
			label.text = text;
			label.cachedTransform.localScale = Vector3.one * 0.6f;
		}
	}

	/// <summary>
	/// Splits 0..1 into consecutive spans by the magnitudes of the ratios. Example: {1, 2} gives
	/// spans 0..1/3 and 1/3..1, and t = 0.5 yields times {1, 0.25}.
	/// </summary>
	private static PhaseTimer GetPhaseTimer(float t, int[] phaseRatios)
	{
		PhaseTimer result = new PhaseTimer();
		List<float> lt = new List<float>();
		List<bool> lp = new List<bool>();
		int l = phaseRatios.Length;
		if (l > 0)
		{
			int s = 0;
			for (int i = 0; i < l; ++i)
			{
				s += Mathf.Abs(phaseRatios[i]);
			}
			float low = 0f;
			float high = 0f;
			int c = 0;
			float r = 1f / (float)(s);
			for (int i = 0; i < l; ++i)
			{
				c += Mathf.Abs(phaseRatios[i]);
				high = (float)(c) * r;
				lt.Add(CalculatePhaseT(t, low, high));
				// Both ends are inclusive, so at a shared boundary two neighbouring phases report
				// inPhase true.
				lp.Add(t >= low && t <= high);
				low = high;
			}
		}
		result.times = lt.ToArray();
		result.inPhase = lp.ToArray();
		return result;
	}

	/// <summary>
	/// Returns false only when the step from startT to endT reaches the start of a negative-ratio
	/// phase from below; that result makes Update hold the label.
	/// </summary>
	private static bool IsStopPhase(float startT, float endT, int[] phaseRatios)
	{
		int l = phaseRatios.Length;
		if (l > 0)
		{
			int s = 0;
			for (int i = 0; i < l; ++i)
			{
				s += Mathf.Abs(phaseRatios[i]);
			}
			float low = 0f;
			float high = 0f;
			int c = 0;
			for (int i = 0; i < l; ++i)
			{
				c += Mathf.Abs(phaseRatios[i]);
				high = (float)(c) / (float)(s);
				if (phaseRatios[i] < 0f && startT < low && endT >= low)
				{
					return false;
				}
				low = high;
			}
		}
		return true;
	}

	private static float CalculatePhaseT(float t, float startT, float endT)
	{
		// A zero-length phase acts as a step: 0 before its point and 1 from it on.
		if (endT - startT == 0f)
		{
			return endT <= t ? 1.0f : 0.0f;
		}
		return Mathf.Clamp01((t - startT) / (endT - startT));
	}

	// 被弾判定無効化
	// LabelType でまとめて無効にする
	public void DisablePause(BaseLabel.LabelType labelType)
	{
		// Clears enablePause on every listed label of the given type, so each one runs through its
		// stop points.
		foreach (var l in labels)
		{
			if (l.GetLabelType() == labelType)
				l.enablePause = false;
		}
	}

	// 被弾判定無効化
	// ダメージ用のラベルを一括で無効にする
	public void DisablePause()
	{
		// Releases the hold on all unique damage, combo and hits labels at once.
		foreach (var l in labels)
		{
			switch (l.GetLabelType())
			{
				case BaseLabel.LabelType.UniqueDamageLabel:
				case BaseLabel.LabelType.UniqueSubDamageLabel:
				case BaseLabel.LabelType.UniqueCriticalDamageLabel:
				case BaseLabel.LabelType.UniqueSubCriticalDamageLabel:
				case BaseLabel.LabelType.ComboLabel:
				case BaseLabel.LabelType.HitsLabel:
					l.enablePause = false;
					break;
			}
		}
	}

	//	フェイズのスキップ
	// 本来ならフェイズタイマー側で処理するべきだが
	public void SkipPhase()
	{
		// Forwards only to labels whose type is ComboLabel; labels of other types keep their
		// timing.
		foreach (var l in labels)
		{
			switch (l.GetLabelType())
			{
				case BaseLabel.LabelType.ComboLabel:
					l.SkipPhase();
					break;
			}
		}
	}
}
