/*
 * Holds the shared screen layers and routes background, transition and dialog requests from the
 * rest of the game into the pages owned by pageManager. A scene change flows from
 * SetEnableBackground into SetBackgroundTexture, which takes an inspector texture or starts an
 * asset-bundle load, crops the texture in TrimmingUniversal once it is in place, and then toggles
 * the tower and league roots. Every frame, Update turns off all three UI cameras while page tweens
 * or systemFade are running, keeps them off for a further 0.1 seconds, and refreshes the request
 * badge. Start must run before fades use the wipe, because TransitionInit creates TransitionWipe
 * there, and SceneFadeIn and SceneFadeOut choose between the wipe and systemFade from
 * IsWipeEnable. The dialog helpers turn enum values into language-data keys through
 * ed.GetLanguageData and open the matching page, and the connect-skill helpers keep at most one
 * notice producer alive at a time.
 */
using Net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AssetBundleResource;

/// <summary>
/// Other code reaches this component through SingleObject&lt;CommonManager&gt;.instance, and
/// several members below check SingleObject&lt;CommonManager&gt;.isInstance before they touch
/// pageManager, so those members return a neutral value instead of failing when the singleton is
/// not registered.
/// </summary>
public class CommonManager : SingleObject<CommonManager>
{
    /// <summary>
    /// Set back to true at the end of every SceneFadeOut call, whichever fade path that call took.
    /// </summary>
    public bool isFadeEffect = true;
	/// <summary>
	/// Read by ConnectSkillNoticeAnimation for virtualHeight, virtualWidth and
	/// transform.lossyScale.x, which place and size the connect-skill notice plate.
	/// </summary>
	public UniversalResolution LastLayer_UniversalResolution;

	[Serializable]
	public class BackgroundTextures
	{
		public Texture2D backgroundTitle;
		public Texture2D backgroundCommon;
		public Texture2D backgroundUnitDetail;
		public Texture2D backgroundArena;
		public Texture2D backgroundBattleResult;
		public Texture2D backgroundTower;
		public Texture2D backgroundLeague;
		public Texture2D backgroundWhite;
	}

	public BackgroundTextures backgroundTextures;
	/// <summary>
	/// When nothing is assigned in the inspector, Start adds this blur to lastCamera's GameObject
	/// and leaves it disabled, and SetBackgroundBlur only toggles it. If lastCamera is missing at
	/// Start, the field stays null and blur requests do nothing.
	/// </summary>
	public UnityStandardAssets.ImageEffects.Blur backgroundBlur;
	/// <summary>
	/// The single widget whose mainTexture, material, width, height, color and uvRect are all
	/// rewritten by each SetBackgroundTexture call. TrimmingUniversal reads its width and height
	/// back to compute the crop.
	/// </summary>
	public UITexture background;
	/// <summary>
	/// Each scene branch in SetBackgroundTexture either calls DisableBgObjectSetting or passes four
	/// flags to SetBgObjectSetting. For branches that load from a bundle, this happens inside the
	/// load callback, so the background objects change together with the texture.
	/// </summary>
	public CommonBgObject commonBgObject;
	/// <summary>
	/// Almost every dialog and window method below forwards to a page on this object without a null
	/// check, so it has to be assigned before any of them is called. Only the isOpen… getters,
	/// SetTransitMaskCollider and getTransitMaskCollider guard against null.
	/// </summary>
	public CommonPageManager pageManager;
	public UIManager uiManager;
	public StoryManager storyPlayer;
	public Transform storyPlayerEvent;
	/// <summary>
	/// lastCamera, commonCamera and systemCamera are the three cameras MaskEvent enables or
	/// disables. Each one is null-checked there, so an unassigned camera is simply skipped.
	/// </summary>
	public UICamera lastCamera;
	public UICamera commonCamera;
	public UICamera systemCamera;
	/// <summary>
	/// SceneFadeIn and SceneFadeOut fall back to this fade when the wipe is not enabled.
	/// IsTransitMaskNeeded also treats a running fade (InOperation) as a reason to keep the cameras
	/// masked.
	/// </summary>
	public SystemFade systemFade;
	public SystemDialog systemDialog;
	/// <summary>
	/// universal supplies VirtualWidthInt and VirtualHeightInt, which become the background
	/// widget's size on every SetBackgroundTexture call.
	/// </summary>
	public VirtualResolution resolution;
	public UniversalResolution universal;
	public GameObject LastLayer;
	public GameObject CommonLayer;
	public GameObject StoryLayer;
	public GameObject SystemLayer;
	/// <summary>
	/// TransitionInit takes the wipe's VirtualResolution and render layer from wipeLayer, and
	/// parents the wipe under wipeLayerEvent.
	/// </summary>
	public GameObject wipeLayer;
	public Transform wipeLayerEvent;
	public Transform commonLayerContens;
	public GameObject sceneLabelContentsPrefab;
	public Transform systemDialogRoot;

	/// <summary>
	/// Shown or hidden on every frame by FooterIconRequestCount, so setting it active from anywhere
	/// else lasts only until the next Update.
	/// </summary>
	public GameObject RequestCountBatch;
	public UILabel RequestNewCount;
	public GameObject PagePaymentItemDialog;
	public GameObject shopCampaignBatch;
    /// <summary>
    /// towerUxRoot and leagueUxRoot are switched by SetTowerUx and SetLeagueUx at the end of each
    /// SetBackgroundTexture call. They are never left in their previous state: each call sets them
    /// explicitly to true or false.
    /// </summary>
    public GameObject towerUxRoot;
    public GameObject leagueUxRoot;

    public GameObject checkLangIdPrefab;
    public Transform  checkLangIdAnchor;

    /// <summary>
    /// Prefab instantiated by ConnectSkillNoticeAnimation. Its root must carry a
    /// ConnectSkillProducer component, because the instance's GetComponent result is used without a
    /// null check.
    /// </summary>
    public GameObject connectSkillProducer;

	/// <summary>
	/// Replaced at runtime by TransitionInit, which Start calls, so any value assigned in the
	/// inspector is overwritten. The wipe methods null-check it, which keeps fades harmless before
	/// Start has run.
	/// </summary>
	public BattleWipe TransitionWipe;
	public BattleMultiStamp battleMultiStamp;
	/// <summary>
	/// When true, SceneFadeIn and SceneFadeOut use TransitionWipe instead of systemFade.
	/// SceneFadeOut sets it back to false after starting a wipe-out, so every transition that wants
	/// the wipe has to set it again.
	/// </summary>
	public bool IsWipeEnable = false;
    public CommonTips commonTips;
	/// <summary>
	/// トランジット時、TransitMaskを張る時間
	/// </summary>
	private float transitMaskTime = 0f;

	public TransitParam helpTransitParam = new TransitParam();

	public Action<uint> multiStampCallback;

    /// <summary>
    /// The notice producer currently on screen. ConnectSkillNoticeAnimation destroys it through
    /// ObjDestroy before it creates a replacement, so at most one exists at a time.
    /// </summary>
    private ConnectSkillProducer Parentobject;

    /// <summary>
    /// Casts ed.transitParam.to through int to TransitMode and hands it to commonTips with true, so
    /// the tip shown follows the destination of the current transit.
    /// </summary>
    public void SetCommonTips()
    {
        commonTips.SetTipsValue((TransitMode)(int)ed.transitParam.to, true);
    }

    public UISprite systemFadeSprite;


	#region Accesor

	/// <summary>
	/// ed and sm re-read their singletons on every access instead of caching them, so they always
	/// point at whichever instance is registered at that moment.
	/// </summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }

	/// <summary>
	/// 汎用的なカメラでの遷移を行うマスク
	/// </summary>
	public enum eMask
	{
		/// <summary>
		/// シーン遷移用
		/// </summary>
		Fade,
		/// <summary>
		/// トランジット時マスク用
		/// </summary>
		Transit,
		None
	}

	#endregion

	#region INTERFACE

	/// <summary>
	/// Creates campaignUIManager in Awake so that it exists before any Start method, including this
	/// class's own coroutine Start, runs.
	/// </summary>
	protected void Awake(){
        campaignUIManager = new CampaignUIManager();
    }

    /// <summary>
    /// NonSerialized keeps the serializer from storing or restoring this object, so the instance
    /// built in Awake is the only one used.
    /// </summary>
    [NonSerialized]
    public CampaignUIManager campaignUIManager;

    /// <summary>
    /// bgObjectFooterPrefab is instantiated exactly once, by Start, under bgObjectFooterRoot.
    /// </summary>
    public Transform bgObjectFooterRoot;
    public GameObject bgObjectFooterPrefab;

	/// <summary>
	/// Declared as an IEnumerator, so the engine runs Start as a coroutine. It never yields before
	/// its final yield break, so the whole body still finishes in the first frame.
	/// </summary>
	IEnumerator Start()
	{
		// The blur is created only when a camera is available and no blur was assigned. It uses
		// the BlurEffectConeTap shader with 4 iterations and a spread of 0.6, and starts disabled
		// until SetBackgroundBlur(true) is called.
		if(lastCamera != null && backgroundBlur == null)
		{
			backgroundBlur = lastCamera.gameObject.AddComponent<UnityStandardAssets.ImageEffects.Blur>();
			backgroundBlur.blurShader = Shader.Find ("Hidden/BlurEffectConeTap");
			backgroundBlur.iterations = 4;
			backgroundBlur.blurSpread = 0.6f;
			backgroundBlur.enabled = false;
		}

        // The Transform.parent setter keeps the world position and scale, so the local scale and
        // position are reset afterwards to seat the footer exactly at the root's origin at unit
        // scale.
        GameObject bgFooterobj = (GameObject)Instantiate(bgObjectFooterPrefab);
        Transform footerTrans = bgFooterobj.transform;
        footerTrans.parent = bgObjectFooterRoot;
        footerTrans.localScale = Vector3.one;
        footerTrans.localPosition = Vector3.zero;
                
		// Background objects start disabled, and the wipe is created last. This is the point after
		// which SceneFadeIn and SceneFadeOut can use TransitionWipe.
		commonBgObject.DisableBgObjectSetting();
		TransitionInit();

        yield break;
	}

    /// <summary>
    /// Defaults that are overwritten from universal at the top of every SetBackgroundTexture call.
    /// The load callbacks read these fields when they run, not when the load started, so they pick
    /// up the most recent values.
    /// </summary>
    private int baseScreenWidth = 1000;
    private int baseScreenHeight = 1700;

	/// <summary>
	/// 背景Texture設定
	/// </summary>
	/// <param name="_scene">Scene.</param>
	public void SetBackgroundTexture(SceneList _scene, TransitMode _mode)
	{
		// 背景深度Materialを削除
		if(background.mainTexture != null)
		{
			// Dropping the texture first keeps the previous scene's image from showing while a
			// bundle load for the new scene is still pending.
			background.mainTexture = null;
		}
		if(background.material != null)
		{
			// DestroyImmediate releases the material that the previous call assigned before the
			// branch below creates a new one through ResourceManager.CreateMaterial. Without it,
			// every background change would leave an old material behind on this widget.
			DestroyImmediate(background.material);
			background.material = null;
		}

        // The virtual size is read again on each call, so a change in the universal resolution
        // takes effect at the next background change.
        baseScreenWidth  = universal.VirtualWidthInt;
        baseScreenHeight = universal.VirtualHeightInt;
        
		switch(_scene)
		{
		// Title prefers the inspector texture, then the first entry of ed.homeBgs, and only when
		// that list is empty does it load BgTitle from the bundles. Only the first entry of
		// homeBgs is ever used.
		case SceneList.SceneTitle:
            if(backgroundTextures.backgroundTitle == null)
            {
                if (ed.homeBgs.Any())
                {
                    Texture2D homeBgTex = ed.homeBgs.First();
                    background.mainTexture = homeBgTex;
                    background.material = ResourceManager.CreateMaterial(homeBgTex);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.DisableBgObjectSetting();
                    TrimmingUniversal();
                }
                else
                {
                    // Asynchronous path: the widget stays without a texture until the coroutine
                    // hands the loaded texture to this callback, and the callback repeats the same
                    // sizing, tinting and cropping as the synchronous branches.
                    StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgTitle, (homeBgTex) =>
                    {
                        background.mainTexture = homeBgTex;
                        background.material = ResourceManager.CreateMaterial(homeBgTex);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.DisableBgObjectSetting();
                        TrimmingUniversal();
                    }));
                }
            }
            else
            {
                background.mainTexture = backgroundTextures.backgroundTitle;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundTitle);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;
                commonBgObject.DisableBgObjectSetting();
                TrimmingUniversal();
            }
			break;

		// Notes has no inspector texture field, so it always loads BgNotes from the bundles.
		case SceneList.SceneNotes:
            StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgNotes, (ret) =>
            {
                background.mainTexture = ret;
                background.material = ResourceManager.CreateMaterial(ret);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;
                commonBgObject.DisableBgObjectSetting();
                TrimmingUniversal();
            }));
			break;

		// DownLoader uses backgroundCommon or the bundle's BgCommon, with bg object flags false,
		// true, false, false on both paths, the same flags as the default case.
		case SceneList.SceneDownLoader:
            if (backgroundTextures.backgroundCommon == null)
            {
                StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgCommon, ret =>
                {
                    background.mainTexture = ret;
                    background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, false);
                    TrimmingUniversal();
                }));
            }
            else
            {
                background.mainTexture = backgroundTextures.backgroundCommon;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;
                commonBgObject.SetBgObjectSetting(false, true, false, false);
                TrimmingUniversal();
            }
			break;
		// Home uses the common texture with flags false, true, true, true. It is the only scene
		// that passes true as the third flag.
		case SceneList.SceneHome:
            if (backgroundTextures.backgroundCommon == null)
            {
                StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgCommon, ret =>
                {
                    background.mainTexture = ret;
                    background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, true, true);
                    TrimmingUniversal();
                }));
            }
            else
            {
                background.mainTexture = backgroundTextures.backgroundCommon;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;
                commonBgObject.SetBgObjectSetting(false, true, true, true);
                TrimmingUniversal();
            }
            		break;
		// Mission uses the common texture with flags true, true, false, true. It is the only scene
		// that passes true as the first flag.
		case SceneList.SceneMission:
            if(backgroundTextures.backgroundCommon == null)
            {
                StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgCommon, ret =>
                {
                    background.mainTexture = ret;
                    background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(true, true, false, true);
                    TrimmingUniversal();
                }));
            }
            else
            {
                background.mainTexture = backgroundTextures.backgroundCommon;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;
                commonBgObject.SetBgObjectSetting(true, true, false, true);
                TrimmingUniversal();
            }
			break;
		case SceneList.SceneUnit:
            // SceneUnit picks its texture by mode group: the three Unit_PvP modes use the arena
            // texture, the two Unit_Tower modes use the tower texture, the two Unit_League modes
            // use the league texture, and every other mode uses the common texture. All four
            // groups pass the same flags, false, true, false, true.
            if(_mode == TransitMode.Unit_PvPAddMulti || _mode == TransitMode.Unit_PvPNoSelectOne || _mode == TransitMode.Unit_PvPSelectOne)
            {
                if (backgroundTextures.backgroundArena == null)
                {
                    StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgArena, ret =>
                    {
                        background.mainTexture = ret;
                        background.material = ResourceManager.CreateMaterial(ret);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);
                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundArena;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundArena);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, true);
                    TrimmingUniversal();
                }
            }
            else if (_mode == TransitMode.Unit_TowerAddMulti || _mode == TransitMode.Unit_TowerSelectOne)
            {
                if (backgroundTextures.backgroundTower == null)
                {
                    StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgTower, ret =>
                    {
                        background.mainTexture = ret;
                        background.material = ResourceManager.CreateMaterial(ret);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);
                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundTower;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundTower);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, true);
                    TrimmingUniversal();
                }
            }
            else if (_mode == TransitMode.Unit_LeagueAddMulti || _mode == TransitMode.Unit_LeagueSelectOne)
            {
                if (backgroundTextures.backgroundLeague == null)
                {
                    StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgLeague, ret =>
                    {
                        background.mainTexture = ret;
                        background.material = ResourceManager.CreateMaterial(ret);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);
                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundLeague;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundLeague);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, true);
                    TrimmingUniversal();
                }
            }
            else
            {
                if (backgroundTextures.backgroundCommon == null)
                {
                    StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgCommon, ret =>
                    {
                        background.mainTexture = ret;
                        background.material = ResourceManager.CreateMaterial(ret);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;
                        commonBgObject.SetBgObjectSetting(false, true, false, true);
                        TrimmingUniversal();
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundCommon;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, true);
                    TrimmingUniversal();
                }
            }
			break;

		// UnitDetail's bundle id is not fixed: it comes from ed.getUnitDetailBgTextureID, cast to
		// ABR.TextureId, so ExternalData decides which texture is loaded.
		case SceneList.SceneUnitDetail:
            if (backgroundTextures.backgroundUnitDetail == null)
			{
                StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine((ABR.TextureId)ed.getUnitDetailBgTextureID , ret =>
				{
					background.mainTexture = ret;
					background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
					background.color = Color.white;
					commonBgObject.SetBgObjectSetting(false, true, false, true);
					TrimmingUniversal();
				}));
			}
			else
			{
				background.mainTexture = backgroundTextures.backgroundUnitDetail;
				background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundUnitDetail);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
				background.color = Color.white;
				commonBgObject.DisableBgObjectSetting();
				TrimmingUniversal();
			}
			break;

		case SceneList.SceneGachaResult:
            if (backgroundTextures.backgroundUnitDetail == null)
			{
                StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgGachaResult, ret =>
				{
					background.mainTexture = ret;
					background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
					background.color = Color.white;
					commonBgObject.SetBgObjectSetting(false, true, false, true);
					TrimmingUniversal();
				}));
			}
			else
			{
				background.mainTexture = backgroundTextures.backgroundUnitDetail;
				background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundUnitDetail);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
				background.color = Color.white;
				commonBgObject.DisableBgObjectSetting();
				TrimmingUniversal();
			}
			break;

		case SceneList.SceneArena:
            if(backgroundTextures.backgroundArena == null)
			{
                StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgArena, ret =>
				{
					background.mainTexture = ret;
					background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
					background.color = Color.white;
					commonBgObject.SetBgObjectSetting(false, true, false, true);
					TrimmingUniversal();
				}));
			}
			else
			{
				background.mainTexture = backgroundTextures.backgroundArena;
				background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundArena);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
				background.color = Color.white;
				commonBgObject.SetBgObjectSetting(false, true, false, true);
				TrimmingUniversal();
			}
			break;

		// Battle scenes get no background at all. The texture and material are cleared, the widget
		// size is left unchanged, and TrimmingUniversal is not called, so the uvRect keeps its
		// last value.
		case SceneList.SceneBattle:
		case SceneList.SceneBattleLoader:
			background.mainTexture = null;
			background.material = null;
			commonBgObject.DisableBgObjectSetting();
            break;
		// Battle results and league results share this branch and load BgBattleResult when no
		// inspector texture is assigned.
		case SceneList.SceneBattleResult:
        case SceneList.SceneLeagueResult:
			if(backgroundTextures.backgroundBattleResult == null)
			{
                StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgBattleResult, ret =>
				{
					background.mainTexture = ret;
					background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
					background.color = Color.white;
					commonBgObject.SetBgObjectSetting(false, false, false, true);
					TrimmingUniversal();
				}));
			}
			else
			{
				background.mainTexture = backgroundTextures.backgroundBattleResult;
				background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundBattleResult);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
				background.color = Color.white;
				commonBgObject.SetBgObjectSetting(false, true, false, true);
				TrimmingUniversal();
			}
			break;

		// Gacha draws the white texture tinted black, enlarged by 500 in each direction. With a
		// 1000 × 1700 virtual size the widget becomes 1500 × 2200, and TrimmingUniversal then
		// crops against that larger size.
		case SceneList.SceneGacha:
				background.mainTexture = backgroundTextures.backgroundWhite;
				background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundWhite);
            background.width = baseScreenWidth + 500;
            background.height = baseScreenHeight + 500;
				background.color = Color.black;
				commonBgObject.SetBgObjectSetting(false, true, false, true);
				TrimmingUniversal();
			break;
		// GashaView uses the same black-tinted, enlarged white texture as Gacha, but disables the
		// background objects instead of setting them.
		case SceneList.SceneGashaView:
				background.mainTexture = backgroundTextures.backgroundWhite;
				background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundWhite);
            background.width = baseScreenWidth + 500;
            background.height = baseScreenHeight + 500;
				background.color = Color.black;
				commonBgObject.DisableBgObjectSetting();
				TrimmingUniversal();
			break;

		// Shop and Nekobaa share the common texture with flags false, true, false, true.
		case SceneList.SceneShop:
        case SceneList.SceneNekobaa:
            if (backgroundTextures.backgroundCommon == null)
			{
                StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgCommon, ret =>
				{
					background.mainTexture = ret;
					background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
					background.color = Color.white;
					commonBgObject.SetBgObjectSetting(false, true, false, true);
					TrimmingUniversal();
				}));
			}
			else
			{
				background.mainTexture = backgroundTextures.backgroundCommon;
				background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
				background.color = Color.white;
				commonBgObject.SetBgObjectSetting(false, true, false, true);
				TrimmingUniversal();
			}
			break;

		// Boot assigns the inspector white texture directly, with no bundle load and no null
		// fallback.
		case SceneList.SceneBoot:
				background.mainTexture = backgroundTextures.backgroundWhite;
				background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
            background.width = baseScreenWidth;
            background.height = baseScreenHeight;
				background.color = Color.white;
				commonBgObject.DisableBgObjectSetting ();
				TrimmingUniversal();
			break;

		// StoryPlayer shows the common texture but disables the background objects on both paths.
		case SceneList.SceneStoryPlayer:
            if (backgroundTextures.backgroundCommon == null)
			{
                StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgCommon, ret =>
				{
					background.mainTexture = ret;
					background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
					background.color = Color.white;
					commonBgObject.DisableBgObjectSetting();
					TrimmingUniversal();
				}));
			}
			else
			{
				background.mainTexture = backgroundTextures.backgroundCommon;
				background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
				background.color = Color.white;
				commonBgObject.DisableBgObjectSetting();
				TrimmingUniversal();
			}
			break;

        // Tower uses backgroundTower or the BgTower bundle texture. SetTowerUx below also turns
        // towerUxRoot on for this scene.
        case SceneList.SceneTower:
            if (backgroundTextures.backgroundTower == null)
            {
                StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgTower, ret =>
                {
                    background.mainTexture = ret;
                    background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, true);
                    TrimmingUniversal();
                }));
            }
            else
            {
                background.mainTexture = backgroundTextures.backgroundTower;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundTower);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;
                commonBgObject.SetBgObjectSetting(false, true, false, true);
                TrimmingUniversal();
            }
            break;

        // League uses backgroundLeague or the BgLeague bundle texture. SetLeagueUx below also
        // turns leagueUxRoot on for this scene.
        case SceneList.SceneLeague:
            if (backgroundTextures.backgroundLeague == null)
            {
                StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgLeague, ret =>
                {
                    background.mainTexture = ret;
                    background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;
                    commonBgObject.SetBgObjectSetting(false, true, false, true);
                    TrimmingUniversal();
                }));
            }
            else
            {
                background.mainTexture = backgroundTextures.backgroundLeague;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundLeague);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;
                commonBgObject.SetBgObjectSetting(false, true, false, true);
                TrimmingUniversal();
            }
            break;
		// Any scene without its own case gets the common texture with the same flags as
		// DownLoader.
		default:
            if (backgroundTextures.backgroundCommon == null)
			{
				StartCoroutine(ABRManager.instance.LoadCommonTextureCoroutine(ABR.TextureId.BgCommon, ret =>
				{
					background.mainTexture = ret;
					background.material = ResourceManager.CreateMaterial(ret);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
					background.color = Color.white;
					commonBgObject.SetBgObjectSetting(false, true, false, false);
					TrimmingUniversal();
				}));
			}
			else
			{
				background.mainTexture = backgroundTextures.backgroundCommon;
				background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
				background.color = Color.white;
				commonBgObject.SetBgObjectSetting(false, true, false, false);
				TrimmingUniversal();
			}
			break;
		}

        // These run right after the switch, before any pending load has finished, so the tower and
        // league roots switch over immediately while the texture may still be arriving.
        SetTowerUx(_scene, _mode);

        SetLeagueUx(_scene, _mode);
	}

    /// <summary>
    /// towerUxRoot is active only for SceneTower, or for SceneUnit in Unit_TowerAddMulti or
    /// Unit_TowerSelectOne. Every other scene and mode switches it off.
    /// </summary>
    private void SetTowerUx(SceneList _scene, TransitMode _mode)
    {
        bool isTowerUx = false;
        switch (_scene)
        {
            case SceneList.SceneUnit:
                if (_mode == TransitMode.Unit_TowerAddMulti || _mode == TransitMode.Unit_TowerSelectOne)
                {
                    isTowerUx = true;
                }
                break;
            case SceneList.SceneTower:
                isTowerUx = true;
                break;
            default:
                break;
        }
        towerUxRoot.SetActive(isTowerUx);
    }

    /// <summary>
    /// Mirror of SetTowerUx for leagueUxRoot: active only for SceneLeague, or for SceneUnit in the
    /// two Unit_League modes. The local flag keeps the name isTowerUx but only drives the league
    /// root.
    /// </summary>
    private void SetLeagueUx(SceneList _scene, TransitMode _mode)
    {
        bool isTowerUx = false;
        switch (_scene)
        {
            case SceneList.SceneUnit:
                if (_mode == TransitMode.Unit_LeagueAddMulti || _mode == TransitMode.Unit_LeagueSelectOne)
                {
                    isTowerUx = true;
                }
                break;
            case SceneList.SceneLeague:
                isTowerUx = true;
                break;
            default:
                break;
        }
        leagueUxRoot.SetActive(isTowerUx);
    }
    /// <summary>
    /// Texture設定時に該当の解像度に合わせて領域。
    /// 縦．横どちらがはみ出しているかを探るのが趣旨
    /// </summary>
	private void TrimmingUniversal()
	{
        // Battle scenes and pending bundle loads leave mainTexture null, and the size comparisons
        // below would then dereference null.
        if (background.mainTexture == null) return;

		background.uvRect = new Rect(0f, 0f, 1f, 1f);
		float uvX = 0f, uvY = 0f;
		// Width.
        if (background.mainTexture.width > background.width)
		{
            // Dividing by 2f makes the arithmetic floating-point. Integer division would truncate
            // the half-margin and the ratio to 0.
            uvX = ((background.mainTexture.width - background.width) / 2f) / background.mainTexture.width;

		}
		// Height.
		// background.heightにはvirtual値がいれられている
        if (background.mainTexture.height > background.height)
		{
            // Same formula on the vertical axis. For example, a 2000-tall texture on a 1700-tall
            // widget gives uvY = 150 / 2000 = 0.075 and a rect height of 0.85.
            uvY = ((background.mainTexture.height - background.height) / 2f) / background.mainTexture.height;
		}
        // Subtracting twice the offset trims an equal margin from both sides, which is what keeps
        // the visible part centred.
        background.uvRect = new Rect(uvX, uvY, 1f - (uvX * 2), 1f - (uvY * 2));
	}

	#region footerIconRequestCount
	/// <summary>
	/// The badge is shown when ExternalData reports at least one accept-list entry or a nonzero
	/// new-mail count, and hidden only when both are zero.
	/// </summary>
	void FooterIconRequestCount(){
		RequestCountBatch.SetActive(ed.getAcceptListCount > 0 || ed.nm.mail_new_count != 0);
	}
	#endregion
    
	/// <summary>
	/// The mask is updated before the badge each frame. Because the mask step calls MaskEvent every
	/// frame, camera states set by other code through MaskEvent last only until the next Update.
	/// </summary>
	void Update()
	{
		UpdateTransitMask();

		FooterIconRequestCount();
	}

	/// <summary>
	/// トランジット用のマスクを表示するかどうか
	/// </summary>
	private bool IsTransitMaskNeeded()
	{
		// 現在のトランジットが終わるのを待つ必要があるかどうかのフラグ
		bool result = false;
		ManagerPageBase managerPageBase = SingleObject<SceneManager>.instance.GetManagerPageBase();
		if (managerPageBase != null) {
			result = !managerPageBase.pages.IsAllTweenDeactive();
		}

		// FadeInしているかどうかのフラグ
		bool isFade = (systemFade && systemFade.InOperation());

		return result || isFade;
	}

	/// <summary>
	/// トランジット中マスク処理
	/// </summary>
	private void UpdateTransitMask()
	{
		if (IsTransitMaskNeeded ())
		{
			// Resetting to 0.1 on every frame in which the mask is needed means the tail always
			// starts from the last such frame, not the first.
			transitMaskTime = 0.1f;
		}
		else 
		{
			if (transitMaskTime > 0f)
			{
				// The value may go slightly below zero. Only the > 0 test below matters, and the
				// next frame that needs the mask sets it back to 0.1.
				transitMaskTime -= Time.deltaTime;
			}
		}
		
		if (transitMaskTime > 0f)
		{
			MaskEvent(eMask.Transit);
		}
		else 
		{
			MaskEvent(eMask.None);
		}
	}

	/// <summary>
	/// Forwards to the common data page only when the singleton is registered and pageManager is
	/// set. Otherwise the request is dropped without an error.
	/// </summary>
	public void SetTransitMaskCollider(bool _enabled)
	{
		if(SingleObject<CommonManager>.isInstance && pageManager != null)
		{
			pageManager.dataPageCommon.SetTransitMaskCollider(_enabled);
		}
	}

	/// <summary>
	/// Returns false when the singleton or pageManager is missing, and otherwise reports whether
	/// the transit mask component is enabled.
	/// </summary>
	public bool getTransitMaskCollider{
		get{
			return (SingleObject<CommonManager>.isInstance && pageManager != null && pageManager.dataPageCommon.transitMask.enabled);
		}
	}

	/// <summary>
	/// 背景Blurを行うかどうか
	/// </summary>
	/// <param name="_isEnable">If set to <c>true</c> is enable.</param>
	public void SetBackgroundBlur(bool _isEnable)
	{
		if(backgroundBlur)
		{
			backgroundBlur.enabled = _isEnable;
		}
	}

	/// <summary>
	/// 背景の表示の設定
	/// </summary>
	/// <param name="_isEnable">If set to <c>true</c> is enable.</param>
	public void SetEnableBackground(bool _isEnable, TransitParam _transitParam)
	{
        if (background)
		{
            if(background.gameObject.activeSelf != _isEnable)
			{
                background.gameObject.SetActive(_isEnable);
			}
            SetBackgroundTexture(EnumExtensions.ToEnumFromString(_transitParam.scene), (TransitMode)_transitParam.to);
		}
	}

    /// <summary>
    /// When IsWipeEnable is set, the callback runs when the wipe-in ends. Otherwise systemFade.In
    /// receives it. If the wipe is off and systemFade is null, no fade starts and the callback is
    /// never invoked.
    /// </summary>
    public void SceneFadeIn(System.Action _enableCallBack = null)
    {
        if(IsWipeEnable)
        {
            TransitionWipeIn(_enableCallBack);
        }
        else
        {
            if (systemFade != null)
            {
                systemFade.In(_enableCallBack);
            }
        }
    }

    /// <summary>
    /// The wipe path starts a wipe-out and clears IsWipeEnable. The fade path first clears any wipe
    /// still covering the screen with a quick wipe-out that has no callback, then hands the
    /// callback to systemFade.Out.
    /// </summary>
    public void SceneFadeOut(Action _disableCallBack = null)
	{
        if(IsWipeEnable)
        {
			TransitionWipeOut(_disableCallBack);
			IsWipeEnable = false;
        }
        else
        {
            if (TransitionWipe.isWipeInEnd)
            {
                // A time of 0 tells TransitionWipeOut to move the wipe off-screen and play for
                // only 0.1 s, so a wipe left over from an earlier wipe-in does not stay on top of
                // the fade.
                TransitionWipeOut(null, 0f);
            }

            if (systemFade != null)
            {
                systemFade.Out(_disableCallBack);
            }
        }

        isFadeEffect = true;
	}

    /// <summary>
    /// Creates a new GameObject named "wipe" carrying BattleWipe, starts its render queue at 4000,
    /// and takes its VirtualResolution from wipeLayer. The object is parented under wipeLayerEvent
    /// with unit scale, and takes wipeLayer's render layer only when wipeLayer has a parent
    /// transform.
    /// </summary>
    public void TransitionInit()
    {
        TransitionWipe = new GameObject("wipe", typeof(BattleWipe)).GetComponent<BattleWipe>();
        TransitionWipe.startRenderQueue = 4000;
        TransitionWipe.vrRoot = wipeLayer.GetComponent<VirtualResolution>();

        TransitionWipe.transform.parent = wipeLayerEvent.transform;
        TransitionWipe.transform.localScale = Vector3.one;

        if (wipeLayer.transform.parent)
        {
            TransitionWipe.gameObject.layer = wipeLayer.transform.gameObject.layer;
        }
    }

    /// <summary>
    /// トランジションワイプ時間遷移管理メソッド
    /// </summary>
    public void TransitionWipeIn(System.Action callBack = null, float time = 1f)
    {
        if(TransitionWipe != null)
        {
            TransitionWipe.wipeInEndCallBack = callBack;

            Vector3 pos = TransitionWipe.transform.localPosition;
            if(0f == time)
            {
                pos.y = SystemConfig.virtualScreenHeight;
                TransitionWipe.transform.localPosition = pos;
                // Combined with +=, the caller's callback runs before this reset, because a
                // multicast delegate invokes its handlers in the order they were added. If the
                // caller passed null, only the reset runs.
                TransitionWipe.wipeInEndCallBack += () =>
                {
                    pos.y = 0f;
                    TransitionWipe.transform.localPosition = pos;
                };
                time = 0.1f;
            }
            else
            {
                pos.y = 0f;
                TransitionWipe.transform.localPosition = pos;
            }

            // For a nonzero time the wipe starts at y = 0 and plays for the requested number of
            // seconds. The default is 1.
            TransitionWipe.WipeIn(time);
        }
    }

    /// <summary>
    /// Does nothing unless the wipe-in has finished (isWipeInEnd). In that case the callback is
    /// neither stored nor invoked. A time of 0 moves the wipe to SystemConfig.virtualScreenHeight
    /// and plays for 0.1 s, without the snap-back handler that TransitionWipeIn adds.
    /// </summary>
    public void TransitionWipeOut(System.Action callBack = null, float time = 1f)
    {
        if (TransitionWipe != null && TransitionWipe.isWipeInEnd)
        {
            TransitionWipe.wipeOutEndCallBack = callBack;

            Vector3 pos = TransitionWipe.transform.localPosition;
            if (0f == time)
            {
                pos.y = SystemConfig.virtualScreenHeight;
                TransitionWipe.transform.localPosition = pos;
                time = 0.1f;
            }
            else
            {
                pos.y = 0f;
                TransitionWipe.transform.localPosition = pos;
            }
            
            TransitionWipe.WipeOut(time);
        }
    }

    /// <summary>
    /// Deactivates the wipe's GameObject but keeps the reference, so later wipe calls still see a
    /// non-null TransitionWipe.
    /// </summary>
    public void TransitionDisable()
    {
        if (TransitionWipe != null)
        {
            TransitionWipe.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// 共通レイヤのアクティブ設定
	/// </summary>
	public void CommonEnabled(bool _enable)
	{
		if(_enable)
		{
			pageManager.pageIn.Open();
		}
		else
		{
			pageManager.pageOut.Open();
		}
	}


	/// <summary>
	/// 操作中等に使われるマスク処理
	/// </summary>
	public void MaskEvent(eMask _mask = eMask.None)
	{
		switch(_mask)
		{
		case eMask.Fade:
			if(lastCamera)
			{
				lastCamera.enabled = false;
			}
			if(commonCamera)
			{
				commonCamera.enabled = false;
			}
			if(systemCamera)
			{
				systemCamera.enabled = true;
			}
			break;
		case eMask.Transit:
			if(lastCamera)
			{
				lastCamera.enabled = false;
			}
			if(commonCamera)
			{
				commonCamera.enabled = false;
			}
			if(systemCamera)
			{
				systemCamera.enabled = false;
			}
			break;
		default:
			if(lastCamera)
			{
				lastCamera.enabled = true;
			}
			if(commonCamera)
			{
				commonCamera.enabled = true;
			}
			if(systemCamera)
			{
				systemCamera.enabled = true;
			}
			break;
		}
	}

	/// <summary>
	/// コモンマネージャーの生成
	/// </summary>
	/// <returns>生成したコモンマネージャーのコンポーネント</returns>
	public static CommonManager Create()
	{
		CommonManager managerPrefab = ((GameObject)(Instantiate(Resources.Load("Prefabs/Manager/CommonManager")))).GetComponent<CommonManager>();
		managerPrefab.gameObject.name = "CommonManager";
		Transform selfTransform = managerPrefab.gameObject.transform;
		selfTransform.localScale = Vector3.one;
		selfTransform.localPosition = Vector3.zero;
		return managerPrefab;
	}

    /// <summary>
    /// 通信Connect画面の用意、開始
    /// </summary>
    public void ConnectOpen(System.Func<CommonPageManager.CommonPageConnecting.ProgressResult> callback = null)
    {
        if (ed.transitParam.to == 301)
        {
            return;
        }
        SceneManager.instance.isConnectOpen = true;

        pageManager.pageConnecting.SetProgressCallback(callback);

        //複数回Openされる可能性があるかもしれないので、
        //pageInになってなくてもTransitを行う
            pageManager.NextPage(TransitMode.Common_Connecting);
    }

    /// <summary>
    /// 通信Connect画面初期化処理
    /// </summary>
    public void ConnectReset()
    {
        SceneManager.instance.isConnectOpen = false;
    }

    /// <summary>
    /// 通信Connect画面を閉じる。
    /// </summary>
    public void ConnectClose()
    {
        SceneManager.instance.isConnectOpen = false;
        pageManager.NextPage(TransitMode.Common_In);
    }

    /// <summary>
    /// NetworkError画面を開く
    /// </summary>
    public void OpenNetwokError(System.Action _retryCallBack)
    {
        pageManager.NextPage(TransitMode.Common_NetworkError, _retryCallBack);
    }

	/// <summary>
	/// ヘッダー情報の更新
	/// </summary>
    public void HeaderInfoUpdate()
    {
        pageManager.dataPageCommon.header.UpdateInfo();
    }

    /// <summary>
    /// Negates the argument so that callers pass the amount spent as a positive number. For
    /// example, a use of 10 starts the stamina animation with −10, and the callback is passed
    /// through unchanged.
    /// </summary>
    public void HeaderStaminaInfoUpdate(int _useStamina, Action _callback)
    {
		pageManager.dataPageCommon.header.staminaInfo.StartStaminaAnime (-_useStamina, _callback);
    }

    #region OpenInfomationDialog

    /// <summary>
    /// OpenTutorialCommonDialogが開かれているかどうか
    /// </summary>
    /// <value><c>true</c> if Openされている is open common dialog open; otherwise, <c>false</c>.</value>
    public bool isOpenTutorialCommonDialogOpen
    {
        get
        {
            if (pageManager == null) return false;
            if (!SingleObject<CommonManager>.isInstance) return false;
            switch(pageManager.transitMode)
            {
			case TransitMode.Common_CustumDialogWindow:
			case TransitMode.Common_DialogWindow:
                case TransitMode.Common_ConfirmDialogWindow:
				case TransitMode.Common_PaymentItem:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
            
        }
    }

    /// <summary>
    /// OpenCommonDialogが開かれているかどうか
    /// </summary>
    /// <value><c>true</c> if OpenCommonDialogが開かれている is open common dialog open; otherwise, <c>false</c>.</value>
    public bool isOpenCommonDialogOpen
    {
        get
        {
            if (pageManager == null) return false;
            if (!SingleObject<CommonManager>.isInstance) return false;
            switch (pageManager.transitMode)
            {
            case TransitMode.Common_CustumDialogWindow:
            case TransitMode.Common_DialogWindow:
            case TransitMode.Common_FriendDialogWindow:
            case TransitMode.Common_ConfirmDialogWindow:
            case TransitMode.Common_RoomSettingWindow:
            case TransitMode.Common_RoomIDInputWindow:
            case TransitMode.Common_RoomPasswordInputWindow:
            case TransitMode.Common_MixRareConfirm:
            case TransitMode.Common_MixFavoriteConfirm:
			case TransitMode.Common_CharaListConfirm:
			case TransitMode.Common_Agreement:
				case TransitMode.Common_PaymentItem:
                case TransitMode.Common_CharaListFullDialogWindow:
                case TransitMode.Common_FrameWindow:
                case TransitMode.Common_ConfirmFrameWindow:
				case TransitMode.Common_RoomGimmickWindow:
				case TransitMode.Common_RoomItemWindow:
				case TransitMode.Common_RoomFieldItemWindow:
                case TransitMode.Common_Nested1Window:
                case TransitMode.Common_Nested2Window:
                case TransitMode.Common_TokkouCharaListWithDetail:
                case TransitMode.Common_TokkouCharaListWithStage:
                case TransitMode.Common_TokkouCharaDetail:
                case TransitMode.Common_TokkouCharaStage:
                case TransitMode.Common_CharaNextStepWindow:
                case TransitMode.Common_LimitedNekobaaDropWIndow:
                case TransitMode.Common_GenericDialog:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
    }

    /// <summary>
    /// True only while pageManager.transitMode is Common_NetworkError, with the same null and
    /// singleton guards as the other getters.
    /// </summary>
    public bool isOpenNetworkErrorDialogOpen
    {
        get
        {
            if (pageManager == null) return false;
            if (!SingleObject<CommonManager>.isInstance) return false;

            switch (pageManager.transitMode)
            {
                case TransitMode.Common_NetworkError:
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Nine modes, all of which are also in isOpenCommonDialogOpen. Payment, friend, room and
    /// tokkou windows are not included, so they return false here.
    /// </summary>
    public bool isOpenCommonDialogForRTPvPChamp
    {
        get
        {
            if (pageManager == null) return false;
            if (!SingleObject<CommonManager>.isInstance) return false;
            switch (pageManager.transitMode)
            {
                case TransitMode.Common_CustumDialogWindow:
                case TransitMode.Common_DialogWindow:
                case TransitMode.Common_ConfirmDialogWindow:
                case TransitMode.Common_FrameWindow:
                case TransitMode.Common_ConfirmFrameWindow:
                case TransitMode.Common_Nested1Window:
                case TransitMode.Common_Nested2Window:
                case TransitMode.Common_Agreement:
                case TransitMode.Common_GenericDialog:
                    {
                        return true;
                    }
                default:
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// 何かダイアログが開かれているかどうか
    /// </summary>
    /// <value><c>true</c> if 何かダイアログ衣開かれている is any dialog open; otherwise, <c>false</c>.</value>
    public bool isAnyDialogOpen
    {
        // Adds the tutorial manager's description page to isOpenCommonDialogOpen. Unlike that
        // getter, it reaches sm.tm without its own null guard.
        get
        {
            return isOpenCommonDialogOpen || sm.tm.IsOpenDescriptionPage();
        }
    }

    /// <summary>
    /// ReturnKeyによるWebView閉じ処理
    /// </summary>
    public void OnClickBackWebView()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        SingleObject<SceneManager>.instance.LoadScene();
    }

    #endregion

    #region MultiStampMenu

	/// <summary>
	/// Compares pageManager.transitMode directly, with no null or singleton guard, unlike the other
	/// isOpen… getters.
	/// </summary>
	public bool isOpenMultiStampMenu
	{
		get
		{
			return (pageManager.transitMode == TransitMode.Common_MultiStamp);
		}
	}

	public void OpenMultiStampMenu()
	{
		pageManager.pageMultiStamp.Open();
	}

	public void CloseMultiStampMenu()
	{
		pageManager.pageMultiStamp.Close();
	}
    #endregion

	#region FriendDialog

    /// <summary>
    /// The yes and no callbacks receive an Action from the dialog page. Elsewhere in this class,
    /// the wrappers invoke that Action first to close the dialog and only then run their own
    /// follow-up.
    /// </summary>
    public void OpenCommonFriendDialog(Net.FriendData _friendData, string _title, string _body, string _yesButton, string _noButton, Action<Action> _yesCallback, Action<Action> _noCallback, bool _isCloseNowPage = false)
    {
		pageManager.pageFriendDialogWindow.Open(_friendData, _title, _body, _yesButton, _noButton, _yesCallback, _noCallback, _isCloseNowPage);
    }

    public void CloseCommonFriendDialog()
    {
		pageManager.pageFriendDialogWindow.Close();
    }

    #endregion

	#region CharaListFullDialog

	public bool isOpenCharaListFullDialog
	{
		get
		{
			return (pageManager.transitMode == TransitMode.Common_CharaListFullDialogWindow);
		}
	}

	/// <summary>
	/// The four callbacks are forwarded unchanged. Which button triggers which callback is decided
	/// by pageCharaListFullDialogWindow.
	/// </summary>
	public void OpenCharaListFullDialog(Action _delCallback, Action _extCallback, Action _mixCallback, Action _closeCallback)
	{
		pageManager.pageCharaListFullDialogWindow.Open(_delCallback, _extCallback, _mixCallback, _closeCallback);
	}

	public void CloseCharaListFullDialog()
	{
		pageManager.pageCharaListFullDialogWindow.Close();
	}

	#endregion

	/// <summary>
	/// Pure pass-through. The language and push flags are not interpreted here.
	/// </summary>
	public void OpenMenuSettingDialog(bool _isLanguage, bool _isPushEnabele, Action _callback)
	{
		pageManager.OpenMenuSettingDialog(_isLanguage, _isPushEnabele, _callback);
	}


	#region CommonDialog

	/// <summary>
	/// OpenCommonExDialog maps each value to a header, a body and two button labels. A value
	/// without a case there makes OpenCommonExDialog return without opening anything, so neither
	/// callback runs.
	/// </summary>
	public enum CommonDialogType
	{
		BattleContinue,
		BattleContinueConfirm,
		ShopStaminaRecoveryConfirm,
		StaminaRecoveryConfirm,
		PvPRecoveryConfirm,
		JewelPurchase,
		BattleGiveUp,
		FullMyFriendListPurchase,
		FullMyCharaListPurchase,
		RequestAllRemoveConfirm,
		AcceptAllRemoveConfirm,
		MailCancel,
		ShopCharaListConfirm,
		ShopFriendListConfirm,
		MissionRejoin,
		MissionRejoinConfirm,
		MailDeleteConfirm,
		AllMailDeleteConfirm,
		TitleConfirmationMove,
		MultiMissionTeamConfirmation,
		LvMaxCharaMixConfirmation,
		PlusMaxCharaMixConfirmation,
		HpPowerMaxCharaMixConfirmation,
		HpSpeedMaxCharaMixConfirmation,
		PowerSpeedMaxCharaMixConfirmation,
		HpMaxCharaMixConfirmation,
		PowerMaxCharaMixConfirmation,
		SpeedMaxCharaMixConfirmation,
		LuckMaxCharaMixConfirmation,
		ApplicationQuit,
		SettingChangeLanguage,
		LeaveMultiPlayRoomConfirmation,
		ApplicationReviewConfirm,
		DeadlineCloseTicketPop,
		DebugPuctureBookAddAll,
		SettingChangeVoice,
		PvPRejoin,
		PvPRejoinConfirm,
		AbilityMaxCharaMixConfirmation,
		TowerChangeCharacterConfirm,
		TowerAutoBrigadeConfirm,
		TowerRejoin,
		TowerRejoinConfirm,
		NetworkConnectError,
        DeadlineCloseGemLimited,
        LeagueExpandSearch,
        LeagueWillEnterHostRoom,
        LeagueWillDeleteHostRoom,
        LeagueFriendBattleNotExistRoom,
        BeginnerAchievementComplete,
        ExpiredTokkouAndEnter,
        DownloadSizeConfirm1st,
        DownloadSizeConfirm2nd,
        InheritFailureDeniedAccountError,
        LuckOverCharaMixConfirmation,
	}

	#region CommonFrameWindow

	/// <summary>
	/// OpenFrameWindow handles ClearCacheConfirm and DownloadAllCacheConfirm. None, or any other
	/// value, opens nothing.
	/// </summary>
	public enum CommonFrameWindowType
	{
		ClearCacheConfirm,
        DownloadAllCacheConfirm,
        None,
	}

    /// <summary>
    /// Both cases pass an empty first argument, a title looked up from the language data, the two
    /// button keys ui_other_0053 and ui_other_0052, the caller's callbacks, and false for both
    /// trailing flags.
    /// </summary>
    public void OpenFrameWindow(CommonFrameWindowType _dialogType, Action<Action> _yesCallback, Action<Action> _noCallback, params object[] values)
	{
		switch(_dialogType)
		{
		case CommonFrameWindowType.ClearCacheConfirm:
			pageManager.pageFrameWindow.Open(string.Empty, ed.GetLanguageData("Ui_title_0010"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false, false);
			break;
        case CommonFrameWindowType.DownloadAllCacheConfirm:
            pageManager.pageFrameWindow.Open(string.Empty, ed.GetLanguageData("system_685"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false, false);
	        break;
		default:
			break;
		}
	}
	#endregion
		
	/// <summary>
	/// OpenConfirmDialog maps each value to one confirm window. Values without their own case,
	/// including None, fall to the default window built from system_99 and system_491.
	/// </summary>
	public enum ConfirmDialogType {
		NetworkConflict,
		BadRequest,
		Unauthorized,
		VersionUp,
		Forbidden,
		SuspendedAccount,
		TransferDenyInTutorial,
		Maintenance,
		NameInputError,
		NotCreateNewUser,
		GameDataUpdate,
		StaminaRecoveryFull,
		PvPRecoveryFull,
		StaminaRecoveryComplete,
		PvPStaminaRecoveryComplete,
		NoOpenPvP,
		ClosePvP,
		NoLogListPvP,
		TeamCostOver,
		IdCopySuccess,
		IdCopyError,
		NextDay,
		FriendRequestApply,
		FriendAlreadyRequest,
		FriendAlready,
		FullMyFriendList,
		FullMyFriendRequestList,
		FullPartnerFriendList,
		FullPartnerFriendRequestList,
		FriendInvaitMailApply,
		FriendInvaitMailFailure,
		FriendInvaitMailNGWord,
		FriendInvaitMailOverText,
		FriendInvaitMailNoText,
		FriendNoRequestList,
		FriendNoAcceptList,
		FriendNoList,
		RequestNoList,
		AcceptNoList,
		FriendMailNoList,
		NothingSearchFriend,
		SearchMySelf,
		FriendAcceptOk,
		FriendAcceptCancel,
		FriendRequestCancel,
		FriendWasAlreadyRequested,
		Friend_Irreversible,
		MailProtectMax,
		GashaNoOpen,
		GashaClose,
		GashaStartError,
		StaminaLow,
		StageNoList,
		MissionNoOpen,
		MissionClose,
        ExceedLimit,
        ExpiredTokkou,
        NotExistTokkouChara,
        NotReleaseThisMission,
        NotOpenMission,
		LocationMultiNoLeader,
        LocationMultiKickout,
		MultiConnectError,
		MultiRoomCreateError,
		NoSearchMultiRoomList,
		MultiNoMember,
		MultiDisconnectError,
		MultiWrongRoomId,
		MultiNothingRoomId,
		MultiShortRoomId,
		MultiWrongPassword,
		MultiNothingPassword,
		MultiShortPassword,
		MultiNotMatchPassword,
		MultiWrongComment,
		MultiLongComment,
		MultiRoomNotExist,
		MultiRoomFull,
		MultiConnectOut,
		MultiHostRoomBreakUp,
		MultiGuestRoomBreakUp,
		MultiMemberLost,
		PresentNoList,
		ShopCharaListApply,
		ShopCharaListLimit,
		ShopFriendListApply,
		ShopFriendListLimit,
		ShopPurchaseError,
		ShopPurchaseCancel,
		ShopPurchaseSuccess,
        ExceedPurchaseLimit,
        ExceedStoneLimit,
        ClosedJewelShopItem,
		NekobaaBuySuccess,
		NekobaaCloseItem,
		NekobaaPointShortage,
		NoGoogleAccount,
		BattleResultRankUpStamina,
        BattleResultRankUpStaminaPvP,
		HardMissionOpenConfirm,
		ShopCampaignUpdate,
        TowerNonperiodic,
        LeagueNonperiodic,
        LeagueClosedSeason,
        LeagueWaitFinishPrelim,
        ReturnHomeForChangeSeason,
        NotOpenCycle,
        FinishCycle,
        NotOpenPeriod,
        FinishOpenPeriod,
        LeagueMaintenance,
        UpdateSeason,
        UpdateSeason_AppStart,
        LeagueConnectOut,
        LeagueConnectOutBack,
        LeagueFriendBattleNotExistTargetRoom,
        LeagueFriendBattleDisconnectedFromOpponent,
        LeagueFriendBattleOpponentLeftFromRoom,
        LeagueFriendBattleSearchTargetRoom,
        LeagueFriendBattleDeletedHostRoom,
        LeagueFriendBattleRoomIsFull,
        LeagueFriendBattleShortPassword,
        LeagueFriendBattleResultOverReceptionTime,
        LeagueFriendBattleResultOpponentLeftFromRoom,
        LeagueFriendBattleCannotRematch,
        AppleServerError,
        AchievementExpired,
        HomeMissionStoryCommonCaution,
        HomeMissionSideStoryCommonCaution,
        ViolateSpecialRules,
        None,
	}

	/// <summary>
	/// OpenCommonDialog and OpenCustumDialog both forward everything to OpenCommonExDialog. Which
	/// page actually opens is decided there, not by which of the two is called.
	/// </summary>
	public void OpenCommonDialog(CommonDialogType _dialogType, Action<Action> _yesCallback, Action<Action> _noCallback, params object[] values)
	{
		OpenCommonExDialog(_dialogType, _yesCallback, _noCallback, values);
	}
    public void OpenCustumDialog(CommonDialogType _dialogType, Action<Action> _yesCallback, Action<Action> _noCallback, params object[] values)
    {
        OpenCommonExDialog(_dialogType, _yesCallback, _noCallback, values);
    }

    /// <summary>
    /// Fills the header, body and two button labels from the language data for the given type, then
    /// opens one page. When the regular dialog root is already active, the text goes to
    /// pageCustumDialogWindow.OpenCustum; otherwise pageDialogWindow.Open is used. Both receive the
    /// same callbacks and false.
    /// </summary>
    public void OpenCommonExDialog(CommonDialogType _dialogType, Action<Action> _yesCallback, Action<Action> _noCallback, params object[] values)
    {
        // All four strings start empty, so any case that leaves the header unset shows an empty
        // header rather than one left over from another dialog.
        string header =      String.Empty;
        string contentText = String.Empty;
        string button1Text = String.Empty;
        string button2Text = String.Empty;

		switch(_dialogType)
		{
		case CommonDialogType.ApplicationQuit:
				header =        string.Empty;
			contentText =   ed.GetLanguageData("system_569");
			button1Text =   ed.GetLanguageData("ui_other_0053");
			button2Text =   ed.GetLanguageData("ui_other_0052");
			break;
		case CommonDialogType.BattleContinue:
            header =        ed.GetLanguageData      ("system_410");
            // values is passed as the whole argument array, so its elements fill {0}, {1} and so
            // on in order. For example, "{0}/{1}" with values 3 and 5 gives "3/5". A template with
            // more placeholders than values throws FormatException.
            contentText =   string.Format           (ed.GetLanguageData("system_580"), values);
            button1Text =   ed.GetLanguageData      ("ui_other_0053");
            button2Text =   ed.GetLanguageData      ("ui_other_0052");
			break;
        case CommonDialogType.BattleContinueConfirm:
            header = ed.GetLanguageData             ("system_407");
            contentText = string.Format             (ed.GetLanguageData("system_408"), values);
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.ShopStaminaRecoveryConfirm:
            header = ed.GetLanguageData             ("common_name_41");
            contentText = string.Format             (ed.GetLanguageData("system_255"), values);
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.StaminaRecoveryConfirm:
            header = ed.GetLanguageData             ("common_name_497");
            contentText = ed.GetLanguageData        ("system_501");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.PvPRecoveryConfirm:
            header = ed.GetLanguageData             ("common_name_272");
            contentText = ed.GetLanguageData        ("system_504");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.JewelPurchase:
            header = ed.GetLanguageData             ("system_489");
            contentText = ed.GetLanguageData        ("system_256");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.TitleConfirmationMove:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_568");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
            
        case CommonDialogType.BattleGiveUp:
            header = ed.GetLanguageData             ("system_404");
            // The body joins two language entries with a single newline. Most of the other cases
            // use one entry only.
            contentText = ed.GetLanguageData        ("system_405") + "\n" + ed.GetLanguageData("system_406");
            // This dialog and the FullMy… purchase dialogs use their own button labels instead of
            // the ui_other_0053 and ui_other_0052 pair that most cases share.
            button1Text = ed.GetLanguageData        ("common_name_133");
            button2Text = ed.GetLanguageData        ("system_248");
            break;
        case CommonDialogType.FullMyFriendListPurchase:
            header = ed.GetLanguageData             ("system_72");
            contentText = ed.GetLanguageData        ("system_133") ;
            button1Text = ed.GetLanguageData        ("system_433");
            button2Text = ed.GetLanguageData        ("ui_title_0018");
            break;
        case CommonDialogType.FullMyCharaListPurchase:
            header = ed.GetLanguageData             ("common_name_248");
            contentText = ed.GetLanguageData        ("system_502");
            button1Text = ed.GetLanguageData        ("system_433");
            button2Text = ed.GetLanguageData        ("ui_title_0018");
            break;

        case CommonDialogType.RequestAllRemoveConfirm:
            header = ed.GetLanguageData             ("system_214");
            contentText = ed.GetLanguageData        ("system_215");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.AcceptAllRemoveConfirm:
            header = ed.GetLanguageData             ("system_218");
            contentText = ed.GetLanguageData        ("system_219");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.MailCancel:
            header = ed.GetLanguageData             ("common_name_259");
            contentText = ed.GetLanguageData        ("system_148");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.ShopCharaListConfirm:
            header = ed.GetLanguageData             ("system_503");
            contentText = string.Format             (ed.GetLanguageData("system_259"), values);
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.ShopFriendListConfirm:
            header = ed.GetLanguageData             ("system_505");
            contentText = string.Format             (ed.GetLanguageData("system_262"), values);
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.MissionRejoin:
            header = string.Empty;
            contentText = ed.GetLanguageData("ui_title_0076");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.MissionRejoinConfirm:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_97");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.PvPRejoin:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_698");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.PvPRejoinConfirm:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_699");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.MailDeleteConfirm:
            header = ed.GetLanguageData             ("system_208");
            contentText = ed.GetLanguageData        ("system_209");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.AllMailDeleteConfirm:
            header = ed.GetLanguageData             ("system_206");
            contentText = ed.GetLanguageData        ("system_207");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.MultiMissionTeamConfirmation:
            header = ed.GetLanguageData             ("common_name_248");
            contentText = ed.GetLanguageData        ("system_585");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.LvMaxCharaMixConfirmation:
            header = ed.GetLanguageData             ("common_name_248");
            // The body is system_577, a newline, and then ui_title_0080.
            contentText = ed.GetLanguageData        ("system_577") + "\n" + ed.GetLanguageData("ui_title_0080");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.PlusMaxCharaMixConfirmation:
            header = ed.GetLanguageData             ("common_name_248");
            // The stat-based *MaxCharaMixConfirmation cases share one layout: system_579, a blank
            // line, one line for each of the keys common_name_92, common_name_93 and
            // common_name_635 that the variant includes, a blank line, then ui_title_0080. PlusMax
            // lists all three keys, the two-stat variants list two, and the single-stat variants
            // list one.
            contentText = ed.GetLanguageData        ("system_579") + "\n\n" +
                          ed.GetLanguageData        ("common_name_92") + "\n" +
                          ed.GetLanguageData        ("common_name_93") + "\n" +
                          ed.GetLanguageData        ("common_name_635") + "\n\n" + ed.GetLanguageData("ui_title_0080");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.HpPowerMaxCharaMixConfirmation:
            header = ed.GetLanguageData             ("common_name_248");
            contentText = ed.GetLanguageData        ("system_579") + "\n\n" +
                          ed.GetLanguageData        ("common_name_92") + "\n" +
                          ed.GetLanguageData        ("common_name_93") + "\n\n" + ed.GetLanguageData("ui_title_0080");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.HpSpeedMaxCharaMixConfirmation:
            header = ed.GetLanguageData             ("common_name_248");
            contentText = ed.GetLanguageData        ("system_579") + "\n\n" +
                          ed.GetLanguageData        ("common_name_92") + "\n" +
                          ed.GetLanguageData        ("common_name_635") + "\n\n" + ed.GetLanguageData("ui_title_0080");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.PowerSpeedMaxCharaMixConfirmation:
            header = ed.GetLanguageData             ("common_name_248");
            contentText = ed.GetLanguageData        ("system_579") + "\n\n" +
                          ed.GetLanguageData        ("common_name_93") + "\n" +
                          ed.GetLanguageData        ("common_name_635") + "\n\n" + ed.GetLanguageData("ui_title_0080");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.HpMaxCharaMixConfirmation:
            header = ed.GetLanguageData             ("common_name_248");
            contentText = ed.GetLanguageData        ("system_579") + "\n\n" +
                          ed.GetLanguageData        ("common_name_92") + "\n\n" +  ed.GetLanguageData("ui_title_0080");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.PowerMaxCharaMixConfirmation:
            header = ed.GetLanguageData             ("common_name_248");
            contentText = ed.GetLanguageData        ("system_579") + "\n\n" +
                          ed.GetLanguageData        ("common_name_93") + "\n\n" + ed.GetLanguageData("ui_title_0080");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.SpeedMaxCharaMixConfirmation:
            header = ed.GetLanguageData             ("common_name_248");
            contentText = ed.GetLanguageData        ("system_579") + "\n\n" +
                          ed.GetLanguageData        ("common_name_635") + "\n\n" + ed.GetLanguageData("ui_title_0080");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
        case CommonDialogType.LuckMaxCharaMixConfirmation:
            header = ed.GetLanguageData             ("common_name_248");
            // The Luck variants skip the stat lines: their body is their own system entry, a blank
            // line, and ui_title_0080.
            contentText = ed.GetLanguageData        ("system_578") + "\n\n" + ed.GetLanguageData("ui_title_0080");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
      case CommonDialogType.LuckOverCharaMixConfirmation:
            header = ed.GetLanguageData             ("common_name_248");
            contentText = ed.GetLanguageData        ("system_1163") + "\n\n" + ed.GetLanguageData("ui_title_0080");
            button1Text = ed.GetLanguageData        ("ui_other_0053");
            button2Text = ed.GetLanguageData        ("ui_other_0052");
            break;
      case CommonDialogType.SettingChangeLanguage:
            header = string.Empty;
            contentText = ed.GetLanguageData        ("system_603");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.LeaveMultiPlayRoomConfirmation:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_586");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.ApplicationReviewConfirm:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_617");
            button1Text = ed.GetLanguageData("system_618");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.DeadlineCloseTicketPop:
            header = string.Empty;
            // The deadline dialog formats system_659 with values and uses system_660 and
            // common_name_257 as its button labels.
            contentText = string.Format(ed.GetLanguageData("system_659"), values);
            button1Text = ed.GetLanguageData("system_660");
            button2Text = ed.GetLanguageData("common_name_257");
            break;
        case CommonDialogType.DebugPuctureBookAddAll:
            header = string.Empty;
            contentText = ed.GetLanguageData("図鑑を一括更新されますか？");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.AbilityMaxCharaMixConfirmation:
            header = ed.GetLanguageData("common_name_248");
            contentText = ed.GetLanguageData("system_726");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.TowerChangeCharacterConfirm:
            header = string.Empty;
            contentText = string.Format(ed.GetLanguageData("system_733"), values);
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.TowerAutoBrigadeConfirm:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_736");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.TowerRejoin:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_744");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.TowerRejoinConfirm:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_745");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.NetworkConnectError:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_787");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.DeadlineCloseGemLimited:
            header = string.Empty;
            contentText = string.Format(ed.GetLanguageData("system_822"), values);
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.LeagueExpandSearch:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_894");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.LeagueWillEnterHostRoom:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_917");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.LeagueWillDeleteHostRoom:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_918");
            // This case uses system_919 for the first button instead of the usual ui_other_0053.
            button1Text = ed.GetLanguageData("system_919");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.LeagueFriendBattleNotExistRoom:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_902");
            // This case and the two after it use common_name_449 as the second button label.
            button1Text = ed.GetLanguageData("system_936");
            button2Text = ed.GetLanguageData("common_name_449");
            break;
        case CommonDialogType.BeginnerAchievementComplete:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_943");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("common_name_449");
            break;
        case CommonDialogType.ExpiredTokkouAndEnter:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_975");
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.DownloadSizeConfirm1st:
            header = string.Empty;
            // The body text is built by ExternalData from values rather than by string.Format
            // here. The DownloadSizeConfirm2nd case does the same through
            // GetDownloadSizeConfirm2ndLanguage.
            contentText = ed.GetDownloadSizeConfirm1stLanguage(values);
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.DownloadSizeConfirm2nd:
            header = string.Empty;
            contentText = ed.GetDownloadSizeConfirm2ndLanguage(values);
            button1Text = ed.GetLanguageData("ui_other_0053");
            button2Text = ed.GetLanguageData("ui_other_0052");
            break;
        case CommonDialogType.InheritFailureDeniedAccountError:
            header = string.Empty;
            contentText = ed.GetLanguageData("system_1077");
            button1Text = ed.GetLanguageData("system_1073");
            button2Text = ed.GetLanguageData("common_name_449");
        break;
		// Returning here skips the page selection below, so for an unhandled type neither dialog
		// page opens and neither callback is ever called.
		default:
			// No Action
			return;
		}
        // Looks at the regular dialog's root object. If a dialog is already open there, the custom
        // dialog page is used so the open one is not reopened with new text.
        if ( pageManager.rootPageDialogWindow.gameObject.activeSelf )
        {
            pageManager.pageCustumDialogWindow.OpenCustum(header, contentText, button1Text, button2Text, _yesCallback, _noCallback, false);
        }else
        {
            pageManager.pageDialogWindow.Open(header, contentText, button1Text, button2Text, _yesCallback, _noCallback, false);
        }
    }

	/// <summary>
	/// Moves pageManager to Transit_NONE only when the singleton is registered. Otherwise the call
	/// is ignored.
	/// </summary>
	public void CloseDialog()
	{
		if(SingleObject<CommonManager>.isInstance)
		{
			pageManager.TransitPage(TransitMode.Transit_NONE);
		}
	}

    /// <summary>
    /// Wraps a plain Action into the Action&lt;Action&gt; form the confirm page expects. The
    /// wrapper first invokes the page's close action and then the optional callback. The button
    /// label is common_name_372 and the button type is orange.
    /// </summary>
    public void OpenConfirmDialogDebug(string _body, Action _callback = null)
    {
        pageManager.pageConfirmDialogWindow.Open(string.Empty,
                                                 _body,
                                                 ed.GetLanguageData("common_name_372"),
                                                 delegate(Action closeDialog)
                                                 {
                                                     closeDialog.Invoke();
                                                     if (_callback != null)
                                                     {
                                                         _callback.Invoke();
                                                     }
                                                 },
                                                 false,
                                                 CommonButtonSetting.ButtonType.orange);
	}

    /// <summary>
    /// Reports whether the regular dialog root is active, the same test OpenCommonExDialog uses to
    /// choose between its two pages.
    /// </summary>
    public bool IsOpenNotificationDialog()
    {
        return pageManager.rootPageDialogWindow.gameObject.activeSelf;
    }

    /// <summary>
    /// "scroll" opens the scrolling variant. "normal", any other string, and null (a null switch
    /// value reaches default) open the plain dialog. Both variants take their header and body from
    /// the server-supplied DialogData and use system_1073 and common_name_449 as button labels.
    /// </summary>
    public void OpenNotificationDialog(Net.DialogData _dialogData, string _dialogType, Action<Action> _callback, Action<Action> _closeCallback)
    {
        switch (_dialogType)
        {
        case "scroll":
            pageManager.pageDialogWindow.OpenScrollDialog(
                _dialogData.header,
                _dialogData.body,
                ed.GetLanguageData("system_1073"),
                ed.GetLanguageData("common_name_449"),
                _callback,
                _closeCallback,
                false
            );
            break;
        case "normal":
        default:
            pageManager.pageDialogWindow.Open(
                _dialogData.header,
                _dialogData.body,
                ed.GetLanguageData("system_1073"),
                ed.GetLanguageData("common_name_449"),
                _callback,
                _closeCallback,
                false
            );
            break;
        }
    }

    /// <summary>
    /// Single-button confirm window whose header and body come from the DialogData, with
    /// common_name_372 on an orange button.
    /// </summary>
    public void OpenMaintenanceDialog(Net.DialogData _dialogData, Action<Action> _callback)
    {
        pageManager.pageConfirmDialogWindow.Open(
            _dialogData.header,
            _dialogData.body,
            ed.GetLanguageData("common_name_372"),
            _callback,
            false,
            CommonButtonSetting.ButtonType.orange
        );
    }

    /// <summary>
    /// Reports whether the confirm dialog root is active. It is the confirm-window counterpart of
    /// IsOpenNotificationDialog.
    /// </summary>
    public bool IsOpenNotificationConfirmDialog()
    {
        return pageManager.rootPageConfirmDialogWindow.gameObject.activeSelf;
    }

    /// <summary>
    /// Same dispatch as OpenNotificationDialog, but on the confirm window: "scroll" uses
    /// OpenScrollWindow, and every other value, including null, uses Open. There is a single
    /// callback and a single button.
    /// </summary>
    public void OpenNotificationConfirmDialog(Net.DialogData _dialogData, string _dialogType, Action<Action> _callback)
    {
        switch (_dialogType)
        {
        case "scroll":
            pageManager.pageConfirmDialogWindow.OpenScrollWindow(
                _dialogData.header,
                _dialogData.body,
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case "normal":
        default:
            pageManager.pageConfirmDialogWindow.Open(
                _dialogData.header,
                _dialogData.body,
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        }
    }

    /// <summary>
    /// Opens pageConfirmDialogWindow with texts chosen by type. Every case passes the caller's
    /// callback and false, and uses an orange button unless noted. valueText feeds the cases whose
    /// template has a placeholder for a single joined value. GashaStartError and
    /// LeagueWaitFinishPrelim pass the raw values array to string.Format instead.
    /// </summary>
    public void OpenConfirmDialog(ConfirmDialogType _dialogType, Action<Action> _callback, params object[] values)
    {
        string valueText = string.Empty;
        // Concatenates every value without a separator. For example, values "Ab" and 12 give
        // "Ab12". With no values the result stays empty.
        for (int i = 0; i < values.Length; i++)
        {
            valueText += values[i];
        }

		switch( _dialogType )
		{
        case ConfirmDialogType.BadRequest:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_609"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.Unauthorized:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_610"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.GameDataUpdate:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_506"),
                ed.GetLanguageData("system_507"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.TransferDenyInTutorial:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_632"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.Forbidden:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_611"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.SuspendedAccount:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_612"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.StaminaRecoveryFull:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("common_name_41"),
                ed.GetLanguageData("system_254"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.PvPRecoveryFull:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_508"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.StaminaRecoveryComplete:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("common_name_41"),
                ed.GetLanguageData("system_509"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.PvPStaminaRecoveryComplete:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_266"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.VersionUp:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("common_name_370"),
                ed.GetLanguageData("system_510"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.Maintenance:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("common_name_366"),
                ed.GetLanguageData("system_493"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NameInputError:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("ui_other_0055"),
                ed.GetLanguageData("ui_other_0056"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NotCreateNewUser:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_495"),
                ed.GetLanguageData("system_496"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NoOpenPvP:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_550"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ClosePvP:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_500"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NoLogListPvP:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_511"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.TeamCostOver:
            // Appends a second line only when at least one value is supplied. For example, a base
            // text "X", a label "Y" and a value of 12 give "X\n(#Y [ff0000]12[-])", where the
            // bracketed tags colour the value. Only values[0] is used.
            string str = ed.GetLanguageData("system_462");
            if (values != null && values.Length > 0)
            {
                 str = string.Format( "{0}\n(#{1} [ff0000]{2}[-])"
                                    , str
                                    , ed.GetLanguageData("comnon_name_477")
                                    , values[0] );
            }
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_524"),
                str,
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.IdCopySuccess:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_202"),
                ed.GetLanguageData("system_203"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.IdCopyError:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_541"),
                ed.GetLanguageData("system_542"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NextDay:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_225"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NothingSearchFriend:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_537"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.SearchMySelf:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_539"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendAcceptOk:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_71"),
                ed.GetLanguageData("ui_friend_0017"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendAcceptCancel:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("ui_friend_0019"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendRequestCancel:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("ui_friend_0015"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendWasAlreadyRequested:
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_77"),
				ed.GetLanguageData("system_54"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendAlreadyRequest:
            // FriendAlreadyRequest and FriendWasAlreadyRequested show the same header and body,
            // system_77 and system_54.
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_77"),
				ed.GetLanguageData("system_54"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendAlready:
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_77"),
				ed.GetLanguageData("system_83"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.Friend_Irreversible:
            // Friend_Irreversible reuses system_83 as its body, the same text as FriendAlready,
            // under a different header.
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_112"),
				ed.GetLanguageData("system_83"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MailProtectMax:
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_212"),
				ed.GetLanguageData("system_213"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FullMyFriendList:
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_77"),
				ed.GetLanguageData("system_512"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FullMyFriendRequestList:
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_77"),
				ed.GetLanguageData("system_513"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FullPartnerFriendList:
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_77"),
				ed.GetLanguageData("system_200"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FullPartnerFriendRequestList:
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_77"),
				ed.GetLanguageData("system_199"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendRequestApply:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_135"),
                string.Format(ed.GetLanguageData("system_4"), valueText),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendNoRequestList:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_516"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendNoAcceptList:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_517"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendInvaitMailApply:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_153"),
                string.Format(ed.GetLanguageData("system_515"), valueText),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendInvaitMailNGWord:
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_187"),
				ed.GetLanguageData("system_173"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendInvaitMailOverText:
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_187"),
                string.Format(ed.GetLanguageData("system_194"), valueText),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendInvaitMailNoText:
            pageManager.pageConfirmDialogWindow.Open(
				ed.GetLanguageData("system_187"),
				ed.GetLanguageData("system_553"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendNoList:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_124"),
                ed.GetLanguageData("system_116"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.RequestNoList:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("comnon_name_490"),
                ed.GetLanguageData("system_116"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.AcceptNoList:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_216"),
                ed.GetLanguageData("system_217"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FriendMailNoList:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("comnon_name_492"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiLongComment:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                string.Format(ed.GetLanguageData("system_601"), 20),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.GashaNoOpen:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_496"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.GashaClose:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_497"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.GashaStartError:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                string.Format(ed.GetLanguageData("system_661"), values),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.StaminaLow:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_552"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.StageNoList:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_498"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.PresentNoList:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_484"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MissionNoOpen:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_521"),
                ed.GetLanguageData("common_name_257"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MissionClose:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_522"),
                ed.GetLanguageData("common_name_257"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LocationMultiNoLeader:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_536"),
                ed.GetLanguageData("common_name_257"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LocationMultiKickout:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData( "ui_location_0003" ),
                ed.GetLanguageData( "common_name_257" ), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiConnectError:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_64"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiRoomCreateError:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_519"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NoSearchMultiRoomList:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_400"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiNoMember:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_523"),
                ed.GetLanguageData("common_name_257"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiMemberLost:
            // MultiMemberLost shows the same body as MultiNoMember, but with the common_name_372
            // button.
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_523"),
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiDisconnectError:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_534"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiWrongRoomId:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_554"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiNothingRoomId:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_599"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiShortRoomId:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_597"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiWrongPassword:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_555"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiNothingPassword:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_600"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiShortPassword:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_598"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiNotMatchPassword:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_119"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiWrongComment:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_556"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiRoomNotExist:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_87"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiRoomFull:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_88"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiConnectOut:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("ui_location_0002"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiHostRoomBreakUp:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("ui_location_0001"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.MultiGuestRoomBreakUp:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("ui_location_0000"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ShopCharaListApply:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                string.Format( ed.GetLanguageData("system_260"), valueText ),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ShopCharaListLimit:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_258"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ShopFriendListApply:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                string.Format( ed.GetLanguageData("system_263"), valueText ),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ShopFriendListLimit:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_261"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ShopPurchaseError:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_528"),
                ed.GetLanguageData("system_529"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ShopPurchaseCancel:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_530"),
                ed.GetLanguageData("system_531"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ShopPurchaseSuccess:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_532"),
                ed.GetLanguageData("system_533"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ExceedPurchaseLimit:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_528"),
                ed.GetLanguageData("system_620"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ExceedLimit:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_934"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ExceedStoneLimit:
        // ExceedStoneLimit and ClosedJewelShopItem share one case and therefore show the same
        // texts.
        case ConfirmDialogType.ClosedJewelShopItem:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_528"),
                ed.GetLanguageData("system_621"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NekobaaBuySuccess:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("common_name_257"),
                ed.GetLanguageData("system_672"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NekobaaCloseItem:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("common_name_257"),
                ed.GetLanguageData("system_673"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NekobaaPointShortage:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("common_name_257"),
                ed.GetLanguageData("system_674"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NoGoogleAccount:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_616"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.BattleResultRankUpStamina:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("ui_battleresult_0003"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.BattleResultRankUpStaminaPvP:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("ui_battleresult_0003") + "\n\n" + 
                ed.GetLanguageData("system_628") + "\n",
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.HardMissionOpenConfirm:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_650"),
                ed.GetLanguageData("system_651"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
		case ConfirmDialogType.ShopCampaignUpdate:
			pageManager.pageConfirmDialogWindow.Open(
				string.Empty,
				ed.GetLanguageData("system_658"),
				ed.GetLanguageData("common_name_372"),
				_callback, 
				false,
				CommonButtonSetting.ButtonType.orange
			);
			break;
        case ConfirmDialogType.TowerNonperiodic:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_742"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
                );
            break;
        case ConfirmDialogType.LeagueNonperiodic:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("common_name_732"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
                );
            break;
        case ConfirmDialogType.LeagueClosedSeason:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("common_name_733"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
                );
            break;
        case ConfirmDialogType.LeagueConnectOut:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_815"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
                );
            break;
        case ConfirmDialogType.LeagueConnectOutBack:
            // LeagueConnectOutBack shows exactly the same texts as LeagueConnectOut.
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_815"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LeagueFriendBattleNotExistTargetRoom:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_902"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LeagueFriendBattleDisconnectedFromOpponent:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_901"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_904"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LeagueFriendBattleSearchTargetRoom:
            // This is the only case here that uses a green button, labelled ui_title_0018.
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_932"),
                ed.GetLanguageData("ui_title_0018"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.green
            );
            break;
        case ConfirmDialogType.LeagueFriendBattleDeletedHostRoom:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_916"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LeagueFriendBattleRoomIsFull:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_910"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LeagueFriendBattleShortPassword:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_920"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LeagueFriendBattleResultOverReceptionTime:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_921"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_922"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LeagueFriendBattleCannotRematch:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_937"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
                );
            break;
        case ConfirmDialogType.ExpiredTokkou:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_977"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NotExistTokkouChara:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_976"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NotReleaseThisMission:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                string.Format(ed.GetLanguageData("system_972")),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NotOpenMission:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                string.Format(ed.GetLanguageData("system_973"), (values != null && values.Length == 1 ? ed.GetLanguageData(values[0] as string) : string.Empty)),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.HomeMissionStoryCommonCaution:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_1025"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.HomeMissionSideStoryCommonCaution:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_1026"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LeagueWaitFinishPrelim:
            // Like GashaStartError, this passes the raw values array, so its elements fill
            // system_1085's placeholders in order.
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                string.Format(ed.GetLanguageData("system_1085"), values),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ReturnHomeForChangeSeason:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_1087"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.UpdateSeason:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_1095"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.UpdateSeason_AppStart:
            pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_1096"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NotOpenCycle:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_1136"),
                ed.GetLanguageData("system_1137"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FinishCycle:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_1138"),
                ed.GetLanguageData("system_1139"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.NotOpenPeriod:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_1140"),
                ed.GetLanguageData("system_1141"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.FinishOpenPeriod:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_1144"),
                ed.GetLanguageData("system_1142"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.LeagueMaintenance:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_1145"),
                ed.GetLanguageData("system_1143"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.ViolateSpecialRules:
            // This case and AchievementExpired reach the page through
            // SingleObject<CommonManager>.instance instead of this object's own pageManager. The
            // body comes from the GetLanguageData overload that also receives the linked text of
            // the current special rules.
            SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_1149", ed.LinkSpecialRuleString(ed.GetCurrentSpecialRuleStrings())),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        case ConfirmDialogType.AchievementExpired:
            SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_506"),
                ed.GetLanguageData("system_1150"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        default:
            // Fallback for every type without its own case: system_99 as header, system_491 as
            // body.
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_99"),
                ed.GetLanguageData("system_491"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        }

    }
	#endregion

		#region ConfirmFrameWindow

		/// <summary>
		/// OpenConfirmFrameWindow has a case for every value except NetworkConflict and None. Those
		/// two fall to its default branch.
		/// </summary>
		public enum ConfirmFrameWindowType {
			NetworkConflict,
			InheritSuccess,
			InheritFailureInputError,
			InheritFailureSameDevice,
			InheritFailureDeniedAccountError,
			ClearCacheComplete,
			DownloadedAllCache,
			DownloadCompleted,
            TowerFirstTimeWarning,
            TowerChangeBrigadeWarning,
            TowerEmptyBrigadeWarning,
            NoUnitDropAdress,
            FrameBadgeConfirm,
            None,
        }

    /// <summary>
    /// Opens pageConfirmFrameWindow with one button and false as the last argument. The default
    /// branch opens pageConfirmDialogWindow instead, with the generic system_99 and system_491
    /// texts and an orange button.
    /// </summary>
    public void OpenConfirmFrameWindow(ConfirmFrameWindowType _dialogType, Action<Action> _callback, params object[] values)
    {
        string str = string.Empty;
        // Joins every value without a separator, the same way OpenConfirmDialog builds valueText.
        for (int i = 0; i < values.Length; i++)
        {
            str += values[i];
        }

        switch (_dialogType)
        {
        case ConfirmFrameWindowType.InheritSuccess:
            pageManager.pageConfirmFrameWindow.Open(
                ed.GetLanguageData("ui_title_0029"),
                ed.GetLanguageData("ui_title_0030"),
                ed.GetLanguageData("common_name_372"),
                _callback,
				false
            );
            break;
        case ConfirmFrameWindowType.InheritFailureInputError:
            pageManager.pageConfirmFrameWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_104"),
                ed.GetLanguageData("common_name_372"),
                _callback,
				false
            );
            break;
        case ConfirmFrameWindowType.InheritFailureSameDevice:
            pageManager.pageConfirmFrameWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_105"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
				false
            );
            break;
            case ConfirmFrameWindowType.InheritFailureDeniedAccountError:
                pageManager.pageConfirmFrameWindow.Open(
                    string.Empty,
                    ed.GetLanguageData("system_1077"),
                    ed.GetLanguageData("common_name_372"),
                    _callback, 
                    false
                );
            break;
        case ConfirmFrameWindowType.ClearCacheComplete:
            pageManager.pageConfirmFrameWindow.Open(
                string.Empty,
                ed.GetLanguageData("ui_title_0084"),
                ed.GetLanguageData("common_name_372"),
                _callback, 
				false
            );
            break;
        case ConfirmFrameWindowType.DownloadedAllCache:
            pageManager.pageConfirmFrameWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_687"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false
            );
            break;
        case ConfirmFrameWindowType.DownloadCompleted:
            pageManager.pageConfirmFrameWindow.Open(
                string.Empty,
                ed.GetLanguageData("system_686"),
                ed.GetLanguageData("common_name_372"),
                _callback,
                false
            );
            break;
            case ConfirmFrameWindowType.TowerFirstTimeWarning:
                // The three Tower warnings label their button with system_728 instead of
                // common_name_372.
                pageManager.pageConfirmFrameWindow.Open(
                    string.Empty,
                    ed.GetLanguageData("system_734"),
                    ed.GetLanguageData("system_728"),
                    _callback,
                    false
                );
            break;
            case ConfirmFrameWindowType.TowerChangeBrigadeWarning:
                pageManager.pageConfirmFrameWindow.Open(
                    string.Empty,
                    ed.GetLanguageData("system_735"),
                    ed.GetLanguageData("system_728"),
                    _callback,
                    false
                 );
            break;
            case ConfirmFrameWindowType.TowerEmptyBrigadeWarning:
                pageManager.pageConfirmFrameWindow.Open(
                    string.Empty,
                    ed.GetLanguageData("system_743"),
                    ed.GetLanguageData("system_728"),
                    _callback,
                    false
                 );
                break;
            case ConfirmFrameWindowType.NoUnitDropAdress:
                pageManager.pageConfirmFrameWindow.Open(
                    string.Empty,
                    ed.GetLanguageData("system_720"),
                    ed.GetLanguageData("common_name_372"),
                    _callback,
                    false
                );
            break;
            case ConfirmFrameWindowType.FrameBadgeConfirm:
                pageManager.pageConfirmFrameWindow.Open(
                    string.Empty,
                    ed.GetLanguageData("system_879"),
                    ed.GetLanguageData("common_name_372"),
                    _callback,
                    false
                    );
                break;
            default:
            pageManager.pageConfirmDialogWindow.Open(
                ed.GetLanguageData("system_99"), 
                ed.GetLanguageData("system_491"), 
                ed.GetLanguageData("common_name_372"), 
                _callback, 
                false,
                CommonButtonSetting.ButtonType.orange
            );
            break;
        }
    }

	#endregion

	#region AgreementConfirm

	/// <summary>
	/// Wraps the plain callback: the page's close action runs first, then the callback if one was
	/// given. The title defaults to an empty string and false is passed as the page's last
	/// argument.
	/// </summary>
	public void AgreementConfirmOpen(string titleString = "", Action _callback = null)
	{
        pageManager.pageAgreementConfirm.Open(
            delegate(Action closeDialog)
            {
                closeDialog.Invoke();
                if (_callback != null)
                {
                    _callback.Invoke();
                }
            },titleString, false
        );
	}

	#endregion


    #region CharaNextStepWindow

    /// <summary>
    /// When a tutorial description page is open, the method only transits to ed.transitParamTo.
    /// Otherwise it decides from sm.tempScene.to whether to show a next-step window for the
    /// selected character: 1307 asks IsOpenMixNextStepDialog, 1308 opens EvolveMix for a battle
    /// unit at level 1 or below, 1309 always opens ExceedLimitMix, and any other value opens
    /// nothing. If a window is needed, it transits to the current scene and opens the window in the
    /// completion callback; if not, it only transits _mpb to the current mode.
    /// </summary>
    public void CharaNextStepWindow(ManagerPageBase _mpb)
    {
        if (SingleObject<TutorialManager>.instance.IsOpenDescriptionPage())
        {
            _mpb.TransitPage(ed.transitParamTo);
        }
        else
		{
            // The unit is looked up by the selected character's chara_id in Normal battle mode.
            // IsOpenMixNextStepDialog evaluates this same unit.
            Unit unit = ed.GetUnit(ed.selectCharaData.chara_id, GameConfig.BattleMode.Normal);
            Net.CharaData prevCharaData = new Net.CharaData(unit);
            bool isPageOpen = false;
            // Starts at Non, so the window type stays Non for any case below that does not set it.
            CommonPageManager.NextStepWindowType nextStepWindowType = CommonPageManager.NextStepWindowType.Non;
			switch(sm.tempScene.to)
            {
            case 1307: isPageOpen = IsOpenMixNextStepDialog( unit, ref nextStepWindowType ); break;
            case 1308:
                if( ed.selectCharaData.chara_level <= 1 && unit.IsBattleUnit() )
                {
                    nextStepWindowType = CommonPageManager.NextStepWindowType.EvolveMix;
                    isPageOpen = true;
                }
                break;
            case 1309: 
                    nextStepWindowType = CommonPageManager.NextStepWindowType.ExceedLimitMix;
                    isPageOpen = true;
                break;
            default: break;
            }
            
            if( isPageOpen && ed.selectCharaData != null )
		    {
                // Opening the window inside TransitTo's completion callback makes sure the transit
                // to the current mode has finished before the window appears.
                sm.TransitTo( (TransitMode)sm.nowScene.to, delegate() 
                {
                    // The window receives two callbacks. The first loads the return scene computed
                    // below, and the second plays the cancel sound and calls CloseDialog.
                    pageManager.pageCharaNextStepWindow.Open( nextStepWindowType, ed.selectCharaData,
                        delegate()
                        {
                            // Treated as a tutorial only when the tutorial manager shows a
                            // description page or the next-step window object is active, and then
                            // only if sm.tm.tpm exists.
                            bool isTutorial = false;
                            if( ( SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.IsOpenDescriptionPage() ) ||
                                pageManager.dataPageCharaNextStepWindow.pageCharaNextStepWindowObj.activeSelf )
                            {
                                isTutorial = sm.tm.tpm != null;
                            }

						    // Return table keyed on the current mode. For example, from Mix_Top
						    // outside the tutorial, the route goes to SceneMix with
						    // EnhancementMix_CharaList when the previous mode was
						    // EnhancementMix_CharaList, and to SceneUnitMenu with UnitMenu_Top
						    // otherwise. Mix_Result goes back to tempScene's own scene and mode.
						    // Unlisted modes go to SceneUnitMenu with UnitMenu_Top.
						    SceneList prevLoadScene = SceneList.SceneUnit;
						    TransitMode prevLoadTransit = TransitMode.Mix_Top;
						    switch (SingleObject<SceneManager>.instance.nowScene.to)
						    {
						    case (uint)TransitMode.Mix_Top:
						    case (uint)TransitMode.Mix_Enhancement_Top:
							    if (isTutorial)
							    {
                                    prevLoadScene = SceneList.SceneUnit;
                                    prevLoadTransit = (TransitMode)SingleObject<SceneManager>.instance.nowScene.to;
							    }
							    else
							    {
                                    prevLoadScene = (SingleObject<SceneManager>.instance.tempScene.to == (uint)TransitMode.EnhancementMix_CharaList ?
                                        SceneList.SceneMix : SceneList.SceneUnitMenu);
								    prevLoadTransit = (SingleObject<SceneManager>.instance.tempScene.to == (uint)TransitMode.EnhancementMix_CharaList ?
									    TransitMode.EnhancementMix_CharaList : TransitMode.UnitMenu_Top);
							    }
							    break;
						    case (uint)TransitMode.UnitMenu_Sell_Top:
							    prevLoadScene = (isTutorial ? SceneList.SceneUnit : SceneList.SceneUnitMenu);
							    prevLoadTransit = (isTutorial ? TransitMode.UnitMenu_Sell_Top : TransitMode.UnitMenu_Top);
							    break;
						    case (uint)TransitMode.LegendMix_Open:
                                prevLoadScene = (isTutorial ? SceneList.SceneLegendMix : SceneList.SceneUnit);
							    prevLoadTransit = (isTutorial ? TransitMode.LegendMix_Open : TransitMode.UnitMenu_Sell_Top);
							    break;
						    case (uint)TransitMode.UnitMenu_LegendMix_AdventPaymentItem:
							    prevLoadScene = (isTutorial ? SceneList.SceneLegendMix : SceneList.SceneUnit);
							    prevLoadTransit = (isTutorial ? TransitMode.UnitMenu_LegendMix_AdventPaymentItem : TransitMode.UnitMenu_Sell_Top);
							    break;
						    case (uint)TransitMode.UnitMenu_LegendMix_ExpChara:
                                prevLoadScene = (isTutorial ? SceneList.SceneLegendMix : SceneList.SceneUnit);
							    prevLoadTransit = (isTutorial ? TransitMode.UnitMenu_LegendMix_ExpChara : TransitMode.UnitMenu_Sell_Top);
							    break;
						    case (uint)TransitMode.UnitMenu_LegendMix_SozaiTop:
							    prevLoadScene = (isTutorial ? SceneList.SceneUnit : SceneList.SceneUnitMenu);
							    prevLoadTransit = (isTutorial ? TransitMode.UnitMenu_LegendMix_SozaiTop : TransitMode.UnitMenu_Top);
							    break;
						    case (uint)TransitMode.UnitMenu_LegendMix_Open:
                                prevLoadScene = (isTutorial ? SceneList.SceneLegendMix : SceneList.SceneUnit);
							    prevLoadTransit = (isTutorial ? TransitMode.UnitMenu_LegendMix_Open : TransitMode.UnitMenu_LegendMix_SozaiTop);
							    break;
						    case (uint)TransitMode.EnhancementMix_CharaList:
							    prevLoadScene = (isTutorial ? SceneList.SceneMix : SceneList.SceneUnit);
							    prevLoadTransit = (isTutorial ? TransitMode.EnhancementMix_CharaList : TransitMode.Mix_Top);
							    break;
						    case (uint)TransitMode.Mix_Result:
							    prevLoadScene = EnumExtensions.ToEnumFromString(SingleObject<SceneManager>.instance.tempScene.scene);
							    prevLoadTransit = (TransitMode)SingleObject<SceneManager>.instance.tempScene.to;
							    break;
						    default:
							    prevLoadScene = SceneList.SceneUnitMenu;
							    prevLoadTransit = TransitMode.UnitMenu_Top;
							    break;
						    }
						    // The cancel sound is skipped in the tutorial. The scene load below
						    // runs in both cases.
						    if (!isTutorial)
						    {
							    SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
						    }
						    SingleObject<SceneManager>.instance.LoadScene(prevLoadScene,
										    prevLoadTransit);
                        },
                        () =>
                        {
                            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
                            CloseDialog();
                        }
                    );
                });
			}else
			{
                // No window is needed, so the page manager passed in simply moves to the current
                // mode.
                _mpb.TransitPage( (TransitMode)sm.nowScene.to );
            }
        }

    }

    /// <summary>
    /// Mix_Legend,Mix_Enhanceの遷移時にダイアログを開く(NextStepWindow開く判定)
    /// </summary>
    /// <returns><c>true</c>, if open mix next step dialog was ised, <c>false</c> otherwise.</returns>
    /// <param name="unit">Unit.</param>
    public bool IsOpenMixNextStepDialog( Unit unit, ref CommonPageManager.NextStepWindowType nextStepWindowType )
    {
        //変身可能            レベルが最大
        //変身可能            レベルが低い
		//変身不可            レベルが最大
		//変身不可            レベルが低い
        Net.CharaData prevCharaData = new Net.CharaData(unit);
        bool _isLimitEx = unit.IsExLimitEnabled( ed.selectCharaData );
        bool _isMaxLv = ( unit.GetMaxLevel( prevCharaData ) == ed.selectCharaData.chara_level );
        bool _isLevelCapped = !( unit.GetMaxLevel( ed.selectCharaData ) > ed.selectCharaData.chara_level );
        
        if( unit.IsEvoEnabled )
        {
            // A unit that can evolve gets the Evolve window only when its level is capped.
            // Otherwise it gets Non.
            nextStepWindowType = _isLevelCapped ? CommonPageManager.NextStepWindowType.Evolve : CommonPageManager.NextStepWindowType.Non;
        }
        else if( unit.IsEvo2Enabled || unit.IsDegEnabled )
		{
            if( _isMaxLv )
            {
                if( unit.IsEvoEnabled )
                {
                    nextStepWindowType = CommonPageManager.NextStepWindowType.Evolve;
                }
                else if( unit.IsEvo2Enabled )
				{
                    if( _isLimitEx )
                    {
                        // For example, if the selected data allows a maximum of 90 while the
                        // unit-derived data allows 80, the extra limit raised the cap and the
                        // result is Non. If both are 80, the result is Evolve2Exceed.
                        if( unit.GetMaxLevel( ed.selectCharaData ) > unit.GetMaxLevel( prevCharaData ) )
                        {
                            nextStepWindowType = CommonPageManager.NextStepWindowType.Non;
                        }
                        else
                        {
					        nextStepWindowType = CommonPageManager.NextStepWindowType.Evolve2Exceed;
					    }
                    }
				    else
				    {
					    nextStepWindowType = CommonPageManager.NextStepWindowType.Evolve2;
				    }
			    }
                else if( unit.IsDegEnabled )
				{
                    if( _isLimitEx )
                    {
                        if( unit.GetMaxLevel( ed.selectCharaData ) > unit.GetMaxLevel( prevCharaData ) )
                        {
                            nextStepWindowType = CommonPageManager.NextStepWindowType.Non;
                        }
                        else
                        {
					        nextStepWindowType = CommonPageManager.NextStepWindowType.DegExceed;
					    }
                    }
				    else
				    {
					    nextStepWindowType = CommonPageManager.NextStepWindowType.Deg;
					}
				}
			}
			else
			{
                if( _isLevelCapped )
                {
				    nextStepWindowType = _isLimitEx ? CommonPageManager.NextStepWindowType.ExceedLimitMix : CommonPageManager.NextStepWindowType.Non;
                }
			}
		}
		else
		{
            // A unit with none of the evolve options gets ExceedLimitMix only when the extra limit
            // is available and the level is capped. Every other case gives Non.
            nextStepWindowType = ( ( _isLimitEx && _isLevelCapped ) ? CommonPageManager.NextStepWindowType.ExceedLimitMix : CommonPageManager.NextStepWindowType.Non );
		}
		
        bool isPageOpen = (nextStepWindowType != CommonPageManager.NextStepWindowType.Non);
		return isPageOpen;
	}

	#endregion

	#region Agreement

	/// <summary>
	/// The text and callback go straight to pageAgreement. AgreementClose returns to Common_In
	/// through NextPage instead of closing that page directly.
	/// </summary>
	public void AgreementOpen(string _text, Action _callback)
	{
		pageManager.pageAgreement.Open(_text, _callback);
	}
	public void AgreementClose()
	{
		pageManager.NextPage(TransitMode.Common_In);
	}
    #endregion

    #region PaymentDialog

	/// <summary>
	/// Reads isPageOut straight from pagePaymentItem, without a null guard.
	/// </summary>
	public bool isPageOutPaymentDialog
	{
		get
		{
            return pageManager.pagePaymentItem.isPageOut;
		}
	}

    /// <summary>
    /// Converts each dictionary value into a BoxData, in the dictionary's enumeration order, and
    /// ignores the keys. It then calls the list overload, so both overloads open the same page.
    /// </summary>
    public void OpenPaymentDialog(ExternalData.PaymentItemType _paymentItemType, string _infoString, Dictionary<string, Net.EventInfoData> _gacha_addtion_event_info, Action _callback)
    {
        // ダイアログに渡す型をConversion
        var address_box_list = new List<Net.BoxData>();
        foreach (var addtionInfo in _gacha_addtion_event_info.Values)
        {            
            var box_data = new Net.BoxData(addtionInfo);
            address_box_list.Add(box_data);
        }
        
        OpenPaymentDialog(_paymentItemType, _infoString, address_box_list, _callback);
    }
    
        /// <summary>
        /// Forwards the type, info text, reward list and callback unchanged to pagePaymentItem.
        /// </summary>
        public void OpenPaymentDialog(ExternalData.PaymentItemType _paymentItemType, string _infoString, List<Net.BoxData> _rewardList, Action _callback)
	{
		pageManager.pagePaymentItem.Open(_paymentItemType, _infoString, _rewardList, _callback);
	}

	#endregion 


	#region PageHelpDialog

	/// <summary>
	/// Opens the help description page with pageManager's own close handler as its callback,
	/// without changing the selected help page.
	/// </summary>
	public void OpenHelpPageDialog()
	{
		pageManager.pageOtherMenuHelpDescription.Open(pageManager.OnClickCloseOtherMenuHelpDescription);
	}

    /// <summary>
    /// Stores a TransitParamHelp built from the two indexes in ExternalData before opening the same
    /// help page with the same close handler.
    /// </summary>
    public void OpenHelpPageDialog(int mainIdx, int subIdx)
    {
        ed.SetSelectHelpPage(new TransitParamHelp(mainIdx, subIdx));
        pageManager.pageOtherMenuHelpDescription.Open(pageManager.OnClickCloseOtherMenuHelpDescription);
    }

    #endregion

    #region TitleButtonDialog
    // ボタンなしShow
    public void CommonScrollWindowWithTitleBoxOpen(string bodyString, string titleString = "",Action _callback = null)
	{
		// Passes true, false, true as the trailing flags, whereas CommonScrollWindowOpen passes
		// isDefaultTitle, false, false. The wrapper closes the window first and then runs the
		// optional callback.
		pageManager.pageCommonScrollWindow.Open(delegate(Action closeDialog)
		                                        {
		closeDialog.Invoke();
		if (_callback != null)
		{
		_callback.Invoke();
		}
		},
		bodyString,
		titleString,
		true,
		false,
		true);
	} // ボタンありShow
		public void CommonScrollWindowOpen(string bodyString, string titleString = "", Action _callback = null, bool isDefaultTitle = false)
	{
		// Same wrapper as above. Here the first flag comes from the caller's isDefaultTitle, and
		// the last flag is false instead of true.
		pageManager.pageCommonScrollWindow.Open(delegate(Action closeDialog)
		                                        {
		closeDialog.Invoke();
		if (_callback != null)
		{
		_callback.Invoke();
		}
		},
		bodyString,
		titleString,
		isDefaultTitle,
		false,
		false);
	}
	#endregion

	#region フィールドアイテム
	/// <summary>
	/// Forwards the mission id to the field item window, which handles the rest.
	/// </summary>
	public void MapGimmickOpen(uint missionId) {
		pageManager.pageFieldItemWindow.Open (missionId);
	}
	#endregion

	#region Map アイテム
	/// <summary>
	/// MapItemOpen takes a mission id. The two League variants below only switch the already-open
	/// room item window between its item and gimmick views.
	/// </summary>
	public void MapItemOpen(uint missionId) {
		pageManager.pageRoomItemWindow.Open (missionId);
	}

    public void MapItemLeagueOpen()
    {
        pageManager.pageRoomItemWindow.ChangeToItem();
    }
    public void MapGimmickLeagueOpen() {
        pageManager.pageRoomItemWindow.ChangeToGimmick();
	}
	#endregion
	#region MapBox
	/// <summary>
	/// Plays the select sound, opens the random item window, and registers a back-key callback that
	/// reopens the room item window. The callback reads ed.selectedLeagueMissionId when the back
	/// key is pressed, not when this method runs.
	/// </summary>
	public void MapRandomItemOpen(){
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		pageManager.pageRoomRandomItemWindow.Open ();
		Action callback = () => {
			MapItemOpen(ed.selectedLeagueMissionId);
		};
        SingleObject<SceneManager>.instance.SetBackKeyCallback(callback);
    }
	/// <summary>
	/// Plays the cancel sound before closing the random item window. The back-key callback
	/// registered by MapRandomItemOpen is not cleared here.
	/// </summary>
	public void OnClickBackRandomItemWindow(){
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		pageManager.pageRoomRandomItemWindow.Close ();
	}
	#endregion

    #region ConnectSkill

    /// <summary>
    /// The getter has a side effect. For the ten listed team and position modes, it returns true
    /// only if ed.isMemberChangeConnectSkillAnimFlag is set, and it clears that flag, so a second
    /// read returns false until the flag is set again. Every other mode returns false and leaves
    /// the flag alone.
    /// </summary>
    public bool isPlayConnectSkillNoticeAnimation
    {
        get
        {
            switch ((TransitMode)ed.transitParam.to)
            {
                case TransitMode.Arena_Location:
                case TransitMode.Arena_Location_Top_ChangePosition:
                case TransitMode.Tower_BrigadeTeamTop:
                case TransitMode.Tower_ChangeTeamPosition:
				case TransitMode.League_BrigadeTeam:
				case TransitMode.League_ChangeTeamPosition:
				case TransitMode.League_BrigadeTeamLocked:
				case TransitMode.League_ChangeTeamPositionLocked:
				case TransitMode.Location_Top_mission_Solo_Setting:			// ミッション設定遷移用
				case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
                    {
                        if (ed.isMemberChangeConnectSkillAnimFlag)
                        {
                            ed.isMemberChangeConnectSkillAnimFlag = false;
                            return true;
                        }
                    }
                    break;
                default:
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// The four PlayConnectSkillAnim… methods differ only in which vanguard list they take from
    /// ExternalData (mission, PvP, tower or real-time PvP team) before handing it to
    /// ConnectSkillNoticeAnimation.
    /// </summary>
    public void PlayConnectSkillAnimMissionTeam()
    {
        List<Net.CharaData> _charaDataList = ed.getCurrentMissionTeamVanguardList;

        ConnectSkillNoticeAnimation(_charaDataList);
    }

    public void PlayConnectSkillAnimPvPTeam()
    {
        List<Net.CharaData> _charaDataList = ed.getCurrentPvPTeamVanguardList;

        ConnectSkillNoticeAnimation(_charaDataList);
    }

    public void PlayConnectSkillAnimSRoadTeam()
    {
        List<Net.CharaData> _charaDataList = ed.getCurrentTowerTeamVanguardList;

        ConnectSkillNoticeAnimation(_charaDataList);
    }

    public void PlayConnectSkillAnimRtPvPTeam()
    {
        List<Net.CharaData> _charaDataList = ed.getCurrentRtPvPTeamVanguardList;

        ConnectSkillNoticeAnimation(_charaDataList);
    }

    /// <summary>
    /// エンハ・進化のときのダイアログ側でのアニメーション用の処理
    /// </summary>
    /// <returns><c>true</c>, if connect skill noticed was ised, <c>false</c> otherwise.</returns>
    /// <param name="teamCharas">Team charas.</param>
    /// <param name="teamUnits">Team units.</param>
    /// <param name="charaId">Chara identifier.</param>
    public static bool IsConnectSkillNoticed(Net.CharaData[] teamCharas, Unit[] teamUnits, uint charaId)
    {
        if (teamUnits.Length < 3)
        {
            return false;
        }

        // This writes into the array the caller passed in, so the caller sees the replaced third
        // unit after the call, even when teamCharas is used for the check.
        teamUnits[2] = SingleObject<ExternalData>.instance.GetUnit(charaId, GameConfig.BattleMode.Normal).Clone();

        List<ConnectSkillProducer.NoticeCharaSetData> _charaDataList = new List<ConnectSkillProducer.NoticeCharaSetData>();
        if (teamCharas != null)
        {
            _charaDataList = ConnectSkillProducer.CheckNoticeCharaDatas(teamCharas);
        }
        else
        {
            _charaDataList = ConnectSkillProducer.CheckNoticeCharaDatas(teamUnits);
        }

        return _charaDataList.Exists(data => data.chara_id == charaId);
    }

    /// <summary>
    /// アニメーション再生と各銘プレートの差分設定
    /// </summary>
    /// <param name="_charaDataList">ユニットの状態。定位置に並び変えて差分を取る</param>
    public void ConnectSkillNoticeAnimation(List<Net.CharaData> _charaDataList)
    {
        if (Parentobject != null)
        {
            Parentobject.ObjDestroy();
            Parentobject = null;
        }

        // Reading the property clears the flag. Because this check comes before the count check, a
        // list of the wrong size still uses up the pending animation.
        if (!isPlayConnectSkillNoticeAnimation)
        {
            return;
        }

        if(_charaDataList.Count != 3)
        {
            return;
        }

        // Places the plate 250 virtual units below the top edge. For example, a virtual height of
        // 1700 gives 850 − 250 = 600, and a lossyScale.x of 0.002 turns that into a world y of
        // 1.2.
        float sPosition = ((LastLayer_UniversalResolution.virtualHeight * 0.5f)) + -250f;
        float screenPositions = sPosition * LastLayer_UniversalResolution.transform.lossyScale.x;
        
        Vector3 PlateObjectPosition = new Vector3(0, screenPositions, 0);
        GameObject tempProducer = Instantiate(connectSkillProducer, PlateObjectPosition, Quaternion.identity);
        Parentobject = tempProducer.GetComponent<ConnectSkillProducer>();

        // The producer gets the same world position it was spawned at, the virtual width and the
        // scale factor used above, and the three characters.
        Parentobject.GetParameta(PlateObjectPosition, LastLayer_UniversalResolution.virtualWidth, LastLayer_UniversalResolution.transform.lossyScale.x, _charaDataList);
    }

    #endregion

    #region NestedWindow

    /// <summary>
    /// OpenNested1Window handles UnitConnectSkillDetail, TeamConnectSkillDetail, MissionStatus and
    /// LeagueStatus. OpenNested2Window handles ConnectSkillUnitList and ConnectSkillTabUnitList.
    /// Any other value opens nothing in either method.
    /// </summary>
    public enum CommonNestedWindowType
    {
        UnitConnectSkillDetail,
        TeamConnectSkillDetail,
		MissionStatus,
        LeagueStatus,
        ConnectSkillUnitList,
        ConnectSkillTabUnitList,
        None
    }

    public enum TeamConnectSkillDetailType
    {
        TeamAll,
        TeamFront
    }

    /// <summary>
    /// Serialized prefab set that SetNestedWindow instantiates into the parent returned by the
    /// nested window page. Each window type uses a header prefab, a list prefab or a status prefab
    /// from here.
    /// </summary>
    [System.Serializable]
    public class CommonNestedWindowData
    {
        public GameObject unitDetailConnectSkillWindowHeaderPrefab;
        public GameObject infiniteScrollCommonConnectSkillListPrefab;

        public GameObject unitDetailUnitWindowHeaderPrefab;
        public GameObject unitDetailTabUnitWindowHeaderPrefab;

        public GameObject locationConnectSkillWindowHeaderPrefab;
        public GameObject infiniteScrollCommonTeamConnectSkillListPrefab;

        public GameObject infiniteScrollCommonUnitListPrefab;
        public GameObject infiniteScrollCommonUnitListTabPrefab;
		public GameObject unitDetailMissionStatusPrefab;
        public GameObject unitDetailLeagueStatusPrefab;
    }
    public CommonNestedWindowData commonNestedWindowData;

    /// <summary>
    /// Opens the nested page in the layout the type needs and hands the Transform returned by the
    /// page to SetNestedWindow as the parent for the content. The numeric arguments differ by type:
    /// 700 with 750, 840 or 520.
    /// </summary>
    public void OpenNested1Window(CommonNestedWindowType _windowType, Action<Action> _buttonCallback, params object[] _values)
    {
        switch(_windowType)
        {
            case CommonNestedWindowType.UnitConnectSkillDetail:
                SetNestedWindow(
                    _windowType,
                    pageManager.pageNested1Window.Open1ButtonWithSmallTitle(
                        700,
                        750,
                        ed.GetLanguageData("system_850"),
                        ed.GetLanguageData("common_name_449"),
                        _buttonCallback,
                        false),
                    _values
                );
                break;
            case CommonNestedWindowType.TeamConnectSkillDetail:
				SetNestedWindow(
                    _windowType,
                    pageManager.pageNested1Window.Open1ButtonWithSmallTitle(
                        700,
                        840,
                        ed.GetLanguageData("system_850"),
                        ed.GetLanguageData("common_name_449"),
                        _buttonCallback,
                        false),
                    _values
				);
				break;
			case CommonNestedWindowType.MissionStatus:
				SetNestedWindow(
					_windowType,
					pageManager.pageNested1Window.Open1ButtonWithoutTitle(
						700,
						520,
						ed.GetLanguageData("common_name_449"),
						_buttonCallback,
						false),
					_values
				);
				break;
            case CommonNestedWindowType.LeagueStatus:
                SetNestedWindow(
                _windowType,
                pageManager.pageNested1Window.Open1ButtonWithoutTitle(
                    700,
                    520,
                    ed.GetLanguageData("common_name_449"),
                    _buttonCallback,
                    false),
                _values
                );
                break;
        }
    }
    
    /// <summary>
    /// Same flow as OpenNested1Window on pageNested2Window: the large-title layout for the unit
    /// list and the untitled layout for the tab list.
    /// </summary>
    public void OpenNested2Window(CommonNestedWindowType _windowType, Action<Action> _buttonCallback, params object[] _values)
    {
        switch(_windowType)
        {
            case CommonNestedWindowType.ConnectSkillUnitList:
                SetNestedWindow(
                    _windowType,
                    pageManager.pageNested2Window.Open1ButtonWithLargeTitle(
                        700,
                        750,
                        ed.GetLanguageData("common_name_727"),
                        ed.GetLanguageData("common_name_449"),
                        _buttonCallback,
                        false),
                    _values
                );
                break;

            case CommonNestedWindowType.ConnectSkillTabUnitList:
                SetNestedWindow(
                    _windowType,
                    pageManager.pageNested2Window.Open1ButtonWithoutTitle(
                        700,
                        880,
                        ed.GetLanguageData("common_name_449"),
                        _buttonCallback,
                        false),
                    _values
                );
                break;
        }
        
    }

    /// <summary>
    /// Builds the content for each window type under _parent and reads _values by position.
    /// UnitConnectSkillDetail expects a Unit and a CharaData. TeamConnectSkillDetail expects a
    /// List&lt;Unit&gt;, a TeamConnectSkillDetailType and a List&lt;CharaData&gt;. MissionStatus
    /// and LeagueStatus expect a CharaData and an optional second one. ConnectSkillUnitList expects
    /// a uint, a List&lt;Unit&gt; and a List&lt;CharaData&gt;, and ConnectSkillTabUnitList expects
    /// a uint. Too few entries throw IndexOutOfRangeException.
    /// </summary>
    private void SetNestedWindow(CommonNestedWindowType _windowType, Transform _parent, params object[] _values)
    {
        switch (_windowType)
        {
            case CommonNestedWindowType.UnitConnectSkillDetail:
                Unit unitData = _values[0] as Unit;
                Net.CharaData charaData = _values[1] as Net.CharaData;

                UnitDetailConnectSkillWindowHeader udcswh =
                    ResourceManager.CreateObject<UnitDetailConnectSkillWindowHeader>(commonNestedWindowData.unitDetailConnectSkillWindowHeaderPrefab,
                                                                                     _parent);
                // Each created object is null-checked, so a creation that returns null leaves only
                // that part of the window empty.
                if(udcswh != null)
                {
                    udcswh.SetHeader(unitData, charaData);
                }

                InfiniteScrollCommonList iscla =
                    ResourceManager.CreateObject<InfiniteScrollCommonList>(commonNestedWindowData.infiniteScrollCommonConnectSkillListPrefab,
                                                                           _parent);
                if(iscla != null)
                {
                    InfiniteScrollCommonConnectSkillList iscl = iscla.infiniteScrollCommonConnectSkillList;
                    if(iscl != null)
                    {
                        iscl.Initialize(unitData, charaData);
                    }
                }
                break;

            case CommonNestedWindowType.TeamConnectSkillDetail:
                List<Unit> teamUnitData = _values[0] as List<Unit>;
                // An unboxing cast, so the entry must be a boxed TeamConnectSkillDetailType (or
                // its underlying type). Anything else throws InvalidCastException.
                TeamConnectSkillDetailType teamConnectSkillDetailType = (TeamConnectSkillDetailType)_values[1];
                List<Net.CharaData> teamCharaData = _values[2] as List<Net.CharaData>;

                // The list is created before the header because the header receives a reference to
                // the list before SetHeader runs.
                InfiniteScrollCommonList isclb =
                    ResourceManager.CreateObject<InfiniteScrollCommonList>(commonNestedWindowData.infiniteScrollCommonTeamConnectSkillListPrefab,
                                                                           _parent);
                InfiniteScrollCommonTeamConnectSkillList iscla2 = null;
                if (isclb != null)
                {
                    iscla2 = isclb.infiniteScrollCommonTeamConnectSkillList;
                }

                LocationConnectSkillWindowHeader lcswh =
                    ResourceManager.CreateObject<LocationConnectSkillWindowHeader>(commonNestedWindowData.locationConnectSkillWindowHeaderPrefab,
                                                                                   _parent);
                if(lcswh != null)
                {
                    lcswh.infiniteScrollCommonTeamConnectSkillList = iscla2;
                    lcswh.SetHeader(teamUnitData, teamConnectSkillDetailType, teamCharaData);
                }

                break;
		
		case CommonNestedWindowType.MissionStatus:
			{
				UnitDetailMissionStatus udms = ResourceManager.CreateObject<UnitDetailMissionStatus>(commonNestedWindowData.unitDetailMissionStatusPrefab, _parent);
				if( udms != null )
				{
					Net.CharaData origCharaData = _values[0] as Net.CharaData;
                    // When only one value is given, the same CharaData serves as both the original
                    // and the previous state.
                    Net.CharaData preCharaData = (1 < _values.Length ) ? _values[1] as Net.CharaData : origCharaData;
					udms.Initialize(origCharaData , preCharaData );
				}
			}
			break;
        case CommonNestedWindowType.LeagueStatus:
            {
                UnitDetailLeagueStatus udls = ResourceManager.CreateObject<UnitDetailLeagueStatus>(commonNestedWindowData.unitDetailLeagueStatusPrefab, _parent);
                if (udls != null)
                {
                    Net.CharaData origCharaData = _values[0] as Net.CharaData;
                    Net.CharaData preCharaData = (1 < _values.Length) ? _values[1] as Net.CharaData : origCharaData;
                    udls.Initialize(origCharaData, preCharaData);
                }
            }
            break;
        case CommonNestedWindowType.ConnectSkillUnitList:
                // Unboxing requires the value to be boxed as uint exactly. A boxed int throws
                // InvalidCastException.
                uint albumId = (uint)_values[0];
                List<Unit> unitDataList = _values[1] as List<Unit>;
                List<Net.CharaData> charaDataList = _values[2] as List<Net.CharaData>;
                // Sorts the caller's own list in place, ascending by albumId, so the caller sees
                // the new order after the call.
                unitDataList.Sort((a, b) => (int)(a.albumId - b.albumId));

                UnitDetailUnitWindowHeader uuwh =
                    ResourceManager.CreateObject<UnitDetailUnitWindowHeader>(commonNestedWindowData.unitDetailUnitWindowHeaderPrefab,
                                                                                     _parent);
                if(uuwh != null)
                {
                    uuwh.SetHeader(albumId);
                }

                InfiniteScrollCommonList ucswl =
                    ResourceManager.CreateObject<InfiniteScrollCommonList>(commonNestedWindowData.infiniteScrollCommonUnitListPrefab,
                                                                           _parent);
                if(ucswl != null)
                {
                    InfiniteScrollCommonUnitList iscl = ucswl.infiniteScrollCommonUnitList;
                    if(iscl != null)
                    {
                        iscl.Initialize(unitDataList, charaDataList);
                    }
                }
                break;
                
            case CommonNestedWindowType.ConnectSkillTabUnitList:
                // The tab list is created before its header so the header can receive the list
                // reference before SetHeader(albumId2) runs.
                uint albumId2= (uint)_values[0];

                InfiniteScrollCommonList tabUnitList =
                    ResourceManager.CreateObject<InfiniteScrollCommonList>(commonNestedWindowData.infiniteScrollCommonUnitListTabPrefab,
                                                                                     _parent);
                InfiniteScrollCommonUnitList iscl2 = null;
                if (tabUnitList != null)
                {
                    iscl2 = tabUnitList.infiniteScrollCommonUnitList;
                }

                UnitDetailTabUnitWindowHeader udtuwh =
                    ResourceManager.CreateObject<UnitDetailTabUnitWindowHeader>(commonNestedWindowData.unitDetailTabUnitWindowHeaderPrefab,
                                                                           _parent);
                if(udtuwh != null)
                {
                    udtuwh.infiniteScrollCommonUnitList = iscl2;
                    udtuwh.SetHeader(albumId2);
                }
                break;
        }
    }
    #endregion
    #region RankingLeague
	/// <summary>
	/// The league matching members all forward to pageCommonLeagueMatching. The two Is… queries
	/// return its state directly.
	/// </summary>
	public void OpenLeagueMatching ( Action _cancelHandler = null )
    {
		pageManager.pageCommonLeagueMatching.Open(_cancelHandler);
    }

	public void CloseLeagueMatching()
    {
        pageManager.pageCommonLeagueMatching.Close();
	}

	public void StartLeagueMatchingEffect(System.Action _callback = null)
    {
		pageManager.pageCommonLeagueMatching.StartEffect(_callback);
	}

	public bool IsMatchingMyTeamFinished()
	{
		return pageManager.pageCommonLeagueMatching.isMyTeamFinished();
	}

	public bool IsMatchingTeamInitializing()
    {
		return pageManager.pageCommonLeagueMatching.isTeamInitializing();
    }

    /// <summary>
    /// The season id, title id and callback go unchanged to the league reset dialog.
    /// </summary>
    public void OpenLeagueResetWindow(uint _seasonId, uint _titleId, System.Action _callback)
    {
        pageManager.pageLeagueResetDialogWindow.Open(_seasonId, _titleId, _callback);
    }

    #endregion

    /// <summary>
    /// The frame info data and callback are forwarded unchanged to pageChangeFrameInfoWindow.
    /// </summary>
    public void OpenChangeFrameInfoWindow(Net.RtPvP2FrameInfoData _frameInfoData, System.Action _callback)
    {
        pageManager.pageChangeFrameInfoWindow.Open(_frameInfoData, _callback);
    }

    public void OpenSortFilterWindow(System.Action decisionCallback)
    {
        pageManager.pageCommonSortFilterWindow.Open(decisionCallback);
    }

    /// <summary>
    /// isDecision is forwarded to the sort-filter window's Close, which decides whether the
    /// decision callback given to OpenSortFilterWindow applies.
    /// </summary>
    public void CloseSortFilterWindow(bool isDecision)
    {
        pageManager.pageCommonSortFilterWindow.Close(isDecision);
    }

    #region Tokkou

    /// <summary>
    /// The two list openers share one page and differ only in the TransitMode they pass.
    /// isInitialize defaults to true.
    /// </summary>
    public void OpenTokkouCharaListWithDetail( bool isInitialize = true )
    {
        pageManager.pageTokkouCharaListWindow.Open( TransitMode.Common_TokkouCharaListWithDetail, isInitialize );
    }

    public void OpenTokkouCharaListWithStage( bool isInitialize = true )
    {
        pageManager.pageTokkouCharaListWindow.Open( TransitMode.Common_TokkouCharaListWithStage, isInitialize );
    }

    /// <summary>
    /// The regular detail passes the caller's list number. The news variant below uses
    /// Common_NewsTokkouCharaDetail and always passes −1.
    /// </summary>
    public void OpenTokkouCharaDetail( ExternalData.TokkouInfoWithDate _tokkouInfo, int listNo )
    {
        pageManager.pageTokkouCharaDetailWindow.Open( TransitMode.Common_TokkouCharaDetail, _tokkouInfo, listNo );
    }

    public void OpenNewsTokkouCharaDetail( ExternalData.TokkouInfoWithDate _tokkouInfo )
    {
        pageManager.pageTokkouCharaDetailWindow.Open( TransitMode.Common_NewsTokkouCharaDetail, _tokkouInfo, -1 );
    }

    /// <summary>
    /// The stage window is opened with Common_TokkouCharaStage here and with
    /// Common_NewsTokkouCharaStage in the news variant. A null chara is passed through unchanged.
    /// </summary>
    public void OpenTokkouCharaStage( ExternalData.TokkouCharaWithStage _tokkouChara = null )
    {
        pageManager.pageTokkouCharaStageWindow.Open( TransitMode.Common_TokkouCharaStage, _tokkouChara );
    }

    public void OpenNewsTokkouCharaStage( ExternalData.TokkouCharaWithStage _tokkouChara = null )
    {
        pageManager.pageTokkouCharaStageWindow.Open( TransitMode.Common_NewsTokkouCharaStage, _tokkouChara );
    }

    #endregion

	#endregion
}
