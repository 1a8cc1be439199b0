/*
 * Drives the character detail screen. Initialize creates the card holder once, looks up the Unit
 * for the current mode and switches battle-only controls on or off. It also shows an unlock hint
 * for non-battle units and starts a coroutine that ends in LoadEndSetup with the card texture.
 * OnChangeUnitDetailParam then fills the status, passive and skill panels, favorites, awakening
 * labels and league or mission styling. The remaining methods switch tabs by toggling panels and
 * depths, open nested windows, and manage the character-type icons and popup.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UnitDetail : MonoBehaviour
{
	public const float DETAIL_RARE_POSX = 27.5f;
	public const float DETAIL_ABILITY_POSX = 49f;

	#region // Serialize field

	[SerializeField] public GameObject favoriteButton;
	[SerializeField] public UISprite favorite = null;
	[SerializeField] public Transform abilityContents = null;
	[SerializeField] public Transform unitCardParent = null;
	[SerializeField] public Transform createCharaTypePopUp;
	[SerializeField] public GameObject charaTypePopUpPrefab;
	[SerializeField] public GameObject unitCardBasePrefab = null;
	[SerializeField] public List<UISprite> abilityList = new List<UISprite>();
	[SerializeField] public UnitDetailStatus status = null;
	[SerializeField] public UnitDetailPassiveInfo passive = null;
	[SerializeField] public UnitDetailSkillInfoEx skill = null;
	[SerializeField] public UnitDetailTab statusTab = null;
	[SerializeField] public UnitDetailTab passiveTab = null;
	[SerializeField] public UnitDetailTab skillTab = null;
	[SerializeField] public GameObject statusInfo = null;
	[SerializeField] public GameObject passiveInfo = null;
	[SerializeField] public GameObject skillInfo = null;
	[SerializeField] public GameObject MissionStatus = null;	//ミッション用成長情報
	[SerializeField] public GameObject NinkaiStatus = null;		//隣界決戦用成長情報
	[SerializeField] public GameObject CostRoot = null;			//CostRootの名前が怪しい。ゲーム開始時と戦績用のUIの親オブジェクト

	[SerializeField] public UISprite UnitDetaillBg;				//キャラ詳細UI背景スプライト:隣界紙背景色
	[SerializeField] public UISprite ChangeDetailButton;		//キャラ詳細ミッション/隣界切り替えボタンスプライト:隣界紙背景色
	[SerializeField] public UISprite ChangeDetailButtonIcon;	//キャラ詳細ミッション/隣界切り替えボタンアイコンスプライト:タップを促すやつ
	[SerializeField] public BoxCollider ChangeDetailButton_bc;	//キャラ詳細ミッション/隣界切り替えボタンコライダー
	[SerializeField] public UILabel ChangeDetailButtonLabel;	//キャラ詳細ミッション/隣界切り替えボタン文字スプライト:隣界紙背景色
	[SerializeField] public GameObject ChangeDetailButton_obj;	//キャラ詳細ミッション/隣界切り替えボタンゲームオブジェクト(配下全部IFになります)
	[SerializeField] public GameObject ConnectSkillButton;		//隣接スキルボタン
	[SerializeField] public GameObject ConnectSkillBg;			//隣接スキルボタン背景
	[SerializeField] public GameObject CharaType;				//キャラタイプ親オブジェクト
	[SerializeField] public GameObject PlusSpObj;				//★5達成特殊アビリティ解放条件情報
	[SerializeField] public UILabel plusSpLabel;				//★5達成特殊アビリティ解放条件情報
	public Texture2D loadTexture;

	[SerializeField] public UISprite CharatypeIconSprite;				//キャラタイプアイコンスプライト
	[SerializeField] public GameObject CharatypeIconPrefab;			//キャラタイプアイコンprefab
	[SerializeField] public GameObject exAwakeInfoObject;				//限界突破情報用のオブジェクト格納先
	[SerializeField] public GameObject[] exAwakeInfos;					//限界突破情報用のオブジェクト
	[SerializeField] public HomeAbilityIconManager abilityIconMgr;

	#endregion
	
	[SerializeField] public UIGrid CharaTypeIcon_grid = null;
	public int tabDepthFront = 35;
	public int tabDepthCenter = 30;
	public int tabDepthBack = 25;
	public UnitCardBase unitCardBase { get; private set; }

	// ロード中フラグ
	bool _isLoadComplete = false;
	/// <summary>
	/// Reading returns true only once after a load finishes and then resets, so only the first poll
	/// sees it. isKeptCompleted stays set.
	/// </summary>
	public bool isLoadComplete 
	{ 
		get
			{
				if(_isLoadComplete == true)
				{
					_isLoadComplete = false;
					return true;
				}
				return false;
			}
		private set
			{
				_isLoadComplete = value;
			}
	}

	Net.CharaData charaData = null;
	Unit unitData = null;
	public bool isKeptCompleted = false;

	bool charaTypePopUpCreateState = false;
	/// <summary>
	/// Set in OnChangeUnitDetailParam and passed to the tab methods to hide the passive and skill
	/// tabs for units that cannot battle.
	/// </summary>
	private bool isCanBattle = true; // 戦闘に使用できるキャラか
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }

	public bool Initialize(Net.CharaData _charaData, Texture2D texture, Action texLoadCallback = null )
	{
		// The card holder is built once and reused. DeleteUnitDetailCard destroys it and nulls it,
		// so the next Initialize builds a new one.
		if( unitCardBase == null )
		{
			unitCardBase = ResourceManager.CreateObject<UnitCardBase>(unitCardBasePrefab, unitCardParent);
			GameObject pageBase = unitCardBase.CreateTrimmingStructure();
		}

		charaData = _charaData;
		// Ids below 1 make Initialize return false, but the card holder has already been created
		// by then.
		if(charaData == null || charaData.chara_id < 1)
			return false;

		unitData = ed.GetUnit(charaData.chara_id, ed.paramMode);

		// ミッションで非使用キャラか
		bool isCanBattle = unitData.CanBattle;
		// The local isCanBattle declared above shadows the field, so these toggles use the unit's
		// value directly. The field itself is assigned in OnChangeUnitDetailParam.
		ChangeDetailButton.enabled = isCanBattle;
		ChangeDetailButtonLabel.enabled = isCanBattle;
		ChangeDetailButtonIcon.enabled = isCanBattle;
		ChangeDetailButton_bc.enabled = isCanBattle;
		ConnectSkillButton.SetActive(isCanBattle);
		ConnectSkillBg.SetActive(isCanBattle);
		// The hint appears only for non-battle units with a language id other than empty or "_".
		// The format argument is picked in priority order: dropPlus_sp, dropPlus_a, dropPlus_s,
		// then the luck-up item value for type3 97. Otherwise the unformatted text is shown.
		if( !isCanBattle &&
			!string.IsNullOrEmpty(unitData.detailTextLangId) &&
			unitData.detailTextLangId != "_" )
		{
			if( 0 < unitData.dropPlus_sp )
			{
				PlusSpObj.SetActive( true );
				plusSpLabel.text = string.Format( ed.GetLanguageData(unitData.detailTextLangId), unitData.dropPlus_sp );
			}
			else if( 0 < unitData.dropPlus_a )
			{
				PlusSpObj.SetActive( true );
				plusSpLabel.text = string.Format( ed.GetLanguageData(unitData.detailTextLangId), unitData.dropPlus_a );
			}
			else if( 0 < unitData.dropPlus_s )
			{
				PlusSpObj.SetActive( true );
				plusSpLabel.text = string.Format( ed.GetLanguageData(unitData.detailTextLangId), unitData.dropPlus_s );
			}
			else if( unitData.type3 == 97 )
			{
				PlusSpObj.SetActive( true );
				plusSpLabel.text = string.Format( ed.GetLanguageData(unitData.detailTextLangId), ed.playerParamInfo.m_luckUpItem.GetLuckUpItemValue(unitData.id) );
			}
			else
			{
				PlusSpObj.SetActive( true );
				plusSpLabel.text = ed.GetLanguageData(unitData.detailTextLangId);
			}
		}
		else
		{
			PlusSpObj.SetActive(false);
		}

		// Both flags are cleared before the new load so that a completion from an earlier
		// character is not read.
		isLoadComplete = false;
		isKeptCompleted = false;
		// With no texture supplied, the card texture is loaded after the common resources. A
		// supplied texture only waits for the common resources and is then used as is.
		if( texture == null )
		{
			StartCoroutine(LoadUnitCardResources( unitData, ( Texture2D tex )=> { LoadEndSetup(tex); } ));
		}
		else
		{
			StartCoroutine(LoadTtPResources( unitData, ()=> { LoadEndSetup(texture); } ));
		}


		OnChangeUnitDetailParam();
		ChangeUnitDetailUIEnabled( ed.paramMode == GameConfig.BattleMode.League );

		//タイププレビューpopUPを削除
		CreateCharaTypeIcon(unitData);
		NGUITools.DestroyChildren(createCharaTypePopUp);
		return true;
	}

	void LoadEndSetup( Texture2D texture )
	{
		// If the card holder was deleted while loading, the texture is unloaded instead of kept.
		// The completion flags are set in both cases.
		if(unitCardBase)
		{
			loadTexture = texture;

			//　画像が読み込まれてたらそのテクスチャを表示
			unitCardBase.Initialize(texture, unitData.id, unitData.cardImageId, false);
			unitCardBase.MakePixelPerfect();
		}
		else
		{
			Resources.UnloadAsset(texture);
		}

		isLoadComplete = true;
		isKeptCompleted = true;
	}

	IEnumerator LoadUnitCardResources( Unit unitData, Action<Texture2D> callback )
	{
		SingleObject<TtPResourceManager>.instance.LoadResources( unitData.cardImageId );

		while (SingleObject<TtPResourceManager>.instance.IsLoading) {
			yield return null;
		}

		// The card texture loads only after TtPResourceManager stops loading, and the callback
		// receives that texture.
		StartCoroutine( ed.abrm.LoadUnitCardTextureCoroutine(unitData.cardImageId, (Texture2D tex)=> { if (callback != null) { callback(tex); } }));

	}
	/// <summary>
	/// Tts/tt_pResourcesにある共通画像の読み込み
	/// </summary>
	/// <returns></returns>
	IEnumerator LoadTtPResources( Unit unitData, Action callback )
	{
		SingleObject<TtPResourceManager>.instance.LoadResources( unitData.cardImageId );

		while (SingleObject<TtPResourceManager>.instance.IsLoading) {
			yield return null;
		}

		if (callback != null) { callback(); }
	}

	/// <summary>
	/// 隣接スロットに設置されているスキル効果を表示する
	/// </summary>
	/// <param name="unit"></param>
	private void SetAbilityIconEnable(Unit unit, uint abilityCount)
	{
		abilityIconMgr.SetMember(unit, abilityCount);
		abilityIconMgr.SetCollider(true);
	}

	public void SetCharaFavorite(bool _isFavorite)
	{
		favorite.spriteName = ed.GetFavoriteIconName(_isFavorite);
	}

	public void SetSkillData(Unit unit, bool isSSkill)
	{
		Unit skill_unit = unit;
		uint unitId = unit.id;
		bool flag2;
		// Walks the evoId chain from the given unit to the first form that uses the skill. For
		// example, if A has no skill and evolves to B, which has one, B's skill is shown and
		// grayed out. If the chain reaches 0 without a match, skill_unit is the last form checked
		// and the skill is hidden.
		while (unitId != 0u)
		{
			skill_unit = ed.GetUnit(unitId, ed.paramMode);
			flag2 = !isSSkill ? skill_unit.IsUseSkill() : skill_unit.IsUseSSkill();
			if (flag2)
			{
				break;
			}
			unitId = skill_unit.evoId;
		}

		//新しいスキル管理クラスでスキルタイプを取り直し
		flag2 = !isSSkill ? skill_unit.IsUseSkill() : skill_unit.IsUseSSkill();
		if (flag2)
		{
			if (isSSkill) skill.sSkillDetail.SetActive(true);
			else skill.skillDetail.SetActive(true);
			skill.Initialize(skill_unit, isSSkill);
			if (isSSkill) skill.sSkillDetail.GrayOut(skill_unit.id != unit.id);
			else skill.skillDetail.GrayOut(skill_unit.id != unit.id);
		}
		else
		{
			if (isSSkill)
			{
				skill.sSkillDetail.SetActive(false);
				skill.SetInfoInNoSSkill();
			}
			else skill.skillDetail.SetActive(false);
		}
	}

	public void TabEnableStatus(Unit _unit)
	{
		SetTabActive(_unit, true, false, false, isCanBattle);
	}

	public void TabEnablePassive(Unit _unit)
	{
		SetTabActive(_unit, false, true, false, isCanBattle);
	}

	public void TabEnableSkill(Unit _unit)
	{
		SetTabActive(_unit, false, false, true, isCanBattle);
	}

	private void SetTabActive(Unit _unit, bool _isStatus, bool _isPassive, bool _isSkill, bool _isCanBattleChara)
	{
		// Passive and skill tabs are hidden entirely for non-battle units. The chosen tab is drawn
		// in front; choosing status gives depths 35, 30 and 25.
		passiveTab.gameObject.SetActive(_isCanBattleChara);
		skillTab.gameObject.SetActive(_isCanBattleChara);

		statusTab.SetActive(_isStatus);
		statusInfo.SetActive(_isStatus);

		passiveTab.SetActive(_isPassive);
		passiveInfo.SetActive(_isPassive);

		skillTab.SetActive(_isSkill);
		skillInfo.SetActive(_isSkill);

		if(_isStatus)
		{
			statusTab.Depth(tabDepthFront);
			passiveTab.Depth(tabDepthCenter);
			skillTab.Depth(tabDepthBack);
		}
		else if(_isPassive)
		{
			statusTab.Depth(tabDepthCenter);
			passiveTab.Depth(tabDepthFront);
			skillTab.Depth(tabDepthCenter);
		}
		else if(_isSkill)
		{
			statusTab.Depth(tabDepthBack);
			passiveTab.Depth(tabDepthCenter);
			skillTab.Depth(tabDepthFront);
		}
	}

	/// <summary>
	/// Also unloads the held card texture and disables the ability icons.
	/// </summary>
	public void DeleteUnitDetailCard()
	{
		if(unitCardBase != null)
		{
			DestroyObject(unitCardBase.gameObject);
			unitCardBase = null;
		}

		if (loadTexture)	{ Resources.UnloadAsset(loadTexture); }
		loadTexture = null; 

		abilityIconMgr.Disabled();
	}

	public void OpenUnitConnectSkillDetail(Unit unit, Net.CharaData charaData)
	{
		// Each nested window closes itself as soon as its callback runs.
		cm.OpenNested1Window(CommonManager.CommonNestedWindowType.UnitConnectSkillDetail, (Action closeDialog) =>	{
				closeDialog();
			}, unit, charaData);
	}

	public void OpenMissionStatusWindow(Net.CharaData charaData)
	{
		cm.OpenNested1Window(CommonManager.CommonNestedWindowType.MissionStatus, (Action closeDialog) =>	{
				closeDialog();
			}, charaData);
	}

	public void OpenLeagueStatusWindow(Net.CharaData charaData)
	{
		cm.OpenNested1Window(CommonManager.CommonNestedWindowType.LeagueStatus, (Action closeDialog) =>	{
				closeDialog();
			}, charaData);
	}

	/// <summary>
	/// キャラ通常表示と隣界決戦表示スイッチ
	/// </summary>
	public void OnChangeUnitDetailParam(bool _isTabReset = true)
	{
		if(charaData == null || charaData.chara_id < 1)
			return;
		
		// The unit is re-read for the current paramMode, so calling this after a mode switch
		// refreshes every panel. unitCardBase must already exist, as Initialize ensures.
		unitData = ed.GetUnit(charaData.chara_id, ed.paramMode);

		//キャラ画像サイズ調整
		Transform imageBase = unitCardBase.transform.parent;
		imageBase.transform.localPosition = GameConfig.UNIT_DETAIL_POSITION;
		imageBase.transform.localScale = GameConfig.UNIT_DETAIL_SCALE;

		status.Initialize(charaData, ()=>{});
		passive.Initialize( unitData.fieldSkillId, unitData.buddySkillId, ()=>{} );
		SetSkillData(unitData, false);
		SetSkillData(unitData, true);

		//隣接スキル枠の描画（戦績用と、出撃力投入のキャラ情報）
		SetAbilityIconEnable(unitData, charaData.ability_count);


		//お気に入りフラグ設定
		switch((TransitMode)ed.transitParam.to)
		{
		// ホームから呼び出された場合
		case TransitMode.UnitDetail_Status:
		case TransitMode.UnitDetail_StatusPageJump:
			favorite.transform.parent.gameObject.SetActive( ed.IsExsistCharaData( charaData.chara_no ) );
			SetCharaFavorite((charaData.favorite_flag != 0) ? true : false);
			break;
			//限界突破・合成の場合非表示
		case TransitMode.UnitDetail_Evolve_UXView:
		case TransitMode.UnitDetail_Mix_UXView:
		case TransitMode.UnitDetail_ExceedLimit_UXView:
		case TransitMode.UnitDetail_BlazingEvolve_UXView:
		case TransitMode.UnitDetail_RevertEvolve_UXView:
		case TransitMode.UnitDetail_Status_GetFirst:
		case TransitMode.UnitDetail_Status_Mix:
		case TransitMode.UnitDetail_Status_Evolve:
		case TransitMode.UnitDetail_Status_Gasha:
			favorite.transform.parent.gameObject.SetActive(false);	//ボタンを非表示にする
			break;
		}

		isCanBattle = unitData.CanBattle;
		if( _isTabReset ) TabEnableStatus(unitData);

		// All awakening labels are hidden first. Enabled ones then fill slots from 0 in the order
		// limit break, blazing, reversion; with only the last two enabled, they take slots 0 and
		// 1.
		for( int i = 0; i < exAwakeInfos.Length; ++i ) { exAwakeInfos[i].SetActive( false ); }

		int exCount = 0;
		if( unitData.IsExLimitEnabled(charaData) && exCount < exAwakeInfos.Length)		SetExAwakeString( exAwakeInfos[exCount++], "charadetail_limit_break_txt");
		if( unitData.IsEvo2MixEnabled && exCount < exAwakeInfos.Length)					SetExAwakeString( exAwakeInfos[exCount++], "charadetail_blazing_awaken_txt");
		if( unitData.IsDegMixEnabled && exCount < exAwakeInfos.Length)					SetExAwakeString( exAwakeInfos[exCount++], "charadetail_reversion_txt");

		ChangeUnitDetailUIEnabled( ed.paramMode == GameConfig.BattleMode.League );

	}
	public void ChangeUnitDetailUIEnabled( bool _isLeague )
	{
		// League mode tints the background and switch button, shows the league growth panel and
		// hides the mission and cost panels. Other modes do the reverse with white.
		Color color		= _isLeague ? GameConfig.LEAGUE_UNIT_DETAIL_BG_COLOR : Color.white;

		UnitDetaillBg.color = color;			//キャラ詳細UI背景
		ChangeDetailButton.color = color;		//キャラ詳細ミッション/隣界切り替えボタンスプライト

		MissionStatus.SetActive( !_isLeague );
		NinkaiStatus.SetActive( _isLeague );
		
		ChangeDetailButtonLabel.text = ed.GetLanguageData( _isLeague ? "common_name_633" : "common_name_632" );
		CostRoot.SetActive( ! _isLeague );			// CostRoot文字列怪しい。ゲーム開始時と戦績らへんのステータスの親オブジェクト
	}

	void SetExAwakeString( GameObject targetObject, string fileName)
	{
		// The object is shown even when it has no TextureString child, in which case its texture
		// is left unchanged.
		targetObject.SetActive( true );
		TextureString textureString = targetObject.GetComponentInChildren<TextureString>();
		if( textureString != null )
		{
			textureString.fileName = fileName;
			textureString.SetTexture( ResourceManager.ShaderFormat.RGBA );
		}
	}

	public void CreateCharaTypeIcon(Unit unit)
	{
		// The grid is rebuilt from scratch. Each nonzero type adds one icon scaled to 0.7, and
		// zero entries add nothing.
		NGUITools.DestroyChildren(CharaTypeIcon_grid.transform);

		for(int i = 0; i < unit.charaTypes.Length; i++)
		{
			if(unit.charaTypes[i] == 0u)
				continue;

			UnitTypeData typeData = ed.GetUnitTypeDataList(unit.charaTypes[i]);

			if(typeData != null)
			{
				CharatypeIconSprite.spriteName = typeData.typeSpriteName;
			}

			// 項目の追加
			GameObject pickupItemObject = Instantiate(
				CharatypeIconPrefab,
				CharaTypeIcon_grid.transform.position,
				Quaternion.identity
				) as GameObject;

			// 追加した項目の親にGridを指定
			pickupItemObject.transform.parent = CharaTypeIcon_grid.transform;
			// 追加した項目のサイズを調整
			pickupItemObject.transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
		}
		CharaTypeIcon_grid.Reposition();
	}

	public void OnClickCreateCharatypePopUp()
	{
		// Existing popups are cleared on every click. While the state flag is still set, nothing
		// is recreated until NotOnClickActiveState_CharatypePopUp clears it.
		NGUITools.DestroyChildren(createCharaTypePopUp);
		createCharaTypePopUp.gameObject.SetActive(true);

		// 要素間のオフセット
		int tmpPopUp = 0;
		// キャラタイプの数
		int charaTypeCount = 0;
		// 開いてなかったら開く
		if(!charaTypePopUpCreateState)
		{
			for(int i = 0; i < unitData.charaTypes.Length; i++)
			{
				if(unitData.charaTypes[i] != 0u)
				{
					charaTypeCount++;
					// The offset counts nonzero types after index 0. For types {5,0,7}, the count
					// is 2 and the offset is 1, so the popup sits 0.065 higher.
					if(i > 0) tmpPopUp++;
				}
			}

			// キャラタイプがなかったら何もしない
			if(charaTypeCount == 0)
				return;

			// 要素のサイズ
			float poupPop = 0.065f;
			// 項目の座標
			Vector3 popUpPopPocision = new Vector3(createCharaTypePopUp.position.x , createCharaTypePopUp.position.y + (poupPop) * tmpPopUp, createCharaTypePopUp.position.z);
			NGUITools.DestroyChildren(createCharaTypePopUp);
			// 項目の追加
			GameObject charaTypePopUpObject = Instantiate(
				charaTypePopUpPrefab,
				popUpPopPocision,
				Quaternion.identity
				) as GameObject;

			// 追加した項目の親にcreateCharaTypePopUpを指定
			charaTypePopUpObject.transform.parent = createCharaTypePopUp.transform;
			// 追加した項目のサイズを調整
			charaTypePopUpObject.transform.localScale = Vector3.one;
			charaTypePopUpObject.GetComponent<CharaTypePopUp>().UnitDataSet(unitData , poupPop);

			// popUpの作成状態
			charaTypePopUpCreateState = true;
		}
	}

	public void NotOnClickActiveState_CharatypePopUp()
	{
		createCharaTypePopUp.gameObject.SetActive(false);
		// popUpを閉じてる状態にしとく
		charaTypePopUpCreateState = false;
	}
}
