/*
 * Drives one battle unit's sprite animation, its effect layers, its facing and its state tinting,
 * on top of the base sprite controller. Making builds AnimRef records from a
 * UnitSpriteCreate.MadeInfo, hides the "_change" parts and then calls SetNode. Making must run
 * after the root is set, because both read root.partList. Each Play* method sends its AnimRef
 * through PlayAnimation, which picks the left or right clip, starts the player, replaces any
 * attached effects and records the last animation. Each frame, Update handles mirroring,
 * BattleUpdate handles the return to stand and the colour state bits, and BattleLateUpdate pins an
 * attached unit to its host's attach part.
 */
using System.Collections.Generic;
using GameBattle;
using SpriteStudioForUnity;
using UnityEngine;
using UObject = UnityEngine.Object;

/// <summary>
/// スプライトのコントローラー
/// （ユニット用）
/// </summary>
public class SpriteUnitController : SpriteController
{
	/// <summary>
	/// A part whose name contains this marker is an alternate part: Making hides it, and ChangeNode
	/// swaps it with the part of the same name without the marker.
	/// </summary>
	private const string cChangeParts = "_change";

	#region カットイン用のアイコン情報
	/// <summary>
	/// Cut-in textures, copied from the made info in Making and cleared in OnDestroy.
	/// </summary>
	private Texture2D _cutInIcon = null, _rareCutInIcon = null;
	public Texture2D cutInIcon { get { return this._cutInIcon; } }
	public Texture2D rareCutInIcon { get { return this._rareCutInIcon; } }
	#endregion

	#region 連携アイコン情報
	/// <summary>
	/// Chain icon, set in Making and cleared in OnDestroy.
	/// </summary>
	private Texture2D _chainIcon = null;
	public Texture2D chainIcon { get { return this._chainIcon; } }
	#endregion

	#region アニメーション情報
	/// <summary>
	/// One playable motion: a right and a left clip, a label range or time range, a play count, and
	/// optional effect settings. The owner field is written by PlayAnimation, and the
	/// direction-dependent getters read it.
	/// </summary>
	public class AnimRef
	{
		public SpriteUnitController owner;

		/// <summary>アニメーション</summary>
		public SSTRData animation_l, animation_r;

		/// <summary>再生開始ラベル</summary>
		public string start;

		/// <summary>再生終了ラベル</summary>
		public string end;

		/// <summary>再生回数</summary>
		public int playCount;

		/// <summary>エフェクトアニメ使うかどうか</summary>
		public bool useEf;

		/// <summary>エフェクトアニメの名称</summary>
		public string ef;

		/// <summary>エフェクトの別途移動を行うかどうか</summary>
		public bool makeMotion;

		/// <summary>ヒットをラベルから判定</summary>
		public bool endSelect;

		/// <summary>ヒットの判定を行うラベル</summary>
		public string endLabel;

		/// <summary>アニメーションにラベルがあるかどうか</summary>
		public bool multiLabel;

		/// <summary>再生設定を使うかどうか</summary>
		public bool playSetting;

		/// <summary>再生開始</summary>
		public float startT;

		/// <summary>再生終了</summary>
		public float endT = 1.0f;

		/// <summary>
		/// One clip is used for both directions, with no labels and a play count of 0.
		/// </summary>
		public AnimRef(SSTRData anim)
			: this(anim, anim, null, null, 0) { }
		public AnimRef(SSTRData anim, string start, string end, int playCount)
			: this(anim, anim, start, end, playCount) { }
		/// <summary>
		/// The first clip is the right one and the second is the left one. GetExAnimRef passes them
		/// in that order.
		/// </summary>
		public AnimRef(SSTRData anim_r, SSTRData anim_l, string start, string end, int playCount)
		{
			this.animation_l = anim_l;
			this.animation_r = anim_r;
			this.start = start;
			this.end = end;
			this.playCount = playCount;

			// multiLabel is taken from the left clip when there is one, and from the right clip
			// otherwise. If both clips are null, it stays false.
			if (this.animation_l)
				this.multiLabel = 0 < this.animation_l.labels.Length;
			else if (this.animation_r)
				this.multiLabel = 0 < this.animation_r.labels.Length;
		}

		/// <summary>アニメーション</summary>
		public SSTRData animation
		{
			// Returns the right clip when the owner's reverse flag differs from the global mirror
			// flag, and the left clip otherwise. Example: reverse true with mirrorWorld true gives
			// the left clip. Without an owner it returns the left clip.
			get { return (!this.owner) ? this.animation_l : ((this.owner.reverse ^ GameUtility.mirrorWorld) ? this.animation_r : this.animation_l); }
		}

		/// <summary>
		/// Same choice as animation but ignores the mirror flag. Hit counts and the end-label
		/// lookup use this getter.
		/// </summary>
		public SSTRData simpleAnimation { get { return (!this.owner) ? this.animation_l : (this.owner.reverse ? this.animation_r : this.animation_l); } }

		/// <summary>エフェクトのアニメ名称</summary>
		public string efLR
		{
			// Builds the effect name by adding "R" or "L" under the same rule as animation.
			// PlayAnimation also adds "M" or "B" to this name for the extra layers.
			get { return (!this.owner) ? this.ef + "L" : ((this.owner.reverse ^ GameUtility.mirrorWorld) ? this.ef + "R" : this.ef + "L"); }
		}
		/// <summary>アニメーションに登録されたラベル</summary>
		public SSTRData.LabelData[] labels { get { SSTRData anim = this.animation; return (anim == null) ? null : anim.labels; } }
		/// <summary>ラベル指定を時間指定に変換</summary>
		public void GetTime(out float startTime, out float endTime)
		{
			// Labels come from the direction-dependent clip, so the result can change when the
			// facing changes.
			SSTRData.LabelData[] ls = this.labels;
			if (ls == null)
			{
				// With no clip there is nothing to time, so a tiny 0 to 0.01 range is returned.
				startTime = 0.0f;
				endTime = 0.01f;
				return;
			}

			startTime = this.GetLabelTime(this.start, ls);
			endTime = this.GetLabelTime(this.end, ls);

			// A start label that is not found means playback starts at 0. An end label that is not
			// found means it runs to the clip length. Example: start "Start" at 0.5 and end ""
			// gives 0.5 to length.
			if (startTime < 0.0f) startTime = 0.0f;
			if (endTime < 0.0f) endTime = this.animation.length;
		}
		/// <summary>
		/// Matches labels without regard to case and returns the first hit's time, or -1 when no
		/// label matches.
		/// </summary>
		private float GetLabelTime(string text, SSTRData.LabelData[] ls)
		{
			foreach (SSTRData.LabelData l in ls)
			{
				if (l.label.ToLower() == text.ToLower())
					return l.time;
			}
			return -1.0f;
		}
		/// <summary>
		/// True when the two directions use different clips. Making uses this to decide whether
		/// flipping needs the UV shift, and Update uses it to decide whether to swap the clip.
		/// </summary>
		public bool isChangeAnimation() { return this.animation_r != this.animation_l; }
		/// <summary>
		/// Reads the per-clip user settings and counts the hits between the start and end labels.
		/// It returns 0 when the clip has no settings.
		/// </summary>
		public int GetHitCount()
		{
			SSTRData anim = this.simpleAnimation;
			SpriteUserSettingManager.UserDataDetail detail = SpriteUserSettingManager.GetUserDataDetail(anim);
			return detail == null ? 0 : detail.GetLabelHitCount(this.start, this.end);
		}

		/// <summary>
		/// Sets the range around the clip's last label. If that label lies more than 0.06666667
		/// before the clip's end, play from the label to the end. Otherwise play from the beginning
		/// up to the label. Example: a label at 1.0 in a 1.5 clip plays 1.0 to the end, and a label
		/// at 1.45 plays the start to 1.45. With no labels, both range ends are cleared.
		/// </summary>
		public void SetEndLabelStart()
		{
			SSTRData anim = this.simpleAnimation;
			SSTRData.LabelData label = GetLabelEnd(anim);

			if (label == null)
				this.start = this.end = string.Empty;
			else if (label.time + 0.06666667f < anim.length)
			{
				this.start = label.label;
				this.end = string.Empty;
			}
			else
			{
				this.start = string.Empty;
				this.end = label.label;
			}
		}

		/// <summary>
		/// Scans from the last index down and replaces the result only on a strictly greater time,
		/// so on ties the label with the higher index wins.
		/// </summary>
		private static SSTRData.LabelData GetLabelEnd(SSTRData anim)
		{
			if (anim == null)
				return null;
			SSTRData.LabelData[] labels = anim.labels;

			float maxTime = -1.0f;
			SSTRData.LabelData r = null;
			for (int i = labels.Length - 1; 0 <= i; --i)
			{
				if (maxTime < labels[i].time)
				{
					r = labels[i];
					maxTime = r.time;
				}
			}
			return r;
		}
		/// <summary>
		/// Clears any time range and moves endLabel to the next label, wrapping around. Example:
		/// with labels A, B, C, an empty endLabel becomes A, and C becomes A. If endLabel is not
		/// found among the labels, it is left unchanged.
		/// </summary>
		public void EndLabelSetToNext()
		{
			this.startT = 0.0f;
			this.endT = 1.0f;

			SSTRData.LabelData[] lables = this.labels;
			if (lables == null)
				return;
			int num = lables.Length;
			if (num == 0)
				return;

			if (string.IsNullOrEmpty(endLabel))
			{
				this.endLabel = lables[0].label;
				return;
			}
			for (int i = 0; i < num; ++i)
			{
				if (string.Compare(lables[i].label, this.endLabel, true) == 0)
				{
					this.endLabel = lables[(i + 1) % num].label;
					break;
				}
			}
		}
		/// <summary>
		/// Sets the range to run from the beginning to the first label, or the whole clip when
		/// there are no labels.
		/// </summary>
		public void SetLabelToFirst()
		{
			this.start = string.Empty;
			SSTRData.LabelData[] lables = this.labels;
			if (lables == null || lables.Length == 0)
				this.end = string.Empty;
			else
				this.end = lables[0].label;
		}
		/// <summary>
		/// Turns endLabel into a range that ends at it and starts at the label before it. Example:
		/// with labels A, B, C and endLabel B, the range is A to B. When endLabel is A, missing or
		/// null, the range is from the beginning to A. PlayAnimation calls this for AnimRefs with
		/// endSelect set; Making sets endSelect on hit, so each PlayHit() call steps through hit's
		/// label segments.
		/// </summary>
		public void ChangeEndLabel()
		{
			SSTRData.LabelData[] lables = this.labels;
			if (lables == null)
				return;
			int num = lables.Length;
			if (num == 0)
				return;
			int ns = -1;
			if (this.endLabel != null)
			{
				for (int n = 0; n < num; ++n)
				{
					if (string.Compare(lables[n].label, this.endLabel, true) == 0)
					{
						ns = n;
						break;
					}
				}
			}
			if (ns <= 0)
			{
				this.start = string.Empty;
				this.end = lables[0].label;
			}
			else
			{
				this.start = lables[ns - 1].label;
				this.end = lables[ns].label;
			}
		}
	}
	#endregion

	/// <summary>
	/// The motion set built by Making. Any of these can be null when the made info has no entry for
	/// it, and PlayAnimation then does nothing.
	/// </summary>
	AnimRef mount, stand, moveS, moveU, moveE, attack, attackC, hit, chain;
	/// <summary>
	/// When set, BattleUpdate switches to the stand motion once the player stops.
	/// </summary>
	bool lastStand;

	/// <summary>
	/// The ex wait and skill motions. exStd and useEx point at whichever entries SetExIndex chose.
	/// </summary>
	AnimRef useEx, exStd, exStand, exSStand, exFake;
	AnimRef[] ex;

	/// <summary>
	/// The last AnimRef started and its play count. isPlayLoop treats a count of 0 or less as
	/// looping.
	/// </summary>
	AnimRef lastAnimation;
	int lastPlayCount;
	int exIdx, exLen;

	/// <summary>
	/// Kept so that CopyShadow can give the same textures to a shadow controller.
	/// </summary>
	private Texture2D tex0, tex1;

	// ステート
	private const float cBlindTimeInv = 2.0f;
	/// <summary>
	/// Mirrors whether ChangeNode last showed the alternate parts, so that repeated calls with the
	/// same value do nothing.
	/// </summary>
	private bool nodeChange = false;
	private Transform waist, head, tCamera;
	private SSPart waistNode;
	/// <summary>
	/// lastReverse is the flip currently applied to the local scale. uvReverse is true when attack
	/// has a single clip for both sides, so flipping also shifts the UVs.
	/// </summary>
	private bool lastReverse = false, uvReverse = false;
	private bool reverse = false;
	private SSPart attach;
	private SpriteUnitController attachCtrl;
	/// <summary>
	/// The front, middle and back effect instances attached by the current motion. Each
	/// PlayAnimation destroys them and may create new ones.
	/// </summary>
	private SpriteEffectController _effect, _mdEf, _bgEf;
	private CharacterUnit _owner = null;

	public bool isAttachCtrl { get { return this.attachCtrl != null; } }

	public CharacterUnit owner { get { return this._owner; } }

	/// <summary>
	/// Prefers the host controller's attach part when this unit is attached, then its own waist,
	/// then its own transform.
	/// </summary>
	public Transform waistTransform { get { return ((this.attachCtrl && this.attachCtrl.attach) ? this.attachCtrl.attach.cachedTransform : null) ?? this.waist ?? this.cachedTransform; } }
	public Transform safeCameraTransform { get { return this.tCamera ?? this.waistTransform; } }
	public Transform cameraTransform { get { return this.tCamera; } }
	public Vector3 waistPosition { get { return (this.waist) ? this.waist.position : Vector3.zero; } }
	public Vector3 headPosition { get { return (this.head) ? this.head.position : Vector3.zero; } }
	public SSPart getWaistNode { get { return this.waistNode; } }

	public void PlayStand()
	{
		// 位置を元に戻す
		if (this.root)
			this.root.cachedTransform.localPosition = Vector3.zero;
		// When lastStand is set this returns early. BattleUpdate clears the flag before calling
		// here for that reason.
		if (this.lastStand) return;
		this.PlayAnimation(this.stand, false, false);
		this.lastStand = false;
	}

	public void PlayChain()
	{
		this.PlayAnimation(this.chain, false, false);
		this.lastStand = false;
	}

	public override bool isPlayLoop()
	{
		// Nothing played yet counts as not looping.
		return (this.lastAnimation == null) ? false : this.lastPlayCount <= 0;
	}

	public SpriteUserSettingManager.UserDataDetail GetCurrentAnimDetail()
	{
		// Needs a motion to have been played, because lastAnimation is dereferenced.
		return SpriteUserSettingManager.GetUserDataDetail(this.lastAnimation.animation);
	}

	public override void SetReverse(bool reverse) { this.reverse = reverse; }
	public override bool GetReverse() { return this.reverse; }

	/// <summary>
	/// Plays the hit segment ending at the given label. The label range is derived in PlayAnimation
	/// through ChangeEndLabel.
	/// </summary>
	public void PlayHit(string endLabel, bool lastStand)
	{
		this.hit.endLabel = endLabel;
		this.hit.playSetting = false;
		this.PlayAnimation(this.hit, true, false);
		this.lastStand = lastStand;
	}

	/// <summary>
	/// Advances to the next hit segment, so repeated calls cycle through the hit labels.
	/// </summary>
	public void PlayHit()
	{
		this.hit.EndLabelSetToNext();
		this.PlayAnimation(this.hit, true, false);
		this.lastStand = false;
	}

	/// <summary>
	/// Plays the first hit segment, from the beginning up to the first label, and resets endLabel
	/// so that later PlayHit() calls continue from there.
	/// </summary>
	public void PlayHit(bool lastStand)
	{
		this.hit.SetLabelToFirst();
		this.hit.endLabel = this.hit.end;
		this.hit.playSetting = false;
		this.PlayAnimation(this.hit, true, false);
		this.lastStand = lastStand;
	}

	/// <summary>
	/// Plays hit with an explicit time window; playSetting makes the player use startT and endT.
	/// </summary>
	public void PlayHit(string endLabel, float startTime, float stopTime)
	{
		this.hit.endLabel = endLabel;
		this.hit.playSetting = true;
		this.hit.startT = startTime;
		this.hit.endT = stopTime;
		this.PlayAnimation(this.hit, true, false);
		this.lastStand = false;
	}

	public bool isMountMotion() { return this.mount != null; }

	public void PlayMount()
	{
		this.PlayAnimation(this.mount, false, false);
		this.lastStand = false;
	}

	public void PlayAttack()
	{
		// Attacks restart even when they are already playing, and they load the hit count for
		// their label range.
		this.PlayAnimation(this.attack, true, true);
		this.lastStand = false;
	}

	public void PlayAttackChain()
	{
		this.PlayAnimation(this.attackC, true, true);
		this.lastStand = false;
	}

	public bool isMultiLabel() { return this.attack.multiLabel; }

	public void PlayMoveStart()
	{
		this.PlayAnimation(this.moveS, true, false);
		this.lastStand = false;
	}

	public void PlayMoveUnique()
	{
		this.PlayAnimation(this.moveU, true, false);
		this.lastStand = false;
	}

	public void PlayMove()
	{
		// The move end motion has a play count of 0, which isPlayLoop treats as looping, and it is
		// not restarted when it is already current.
		this.PlayAnimation(this.moveE, false, false);
		this.lastStand = false;
	}

	/// <summary>
	/// Both return the label-derived time window of the unique and end parts of the move clip.
	/// </summary>
	public void GetUniqueMoveTime(out float s, out float e) { this.moveU.GetTime(out s, out e); }
	public void GetMoveTime(out float s, out float e) { this.moveE.GetTime(out s, out e); }

	public void PlayEx_Wait()
	{
		this.PlayAnimation(this.exStd, false, false);
		this.lastStand = false;
	}

	public void PlayEx_Action()
	{
		this.PlayAnimation(this.useEx, true, true);
		this.lastStand = false;
	}

	public bool isExMakeMotion() { return this.useEx.makeMotion; }

	public int GetAttackHitCount() { return this.attack.GetHitCount(); }
	public int GetChainAttackHitCount() { return this.attackC.GetHitCount(); }
	public int GetExAttackHitCount() { return this.useEx.GetHitCount(); }

	public AnimRef GetExAnimation() { return this.useEx; }
	/// <summary>
	/// Index 1 or higher picks the second stand when it has a clip. useEx changes only when the
	/// index is in range and that entry has a clip, otherwise the previous skill stays. A fake
	/// request uses exFake only if one exists.
	/// </summary>
	public void SetExIndex(int index, bool fake)
	{
		this.exIdx = index;
		this.exStd = (1 <= this.exIdx && this.exSStand.animation != null) ? this.exSStand : this.exStand;
		if (0 <= this.exIdx && this.exIdx < this.exLen && this.ex[this.exIdx].animation != null)
		{
			if (fake && this.exFake != null) this.useEx = this.exFake;
			else this.useEx = this.ex[this.exIdx];
		}
	}
	public int exId { get { return this.exIdx; } }

	public void Making(UnitSpriteCreate.MadeInfo made, bool unique)
	{
		this.tex0 = made.tex0;
		this.tex1 = made.tex1;
		this._cutInIcon = made.cutinIcon;
		this._rareCutInIcon = made.rareCutinIcon;
		this._chainIcon = made.chainIcon;
		// Stand, chain and the ex stands use play count 0 (looping), and the others play once.
		this.stand = this.GetExAnimRef(made.stand, string.Empty, string.Empty, 0);
		this.attack = this.GetExAnimRef(made.attack, string.Empty, string.Empty, 1);
		// attackC is a separate AnimRef on the same clip as attack, so the label range that
		// SetEndLabelStart gives it does not affect attack.
		this.attackC = this.GetExAnimRef(made.attack, string.Empty, string.Empty, 1);
		this.hit = this.GetExAnimRef(made.hit, string.Empty, string.Empty, 1);
		this.chain = this.GetExAnimRef(made.chain, string.Empty, string.Empty, 0);
		this.mount = this.GetExAnimRef(made.mount, string.Empty, string.Empty, 1);
		// 移動は StartとUniqueとEndで参照が別途
		this.moveS = this.GetExAnimRef(made.move, string.Empty, "Start", 1);
		this.moveU = this.GetExAnimRef(made.move, "Start", "Move", 1);
		this.moveE = this.GetExAnimRef(made.move, "Move", string.Empty, 0);
		// exは特殊
		this.exStand = this.GetExAnimRef(made.sStand, string.Empty, string.Empty, 0);
		this.exSStand = this.GetExAnimRef(made.ssStand, string.Empty, string.Empty, 0);
		this.exFake = ((made.ex_fake == null) ? null : this.GetExAnimRef(made.ex_fake));
		this.exLen = made.exs.Length;
		this.ex = new AnimRef[this.exLen];
		for (int i = 0; i < this.exLen; ++i)
		{
			// Skill entries play once from "Start" with their effects, through the single-argument
			// GetExAnimRef.
			this.ex[i] = this.GetExAnimRef(made.exs[i]);
		}
		this.attackC.SetEndLabelStart();
		// With the same clip on both sides, mirroring relies on the UV shift in Update instead of
		// swapping clips.
		this.uvReverse = !this.attack.isChangeAnimation();
		this.hit.endSelect = true;
		this.rare = made.isRare;

		// 変更用パーツを非表示
		for (int i = this.root.partList.Count - 1; 0 <= i; --i)
		{
			SSPart part = this.root.partList[i];
			if (part.name.Contains(cChangeParts))
				part.cachedGameObject.SetActive(false);
		}

		// Nodes are resolved after the alternate parts are hidden, because LocalActiveCheck
		// rejects inactive branches.
		this.SetNode();
	}

	protected void PlayAnimation(AnimRef animation, bool restart, bool lastHitSet)
	{
		if (animation == null)
			return;
		// The owner has to be set before the clip is chosen, because the direction getters read
		// it. An AnimRef shared with another controller takes whichever owner played it last.
		animation.owner = this;

		SSTRData anim = animation.animation;

		// 再生中アニメーションと同じなら再生不要
		if (this.lastAnimation != null &&
			this.lastAnimation == animation &&
			!restart)
			return;

		// Only AnimRefs flagged endSelect turn endLabel into a label range here.
		if (animation.endSelect)
			animation.ChangeEndLabel();

		// アニメーション
		this.player.startLabel = animation.start;
		this.player.endLabel = animation.end;
		this.player.SetPlayType(SSTRPlayer.PlayType.Normal);
		this.player.Play(anim, animation.playCount, animation.playSetting, animation.startT, animation.endT);
		// Resets the root position that BattleLateUpdate or motion offsets may have moved, and
		// applies makeOffset only for motions that move separately.
		this.root.cachedTransform.localPosition = Vector3.zero;
		this.root.setOffset = animation.makeMotion ? this.makeOffset : Vector3.zero;
		// Old effects are destroyed on every play, including when the new motion has no effects.
		if (this._effect) UObject.Destroy(this._effect.cachedGameObject);
		if (this._mdEf) UObject.Destroy(this._mdEf.cachedGameObject);
		if (this._bgEf) UObject.Destroy(this._bgEf.cachedGameObject);
		if (animation.useEf)
		{
			string lr = animation.efLR;
			// Three effect layers share a base name with suffixes "", "M" and "B", and sit at z
			// -100, 0 and 100 on their own order layers. Any that fail to load stay null.
			this._effect = this.CreateEffect(animation.ef, lr, -100.0f, GameUtility.OrderLayer.Normal);
			this._mdEf = this.CreateEffect(animation.ef + "M", lr + "M", 0.0f, GameUtility.OrderLayer.Middle);
			this._bgEf = this.CreateEffect(animation.ef + "B", lr + "B", 100.0f, GameUtility.OrderLayer.BackUnder);
			SpriteController.AddCenterController(this);
		}
		else
			this.centerMode = false;

		// ヒットカウント再生
		if (lastHitSet)
		{
			SpriteUserSettingManager.UserDataDetail detail = SpriteUserSettingManager.GetUserDataDetail(anim);
			// The hit count is looked up for the played label range. Plays without lastHitSet zero
			// it.
			this.hitCount = (detail == null) ? 0 : detail.GetLabelHitCount(animation.start, animation.end);
		}
		else
			this.hitCount = 0;

		// 最終再生の保存
		this.lastAnimation = animation;
		this.lastPlayCount = animation.playCount;
	}

	/// <summary>
	/// Returns null when no effect exists under that name. Otherwise it parents the effect under
	/// this unit at the given depth with a neutral transform, matches the render queue and layer,
	/// syncs it to this player and registers it for centering.
	/// </summary>
	private SpriteEffectController CreateEffect(string efName, string efNameLR, float depth, GameUtility.OrderLayer layer)
	{
		SpriteEffectController effect = EffectSpriteCreate.instance.CreateUnitEffect(efName, efNameLR);
		if (!effect) return null;
		effect.cachedTransform.parent = this.cachedTransform;
		effect.cachedTransform.localPosition = new Vector3(0, 0, depth);
		effect.cachedTransform.localScale = Vector3.one;
		effect.cachedTransform.localRotation = Quaternion.identity;
		effect.SetRenderQueue(this._renderQueue);
		effect.SetOrderLayer(layer);
		effect.SetLayer(this.cachedGameObject.layer);
		effect.SetSyncPlayer(this);
		effect.PlayEffect();
		SpriteController.AddCenterController(effect);
		return effect;
	}

	/// <summary>
	/// Alternate parts are found by the "_change" marker. Example: showing "arm_change" hides
	/// "arm". Turning the change off hides every alternate part and reactivates any other inactive
	/// part.
	/// </summary>
	public void ChangeNode(bool change)
	{
		if (this.nodeChange == change)
			return;
		this.nodeChange = change;

		if (change)
		{
			SSPart part;
			List<string> ps = new List<string>();

			// 変更後を表示
			for (int i = this.root.partList.Count - 1; 0 <= i; --i)
			{
				part = this.root.partList[i];
				if (part.name.Contains(cChangeParts))
				{
					ps.Add(part.name.Replace(cChangeParts, string.Empty));
					part.cachedGameObject.SetActive(true);
				}
			}

			// 変更されるものを非表示
			for (int i = this.root.partList.Count - 1; 0 <= i; --i)
			{
				part = this.root.partList[i];
				if (ps.Contains(part.name))
				{
					part.cachedGameObject.SetActive(false);
				}
			}
		}
		else
		{
			// 変更後を非表示
			SSPart part;
			for (int i = this.root.partList.Count - 1; 0 <= i; --i)
			{
				part = this.root.partList[i];
				if (part.name.Contains(cChangeParts))
				{
					part.cachedGameObject.SetActive(false);
				}
				else if (!part.cachedGameObject.activeSelf)
				{
					part.cachedGameObject.SetActive(true);
				}
			}
		}
	}

	public void SetNode()
	{
		this.waist = null;
		this.head = null;
		this.attach = null;
		this.tCamera = null;
		this.waistNode = null;

		// ノードを検索
		SSPart part;
		// The loop runs from the last part to the first and keeps the first match, so later parts
		// win. Names match without regard to case, with or without the "C_" prefix. waistNode is
		// recorded even when the waist is rejected as inactive.
		for (int i = this.root.partList.Count - 1; 0 <= i; --i)
		{
			part = this.root.partList[i];
			if (!this.waist)
			{
				if (string.Compare("C_waist", part.name, true) == 0 || string.Compare("waist", part.name, true) == 0)
				{
					this.waist = this.LocalActiveCheck(this.waistNode = part);
				}
			}

			if (!this.head)
			{
				if (string.Compare("C_head", part.name, true) == 0 || string.Compare("head", part.name, true) == 0)
				{
					this.head = this.LocalActiveCheck(part);
				}
			}

			if (!this.attach)
			{
				if (string.Compare("C_attach", part.name, true) == 0 || string.Compare("attach", part.name, true) == 0)
				{
					this.attach = (this.LocalActiveCheck(part) == null) ? null : part;
				}
			}

			// The camera node needs an exact "C_camera" match and skips the active check. It can
			// stay null, in which case safeCameraTransform falls back to the waist.
			if (!this.tCamera && string.Compare("C_camera", part.name, true) == 0)
			{
				this.tCamera = part.cachedTransform;
			}
		}

		// スタイル違いで見つからなかった対応
		if (!this.waist || !this.head || !this.attach)
		{
			// The second pass accepts any name containing the keyword, for rigs named in other
			// styles.
			string name;
			for (int i = this.root.partList.Count - 1; 0 <= i; --i)
			{
				part = this.root.partList[i];
				name = part.name.ToLower();
				if (!this.waist && name.Contains("waist"))
				{
					this.waist = this.LocalActiveCheck(this.waistNode = part);
				}
				if (!this.head && name.Contains("head"))
				{
					this.head = this.LocalActiveCheck(part);
				}
				if (!this.attach && name.Contains("attach"))
				{
					this.attach = (this.LocalActiveCheck(part) == null) ? null : part;
				}
			}
		}

		// 見つからなかったので自身を代用
		if (!this.waist) this.waist = this.cachedTransform;
		// Waist and head fall back to this transform, but attach and camera can remain null.
		if (!this.head) this.head = this.cachedTransform;
	}

	/// <summary>
	/// 見つけたパートが Active のままかチェック
	/// ルートまでの間に非Activeノードが見つかれば null を返す
	/// </summary>
	private Transform LocalActiveCheck(SSPart part)
	{
		// Walks up from the part until the root is reached. Parts outside the root are checked all
		// the way up the hierarchy.
		for (Transform t = part.cachedTransform; t != null; t = t.parent)
		{
			if (t == this.root.cachedTransform)
				break;
			if (!t.gameObject.activeSelf)
				return null;
		}
		return part.cachedTransform;
	}

	/// <summary>
	/// スプレッドシートのExセル
	/// </summary>
	private AnimRef GetExAnimRef(UnitSpriteCreate.ExAnimSetSkill sample)
	{
		// Skill entries start at the "Start" label, run to the end once, and always attach effects
		// named by the entry.
		AnimRef r = this.GetExAnimRef(sample, "Start", string.Empty, 1);
		r.makeMotion = sample.make_motion;
		r.useEf = true;
		r.ef = sample.ef;
		return r;
	}
	private AnimRef GetExAnimRef(UnitSpriteCreate.ExAnimSet sample, string startLabel, string endLabel, int playCount)
	{
		if (sample == null)
			return null;
		SSTRData newAnim0, newAnim1;

		// A shared clip fills both sides. Otherwise, when only one side is given, it is used for
		// both, so the two clips are null only when the entry has none.
		if (sample.anim)
		{
			newAnim0 = newAnim1 = sample.anim;
		}
		else
		{
			newAnim0 = sample.animR;
			newAnim1 = sample.animL;
			if (newAnim1 == null) newAnim1 = newAnim0;
			if (newAnim0 == null) newAnim0 = newAnim1;
		}

		return new AnimRef(newAnim0, newAnim1, startLabel, endLabel, playCount);
	}

	#region アタッチ
	public void SetAttach(SpriteUnitController ctrl)
	{
		this.attachCtrl = ctrl;
		// Without a host, BattleLateUpdate stops driving the root rotation, so the rotation is
		// reset here.
		if (!ctrl && this.root)
			this.root.cachedTransform.rotation = Quaternion.identity;
	}
	#endregion

	#region 影
	/// <summary>
	/// ShadowSpriteController 用の初期化
	/// </summary>
	public void CopyShadow(SpriteUnitController sample)
	{
		// The stand and move AnimRefs are shared with the sample, not copied.
		this.stand = sample.stand;
		this.moveE = sample.moveE;
		// Uses the first SSController in the children, including inactive ones, as the root.
		this.SetRoot(this.GetComponentsInChildren<SSController>(true)[0]);
		this.cachedTransform.parent = sample.cachedTransform.parent;
		this.cachedTransform.localScale = sample.cachedTransform.localScale;
		this.SetRenderQueue(sample.GetRenderQueue());
		this.uvReverse = sample.uvReverse;
		this.lastReverse = sample.lastReverse;
		this.reverse = sample.reverse;
		// Forces the next BattleUpdate to repaint the state colour.
		this.UpdateStateBit = true;
		this.root.SetTexture(0, sample.tex0);
		// Texture slot 1 is copied only when the shadow has none of its own.
		if (!this.root.IsTexture(1))
			this.root.SetTexture(1, sample.tex1);

		for (int i = this.root.partList.Count - 1; 0 <= i; --i)
		{
			this.root.partList[i].cachedTransform.localRotation = Quaternion.identity;
		}
	}
	#endregion

	#region ノード変更
	public void CopyInit(SpriteUnitController sample)
	{
		// Node visibility is matched first, because SetNode's active checks depend on it.
		this.ChangeNode(sample.nodeChange);
		this.SetNode();
	}
	#endregion

	#region バトル用ステート

	/// <summary>
	/// StateColor flags. LastBit holds last frame's value, so changes can be detected.
	/// </summary>
	private StateColor StateBit;
	private StateColor LastBit;
	private float blindBlend = 1.0f;
	/// <summary>
	/// Dirty flag: BattleUpdate repaints only when it is set or the bits changed.
	/// </summary>
	private bool UpdateStateBit = true;

	private SpriteEffectController blindLinkEffect = null;

	public void SetBlindLinkEffect(SpriteEffectController effect)
	{
		this.blindLinkEffect = effect;
	}

	protected override void FunctionUserData(string value)
	{
		base.FunctionUserData(value);
	}

	/// <summary>
	/// キャラクターデータを設定
	/// </summary>
	/// <param name="_owner"></param>
	public void SetOwner(CharacterUnit _owner)
	{
		this._owner = _owner;
	}

	/// <summary>
	/// バトルの更新タイミング
	/// </summary>
	public void BattleUpdate()
	{
		if (!this.root) return;

		// The flag is cleared before PlayStand, because PlayStand returns early while it is set.
		if (!this.isPlay() && this.lastStand)
		{
			this.lastStand = false;
			this.PlayStand();
		}

		if (IsStateMask(StateColor.PauseLock))
		{
			this.Pause(false);
		}

		// Colours are repainted only when the bits changed or a branch asked for another pass.
		UpdateStateBit |= (LastBit != StateBit);
		LastBit = StateBit;
		if (UpdateStateBit == false)
			return;
		UpdateStateBit = false;

		// Target and Select win over every other state and keep the flag set, so their colours
		// refresh every frame.
		if (IsStateMask(StateColor.Target))
		{
			this.root.SetColorAndAddition(Color.white, GameUtility.updateTargetColor);
			this.UpdateStateBit = true;
		}
		else if (IsStateMask(StateColor.Select))
		{
			this.root.SetColorAndAddition(Color.white, GameUtility.updateSelectColor);
			this.UpdateStateBit = true;
		}
		else if (IsStateMask(StateColor.Translucent))
		{
			this.root.SetColorAndAddition(GameUtility.cTranslucent, Color.clear);
		}
		else if (IsStateMask(StateColor.Shadow))
		{
			this.root.SetColorAndAddition(Color.gray, Color.clear);
		}
		else if (IsStateMask(StateColor.Blow))
		{
			this.root.SetColorAndAddition(Color.white * 0.5f, Color.clear);
		}
		else if (IsStateMask(StateColor.Blind))
		{
			// Fades out at 2 per second. Example: at 60 fps each frame removes about 0.033,
			// reaching 0 in about 0.5 s. The linked effect is given the same tint.
			blindBlend = Mathf.Clamp01(blindBlend - Time.deltaTime * cBlindTimeInv);
			Color blend = new Color(1.0f, 1.0f, 1.0f, blindBlend);
			this.root.SetColorAndAddition(blend, Color.clear);
			if (blindLinkEffect)
			{
				blindLinkEffect.mulColor = blend;
			}

			UpdateStateBit |= (blindBlend < 1.0f);
		}
		else if (blindBlend < 1.0f)
		{
			// After blind clears, the alpha fades back in at the same rate. The flag stays set
			// while the alpha is above 0, so one more pass reaches the plain white branch.
			blindBlend = Mathf.Clamp01(blindBlend + Time.deltaTime * cBlindTimeInv);
			Color blend = new Color(1.0f, 1.0f, 1.0f, blindBlend);
			this.root.SetColorAndAddition(new Color(1.0f, 1.0f, 1.0f, blindBlend), Color.clear);
			if (blindLinkEffect)
			{
				blindLinkEffect.mulColor = blend;
			}
			UpdateStateBit |= (0.0f < blindBlend);
		}
		else
		{
			this.root.SetColorAndAddition(Color.white, Color.clear);
		}
	}

	void Update()
	{
		// The global mirror flag is always combined with the unit's own reverse flag.
		const bool cMirrorReverseSetting = true;

		// Toggles only when the wanted facing differs from the applied facing. It then flips the X
		// scale, shifts texture slot 1's V by -0.5 for single-clip rigs, and swaps in the other
		// direction's clip when the sides differ.
		if (this.lastReverse != (this.reverse ^ (cMirrorReverseSetting && GameUtility.mirrorWorld)))
		{
			this.lastReverse ^= true;
			this.cachedTransform.localScale = new Vector3(this.lastReverse ? -1.0f : 1.0f, 1.0f, 1.0f);
			if (this.uvReverse)
			{
				this.root.SetTextureUV(1, -1, this.lastReverse ? new Vector2(0.0f, -0.5f) : Vector2.zero);
			}
			// Change UserData
			if (this.lastAnimation != null && this.lastAnimation.isChangeAnimation())
			{
				this.root.cachedSSTRPlayer.ChangeSSTRData(this.lastAnimation.animation);
			}
		}

		this.DefaultUpdate();
	}

	#region ステート

	/// <summary>
	/// StateColor acts as a bit set: Set adds bits with OR, Remove clears them with AND NOT, and
	/// Clear resets to None.
	/// </summary>
	public void StateMaskClear()
	{
		this.ChangeStateBit(StateColor.None);
	}

	public void SetStateMask(StateColor state)
	{
		this.ChangeStateBit(this.StateBit | state);
	}

	public void RemoveStateMask(StateColor state)
	{
		this.ChangeStateBit(this.StateBit & ~state);
	}

	private void ChangeStateBit(StateColor newBit)
	{
		this.StateBit = newBit;
	}

	/// <summary>
	/// True if any bit of the given mask is set.
	/// </summary>
	public bool IsStateMask(StateColor state)
	{
		return (StateBit & state) != StateColor.None;
	}

	#endregion


	#region アタッチ表示

	/// <summary>
	/// When attached to a host with an attach part, copies that part's world rotation onto the
	/// root. The rotation's z component is negated when the two units face different ways. The root
	/// is then moved by the waist-to-attach offset in X and Y, keeping its depth.
	/// </summary>
	public void BattleLateUpdate()
	{
		if (this.root == null)
			return;
		if (this.attachCtrl != null && attachCtrl.attach != null)
		{
			Transform attach_parant = attachCtrl.attach.cachedTransform;

			Quaternion attach_rot = attach_parant.rotation;
			// 反転処理
			if (this.lastReverse != attachCtrl.lastReverse)
			{
				attach_rot.z *= -1;
			}
			
			// 腰ボーンの位置関係
			Vector3 attach_to_waist = attach_parant.position - this.waist.position;
			attach_to_waist.z = 0.0f;

			// ルートにセット
			this.root.cachedTransform.rotation = attach_rot;
			this.root.cachedTransform.position += attach_to_waist;
		}
	}

	protected override void OnDestroy()
	{
		// Drops the references to motions, textures, nodes and the attached controller once the
		// base cleanup has run.
		base.OnDestroy();

		this.mount = null;
		this.stand = null;
		this.moveS = null;
		this.moveU = null;
		this.moveE = null;
		this.attack = null;
		this.hit = null;
		this.chain = null;
		this.useEx = null;
		this.exStd = null;
		this.exStand  = null;
		this.exSStand = null;
		this.exFake = null;
		this.ex = null;
		this.tex0 = null;
		this.tex1 = null;
		this.waist = null;
		this.head = null;
		this.tCamera = null;
		this.attach = null;
		this.attachCtrl = null;
		this.lastAnimation = null;
		this._cutInIcon = null;
		this._rareCutInIcon = null;
		this._chainIcon = null;
	}

	#endregion

	#endregion
}
