/*
 * Runs battle actions one at a time from two queues and owns the shared cut-in, chain, follow and
 * label effects those actions display. Callers queue ActionInfo objects with SetInfo or
 * InsertInfo; each call to ActionUpdate picks the current action, with inserted ones ahead of
 * normal ones, and advances it through RouteUpdate until it reports End. Actions reach back into
 * the manager for effects (the LocalGet_ methods), blind, gimmick and combo callbacks, all of
 * which must be registered through the Set methods before use. IsEffectUpdate and
 * ActionPauseUpdate drive the effects each frame, including the Start, Loop, End, Exit sequence
 * for the secret movie cut-in.
 */
using System;
using System.Collections.Generic;
using GameBattle;
using Gimmick;
using UnityEngine;

public class ActionManager : RoutineManagerBase
{ 
	/// <summary>
	/// Base class for one queued action; subclasses implement Start and Update, and RouteUpdate
	/// moves the action from Wait to Update to End.
	/// </summary>
	public abstract class ActionInfo
	{
		public enum CurrentActionType
		{
			Wait,
			Update,
			End,
		}
		
		/// <summary>
		/// Starts as Wait, the enum's default value.
		/// </summary>
		private CurrentActionType _current;

		public CharacterUnit unit { get; private set; }

		public CurrentActionType current
		{ 
			get { return this._current; }
		}

		private ActionManager _manager;
		/// <summary>
		/// Delay in seconds before an enemy action starts; AddStatus sets it to 0.5 for enemies and
		/// leaves it at zero for others.
		/// </summary>
		private float _selectTimer;

		/// <summary>
		/// Set once the chain cut-in has been handled, so EmitChainCutInEffect shows it at most
		/// once per action.
		/// </summary>
		protected bool _chainCutIn;
		/// <summary>
		/// Units and gimmicks that BeginBlindScreen leaves unblinded; null means none.
		/// </summary>
		protected List<CharacterUnit> _noBlindTargets;
		protected List<IGimmick> _noBlindGimmick;

		/// <summary>
		/// Lets an action skip the enemy select delay.
		/// </summary>
		protected bool _isIgnoreWait;

		/// <summary>
		/// Returning false ends the action at once, without calling Update.
		/// </summary>
		protected abstract bool Start();
		protected abstract void Update();

		protected MarkerManager.LineMarker getMarker
		{ 
			get { return this._manager.marker; }
		}

		/// <summary>
		/// Stays true until the combo callback first reports true; see SafeComboBonusCall.
		/// </summary>
		private bool _isOne = true;

		/// <summary>
		/// An explicit label wins; otherwise Skill and Secret attacks use the unit's own text and
		/// any other attack type shows no label. The label object is shared through the manager.
		/// </summary>
		protected void StartSkillLabel(string label)
		{
			CutInLabel cil;

			if (!string.IsNullOrEmpty(label))
			{ 
				cil = this._manager.LocalGet_CutInLabel();
				cil.SetText(label);
			}
			else
			{
				switch (this.unit.attackType)
				{ 
					case CharacterBase.UseAttackType.Skill:
						cil = this._manager.LocalGet_CutInLabel();
						cil.SetText(this.unit.skillText);
						break;
					
					case CharacterBase.UseAttackType.Secret:
						cil = this._manager.LocalGet_CutInLabel();
						cil.SetText(this.unit.secretText);
						break;
						
					default:
						return;
				}
			}
			
			cil.Initialize();
			cil.AutoDestroy(true);
			cil.AutoPlay(false);
		}

		/// <summary>
		/// Skill prefers the rare cut-in, then the normal one, then the no-icon one except for boss
		/// parts. Secret plays the movie cut-in when the movie file exists, else the normal secret
		/// cut-in when the unit has an icon.
		/// </summary>
		protected void StartCutIn()
		{
			SpriteEffectController sec = null;
			
			switch (this.unit.attackType)
			{ 
				case CharacterBase.UseAttackType.Skill:
				{ 
					if (this.unit.IsRareCutInIcon())
					{
						sec = this._manager.LocalGet_RareCutInEffect();
						this.unit.SetRareCutInEffect(sec);
						sec.PlayEffect();
					}
					else if (this.unit.IsCutInIcon())
					{
						sec = this._manager.LocalGet_CutInEffect();
						this.unit.SetCutInEffect(sec);
						sec.PlayEffect();
					}
					else if (!this.unit.isBossParts)
					{
						sec = this._manager.LocalGet_NoIconCutInEffect();
						sec.PlayEffect();
					}
					break;
				}
				case CharacterBase.UseAttackType.Secret:
				{ 
					string url = this.unit.criIcon;

					// The movie name is criIcon with ".usm" appended, checked before any effect is
					// created.
					if (!string.IsNullOrEmpty(url) && CriMovieManager.ExistUsm(url + ".usm"))
					{
						sec = this._manager.LocalGet_SecretCutInEffect();
						sec.PlayEffect(string.Empty, "Start");

						// Slot 0 receives the 1x1 transparent texture that Initialize built.
						sec.TextureChange(0, this._manager.clearTex);

						//スケールをここに入れる
						sec.cachedTransform.localScale = GameUtility.FitScaleScreenWidth();
						// Hands the sequence to SecretCutInUpdate, which starts from the Start
						// phase.
						this._manager.secretPhase = SecretPhase.Start;

						CriMovieViewer viewer = this._manager.LocalGet_SecretCRIMovie();
						viewer.SetParent(sec.GetBoneNode("cri").cachedTransform, 10f);
						viewer.SetMoviePath(CriMovieManager.GetUsmPath() + url + ".usm");
						viewer.PlayMovie();
						viewer.movieScale.y = 2f;

						// The movie is paused right after starting; SecretCutInUpdate unpauses it
						// once the effect's Start segment ends.
						viewer.PlayPause(true);
					}
					else if (this.unit.IsCutInIcon())
					{
						sec = this._manager.LocalGet_SecretNormalCutInEffect();
						this.unit.SetCutInEffect(sec);
						this.unit.SetRareCutInEffect(sec);
						sec.PlayEffect();
					}
					break;
				}
				default:
					return;
			}
		}

		/// <summary>
		/// Switches the acting unit to its current buddy when it has one; later calls then act on
		/// the buddy.
		/// </summary>
		protected void UnitRefresh()
		{ 
			if (this.unit.currentBuddy == null)
			{ return; }

			this.unit = (CharacterUnit)this.unit.currentBuddy;
		}

		/// <summary>
		/// Runs the manager's begin callback first, then calls BlindClear on the acting unit and on
		/// each exempt unit and gimmick.
		/// </summary>
		protected void BeginBlindScreen()
		{
			this._manager.beginBlindCall();

			this.unit.BlindClear();

			if (this._noBlindTargets != null)
			{ 
				foreach (var item in this._noBlindTargets)
				{ 
					item.BlindClear();
				}
			}
			if (this._noBlindGimmick != null)
			{
				foreach (var item in this._noBlindGimmick)
				{
					item.BlindClear();
				}
			}
		}

		protected void EndBlindScreen()
		{
			this._manager.endBlindCall();
		}

		/// <summary>
		/// Lazy iterator: the filter runs against the manager's list each time the result is
		/// enumerated.
		/// </summary>
		protected IEnumerable<IGimmick> GetGimmickList(CharacterUnit.AttackParamInfo paramInfo)
		{
			foreach (var gim in this._manager.gimmickList)
			{
				if (paramInfo.isTargetGimmick(gim))
				{
					yield return gim;
				}
			}
		}

		protected void GimmickCheck(CharacterUnit.AttackParamInfo paramInfo, Vector2 setPosition)
		{
			// Only attacks whose compute flags a gimmick list forward to the create callback.
			if (!paramInfo.compute.isGimmickList) return;
			this._manager.sendGimmickCreateCall(paramInfo, setPosition);
		}

		protected void SimulateGimmickEffect(Vector2 mapPosition)
		{
			// gRes is reset first so each gimmick's Simulate starts from a reset state for this
			// position.
			this.unit.gRes.AllReset();

			foreach (var gim in this._manager.gimmickList)
			{
				gim.Simulate(this.unit, mapPosition);
			}
		}

		/// <summary>
		/// Creates a new chain effect for every call; the target is pause-locked and updated once,
		/// and the effect is placed at its waist and moved one unit along Vector3.back.
		/// </summary>
		protected void EmitChainEffect(CharacterUnit target, bool se)
		{
			SpriteEffectController sec = this._manager.LocalGet_ChainEffect(target);

			target.SetPauseLockState(true);
			target.BattleUpdate();

			if (se) { SingleObject<AudioManager>.instance.SEPlay("SE_104_enemy_coop", SingleObject<ExternalData>.instance.getSEVolume); }

			sec.cachedTransform.position = target.WaistPosition;
			sec.cachedTransform.localPosition += Vector3.back;
			sec.SetActive(true);
			sec.PlayEffect();
		}

		protected void EmitChainCutInEffect(List<CharacterUnit> list)
		{
			// Enemies and repeat calls only set the flag, so no chain cut-in is shown for them.
			if (this.unit.isEnemy || this._chainCutIn)
			{
				this._chainCutIn = true;
				return;
			}
			
			SpriteEffectController sec = null;
			int count = list.Count;
			
			// One partner picks the true variant and two partners the false one; any other count
			// shows nothing but still sets the flag.
			switch (count)
			{
				case 1:
					sec = this._manager.LocalGet_ChainCutInEffect(true);
					break;
				
				case 2:
					sec = this._manager.LocalGet_ChainCutInEffect(false);
					break;
			}
			
			if (sec)
			{ 
				// Slot 0 is the acting unit and slots 1 and 2 are the partners; with two partners,
				// list[0] gets slot 1 and list[1] slot 2.
				this.unit.SetChainEffect(sec, 0);
				if (0 < count) { list[0].SetChainEffect(sec, 1); }
				if (1 < count) { list[1].SetChainEffect(sec, 2); }
			}

			this._chainCutIn = true;
		}

		protected void SafeComboBonusCall(int combo)
		{
			// _isOne is passed in and cleared once the callback returns true; e.g. results false,
			// false, true give true, true, false, and it stays false after.
			this._isOne &= !this._manager.comboBonusCall(this.unit, combo, this._isOne);
		}

		protected void EmitFollowEffect()
		{ 
			this.unit.ParentLinkController(this._manager.LocalGet_FollowEffect());
		}

		protected void InsertInfo(CharacterUnit unit, ActionInfo info)
		{
			this._manager.InsertInfo(unit, info);
		}

		/// <summary>
		/// Called by SetInfo and InsertInfo when the action is queued; binds unit and manager
		/// before the AddEnd hook runs.
		/// </summary>
		public void AddStatus(CharacterUnit unit, ActionManager manager)
		{
			this.unit = unit;
			this._manager = manager;
			this.AddEnd();

			if (unit.isEnemy)
			{ 
				this._selectTimer = 0.5f;
			}
		}

		protected virtual void AddEnd()
		{ }

		public virtual void ChainUpdate()
		{
		}

		public virtual void Destroy()
		{ }

		/// <summary>
		/// An action still in Wait only resets its sumi line and keeps its state.
		/// </summary>
		protected void SetEnd()
		{ 
			this.unit.ResetSumiLine();
			
			if (this._current != CurrentActionType.Wait)
			{ 
				this._current = CurrentActionType.End;
				this.unit.AnimIdle();
			}
		}

		public bool IsEnd()
		{ 
			return (this._current == CurrentActionType.End);
		}

		/// <summary>
		/// Called once per ActionUpdate. A dead unit forces End before the switch runs.
		/// </summary>
		public void RouteUpdate()
		{ 
			if (this.unit && !this.unit.isAlive)
			{ 
				this._current = CurrentActionType.End;
			}

			this.unit.SetPauseLockState(false);
			this.unit.ResetReactiveType();

			switch (this.current)
			{
				case CurrentActionType.Wait:
				{
					if (0 < this._selectTimer && !this._isIgnoreWait)
					{
						// Counts down in seconds; 0.5 at 60 frames per second holds the unit in
						// select state for about 30 frames.
						this._selectTimer -= Time.deltaTime;
						this.unit.SetSelectState(true);
						break;
					}

					// While the unit waits on an action, StartAddAction runs and the state stays
					// Wait.
					if (this.unit.IsActionWait())
					{ 
						this.unit.StartAddAction();
						break;
					}

					this._current = CurrentActionType.Update;
					
					GameManager.instance.TutorialViewClose();

					if (!this.Start())
					{ 
						// goto case lets a started action end, or get its first Update, in the
						// same frame.
						goto case CurrentActionType.End;
					}

					goto case CurrentActionType.Update;
				}
				
				case CurrentActionType.Update:
				{ 
					this.Update();
					break;
				}
				
				// Any unexpected state value is stored as End.
				default:
				case CurrentActionType.End:
				{
					this._current = CurrentActionType.End;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Phases of the secret movie cut-in, advanced by SecretCutInUpdate.
	/// </summary>
	public enum SecretPhase
	{ 
		Start,
		Loop,
		End,
		Exit,
	}

	private Queue<ActionInfo> infos = new Queue<ActionInfo>();
	/// <summary>
	/// Inserted actions are dequeued ahead of normal ones, but only once the current action ends.
	/// </summary>
	private Queue<ActionInfo> inserts = new Queue<ActionInfo>();
	/// <summary>
	/// SetGimmickList replaces this with the caller's list object, so both share it.
	/// </summary>
	private BetterList<IGimmick> gimmickList = new BetterList<IGimmick>();
	
	private ActionInfo currentInfo;
	private SecretPhase secretPhase;

	private Texture2D clearTex;

	private MarkerManager.LineMarker marker;

	/// <summary>
	/// Shared slot for skill, rare, no-icon, secret-normal and chain cut-ins.
	/// </summary>
	private SpriteEffectController cutInEffect;
	private Func<SpriteEffectController> noCutInCreateCall;
	private Func<SpriteEffectController> cutInCreateCall;
	private Func<SpriteEffectController> rareCutInCreateCall;
	private Func<SpriteEffectController> secretNormalCutInCreateCall;
	private Func<bool, SpriteEffectController> chainCutInEffectCall;

	private SpriteEffectController secretCutInEffect;
	private Func<SpriteEffectController> secretCutInCreateCall;

	private CriMovieViewer secretCRI;
	private Func<CriMovieViewer> secretCRICreateCall;

	private SpriteEffectController chainEffect;
	private Func<SpriteEffectController> chainCreateCall;
	private Func<SpriteEffectController> chainEnemyCreateCall;
	private SpriteEffectController followEffect;
	private Func<SpriteEffectController> followCreateCall;

	private CutInLabel cutInLabel;
	private Func<CutInLabel> cutInLabelCreateCall;

	private Action beginBlindCall;
	private Action endBlindCall;
	private Action<CharacterUnit.AttackParamInfo, Vector2> sendGimmickCreateCall;
	private Func<CharacterUnit, int, bool, bool> comboBonusCall;

	public ActionManager(){}

	/// <summary>
	/// Clears the queues and builds a 1x1 transparent texture; Apply uploads the pixel change.
	/// </summary>
	public void Initialize()
	{
		this.Reset();

		this.clearTex = new Texture2D(1, 1);
		this.clearTex.SetPixel(0, 0, Color.clear);
		this.clearTex.name = "clearTex";
		this.clearTex.Apply();
	}

	/// <summary>
	/// Drops the current and queued actions without calling their Destroy.
	/// </summary>
	public void Reset()
	{
		this.currentInfo = null;
		this.infos.Clear();
		this.inserts.Clear();
	}

	public void SetNoIconCutInEffectCreate(Func<SpriteEffectController> callback)
	{
		this.noCutInCreateCall = callback;
	}
	
	public void SetCutInEffectCreate(Func<SpriteEffectController> callback)
	{
		this.cutInCreateCall = callback;
	}
	
	public void SetRareCutInEffectCreate(Func<SpriteEffectController> callback)
	{
		this.rareCutInCreateCall = callback;
	}
	
	public void SetSecretNormalCutInEffectCreate(Func<SpriteEffectController> callback)
	{
		this.secretNormalCutInCreateCall = callback;
	}
	
	public void SetSecretCutInEffectCreate(Func<SpriteEffectController> callback)
	{
		this.secretCutInCreateCall = callback;
	}

	public void SetCRIMovieCreate(Func<CriMovieViewer> callback)
	{
		this.secretCRICreateCall = callback;
	}

	public void SetChainEffectCreate(Func<SpriteEffectController> callback)
	{ 
		this.chainCreateCall = callback;
	}

	public void SetChainEnemyEffectCreate(Func<SpriteEffectController> callback)
	{
		this.chainEnemyCreateCall = callback;
	}

	public void SetFollowEffectCreate(Func<SpriteEffectController> callback)
	{
		this.followCreateCall = callback;
	}

	public void SetCutInLabelCreate(Func<CutInLabel> callback)
	{
		this.cutInLabelCreateCall = callback;
	}

	public void SetChainCutInEffectCreate(Func<bool, SpriteEffectController> callback)
	{ 
		this.chainCutInEffectCall = callback;
	}

	public void SetBlindControl(Action beginBlindCall, Action endBlindCall)
	{
		this.beginBlindCall = beginBlindCall;
		this.endBlindCall = endBlindCall;
	}

	public void SetGimmickCreate(Action<CharacterUnit.AttackParamInfo, Vector2> callback)
	{
		this.sendGimmickCreateCall = callback;
	}

	public void SetComboCallback(Func<CharacterUnit, int, bool, bool> callback)
	{
		this.comboBonusCall = callback;
	}

	public void SetGimmickList(BetterList<IGimmick> gimmickList)
	{ 
		this.gimmickList = gimmickList;
	}

	public void SetMarker(MarkerManager.LineMarker marker)
	{
		this.marker = marker;
	}

	/// <summary>
	/// Advances effects and returns true while a cut-in or secret effect exists; otherwise returns
	/// false and does nothing.
	/// </summary>
	public bool IsEffectUpdate()
	{
		if (this.IsEffect())
		{
			this.EffectUpdate();
			return true;
		}

		return false;
	}

	public bool IsEffect()
	{
		// Unity's bool conversion is false for null or destroyed objects, so the secret effect
		// stops counting once its End phase destroys it.
		return ((bool)this.cutInEffect || (bool)this.secretCutInEffect);
	}

	/// <summary>
	/// Creates only when the slot is empty, so a live cut-in from any creator is reused.
	/// </summary>
	private SpriteEffectController LocalGet_NoIconCutInEffect()
	{
		if (!this.cutInEffect)
		{
			this.cutInEffect = this.noCutInCreateCall();
			this.cutInEffect.SetPlayEndDestroy(true);
		}

		this.cutInEffect.SetActive(true);
		return this.cutInEffect;
	}

	private SpriteEffectController LocalGet_CutInEffect()
	{
		if (!this.cutInEffect)
		{
			this.cutInEffect = this.cutInCreateCall();
			this.cutInEffect.SetPlayEndDestroy(true);
		}

		this.cutInEffect.SetActive(true);
		return this.cutInEffect;
	}
	
	private SpriteEffectController LocalGet_RareCutInEffect()
	{
		if (!this.cutInEffect)
		{
			this.cutInEffect = this.rareCutInCreateCall();
			this.cutInEffect.SetPlayEndDestroy(true);
		}

		this.cutInEffect.SetActive(true);
		return this.cutInEffect;
	}
	
	private SpriteEffectController LocalGet_SecretNormalCutInEffect()
	{
		if (!this.cutInEffect)
		{
			this.cutInEffect = this.secretNormalCutInCreateCall();
			this.cutInEffect.SetPlayEndDestroy(true);
		}

		this.cutInEffect.SetActive(true);
		return this.cutInEffect;
	}

	/// <summary>
	/// Not set to destroy on play end; SecretCutInUpdate destroys it in its End phase.
	/// </summary>
	private SpriteEffectController LocalGet_SecretCutInEffect()
	{
		if (!this.secretCutInEffect)
		{
			this.secretCutInEffect = this.secretCutInCreateCall();
		}

		this.secretCutInEffect.SetActive(true);
		return this.secretCutInEffect;
	}

	private CriMovieViewer LocalGet_SecretCRIMovie()
	{
		if (!this.secretCRI)
		{ 
			this.secretCRI = this.secretCRICreateCall();
		}

		return this.secretCRI;
	}
	
	/// <summary>
	/// Always creates a new effect, replacing the reference; enemy targets use the enemy creator.
	/// </summary>
	private SpriteEffectController LocalGet_ChainEffect(CharacterUnit targetUnit)
	{
		this.chainEffect = targetUnit.isEnemy ? this.chainEnemyCreateCall() : this.chainCreateCall();
		this.chainEffect.SetPlayEndDestroy(true);
		this.chainEffect.SetActive(true);
		return this.chainEffect;
	}

	/// <summary>
	/// A live follow effect is reused; a new one is played at creation, and a null creator result
	/// returns null.
	/// </summary>
	private SpriteEffectController LocalGet_FollowEffect()
	{ 
		if (this.followEffect)
		{
			return this.followEffect;
		}

		this.followEffect = this.followCreateCall();

		if (!this.followEffect)
		{ 
			return null;
		}

		this.followEffect.PlayEffect();
		this.followEffect.SetPlayEndDestroy(true);

		return this.followEffect;
	}

	/// <summary>
	/// Always creates and plays a new cut-in, replacing whatever the shared slot held.
	/// </summary>
	private SpriteEffectController LocalGet_ChainCutInEffect(bool countFirst)
	{
		this.cutInEffect = this.chainCutInEffectCall(countFirst);
		this.cutInEffect.SetPlayEndDestroy(true);
		this.cutInEffect.SetActive(true);
		this.cutInEffect.PlayEffect();
		return this.cutInEffect;
	}

	private CutInLabel LocalGet_CutInLabel()
	{ 
		if (!this.cutInLabel)
		{ 
			this.cutInLabel = this.cutInLabelCreateCall();
		}

		return this.cutInLabel;
	}

	/// <summary>
	/// Returns false for null; the action is queued before AddStatus binds it.
	/// </summary>
	public bool SetInfo(CharacterUnit unit, ActionInfo info)
	{
		if (info == null) return false;
		
		this.infos.Enqueue(info);
		info.AddStatus(unit, this);

		return true;
	}

	public void InsertInfo(CharacterUnit unit, ActionInfo info)
	{
		if (info == null) return;

		this.inserts.Enqueue(info);
		info.AddStatus(unit, this);
	}

	/// <summary>
	/// Pauses or resumes each effect that is still alive.
	/// </summary>
	public void ActionPauseUpdate(bool pause)
	{
		if (this.cutInEffect)
		{ 
			this.cutInEffect.Pause(pause);
		}
		if (this.secretCutInEffect)
		{
			this.secretCutInEffect.Pause(pause);
		}
		if (this.secretCRI)
		{ 
			this.secretCRI.PlayPause(pause);
		}
		if (this.chainEffect)
		{
			this.chainEffect.Pause(pause);
		}
		if (this.cutInLabel)
		{ 
			this.cutInLabel.Pause(pause);
		}
	}

	/// <summary>
	/// Unpauses each live effect; a chain effect also forwards to the current action's ChainUpdate.
	/// </summary>
	private void EffectUpdate()
	{
		if (this.secretCutInEffect)
		{
			this.SecretCutInUpdate();
		}
		if (this.cutInEffect)
		{
			this.cutInEffect.Pause(false);
		}
		if (this.chainEffect)
		{
			this.ChainUpdate();
		}
		if (this.cutInLabel)
		{ 
			this.cutInLabel.Pause(false);
		}
	}

	/// <summary>
	/// Returns true only when nothing is current or queued. With infos A, B and C inserted while A
	/// runs, the order is A, C, B. It still returns false in the frame an action ends.
	/// </summary>
	public bool ActionUpdate()
	{
		if (this.currentInfo == null && this.infos.Count == 0 && this.inserts.Count == 0)
		{
			return true;
		}

		if (this.currentInfo == null)
		{
			this.currentInfo = this.inserts.Count == 0 ? this.infos.Dequeue() : this.inserts.Dequeue();
		}

		this.currentInfo.RouteUpdate();

		if (this.currentInfo.IsEnd())
		{
			this.currentInfo.Destroy();
			this.currentInfo = null;
		}

		return false;
	}

	private void ChainUpdate()
	{
		this.chainEffect.Pause(false);

		if (this.currentInfo != null)
		{ 
			this.currentInfo.ChainUpdate();
		}
	}

	private void SecretCutInUpdate()
	{
		this.secretCutInEffect.Pause(false);

		switch (this.secretPhase)
		{ 
			case SecretPhase.Start:
			{
				if (this.secretCutInEffect.isPlay())
				{ 
					break;
				}

				this.secretCutInEffect.PlayEffect("Start", "End", true, false);
				this.secretPhase = SecretPhase.Loop;

				if (this.secretCRI)
				{
					this.secretCRI.PlayPause(false);
				}

				break;
			}

			case SecretPhase.Loop:
			{ 
				// The loop ends once the movie is gone or finished; until then the movie is kept
				// unpaused.
				if (!this.secretCRI || this.secretCRI.IsPlayEnd())
				{ 
					this.secretCutInEffect.PlayEffect("End", string.Empty);
					this.secretPhase = SecretPhase.End;
					break;
				}

				this.secretCRI.PlayPause(false);
				break;
			}

			case SecretPhase.End:
			{
				if (this.secretCutInEffect.isPlay())
				{ 
					break;
				}

				// Destroys the movie and the effect; Exit matches no case, so later calls only
				// unpause.
				UnityEngine.Object.Destroy(this.secretCRI.cacheObj);
				UnityEngine.Object.Destroy(this.secretCutInEffect.cachedGameObject);
				this.secretPhase = SecretPhase.Exit;
				break;
			}
		}
	}

	/// <summary>
	/// Destroys the clear texture and drops callbacks and queued normal actions.
	/// </summary>
	public void Destroy()
	{
		if (this.clearTex)
		{ 
			UnityEngine.Object.Destroy(this.clearTex);
		}
		this.marker = null;
		this.chainEffect = null;
		this.followEffect = null;
		this.noCutInCreateCall = null;
		this.cutInCreateCall = null;
		this.rareCutInCreateCall = null;
		this.secretNormalCutInCreateCall = null;
		this.secretCutInCreateCall = null;
		this.secretCRICreateCall = null;
		this.chainCreateCall = null;
		this.chainEnemyCreateCall = null;
		this.chainCutInEffectCall = null;
		this.cutInLabelCreateCall = null;
		this.beginBlindCall = null;
		this.endBlindCall = null;
		this.comboBonusCall = null;
		this.infos.Clear();
	}
}
