/*
 * Plays the intro of a matched team in steps: the card, then each unit slot in turn, then a
 * battle-type badge. Initialize fills six unit icons and loads the first character's card texture;
 * the load callback moves the phase from Initialize to Card. After that, Update polls the current
 * step's tweens each frame and advances once none is active and enabled. BattleType runs only when
 * ed.isFriendBattle is set; otherwise Unit leads straight to Finished. Callers can watch progress
 * through IsInitializing and IsFinished.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LeagueMatchingPlayer : MonoBehaviour {

	private const string FriendBattleTextureName = "ninkai_icon_grade_training_grounds"; //フレンド対戦
	private const string TutorialBattleTextureName = "ninkai_icon_grade_practice"; //チュートリアル対戦

	/// <summary>
	/// Added to the trimming position, so a trimming at (10, 20, 0) places the card at (10, -20,
	/// 0).
	/// </summary>
	public static readonly Vector3 CARD_OFFSET = new Vector3(0, -40, 0);

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;

	public UITexture cardTexture;
	public Transform unitAnchor;
	public Transform[] unitAnchors;
	public Transform cardAnchor;
	public UITexture battleTypeTexture;
	public Transform battleTypeAnchor;

	private List<UnitIconBase> unitIcons = new List<UnitIconBase>(); 
	private Phase phase;
	/// <summary>
	/// One tweener list per entry of unitAnchors, in the same order.
	/// </summary>
	private List<List<UITweener>> unitTweens;
	private List<UITweener> cardTweens;
	private List<UITweener> battleTypeTweens;
	/// <summary>
	/// The unit slot whose tweens are playing; when it reaches unitTweens.Count, the Unit step is
	/// done.
	/// </summary>
	private int currentUnitIndex;

	private bool isStartUp;

	private enum Phase
	{
		None,
		Initialize,
		Card,
		Unit,
		BattleType,
		Finished
	}

	// プロパティ ******************************
	public ExternalData ed
	{
		get{ return SingleObject<ExternalData> .instance; }
	}

	public UIManager um
	{
		get{ return SingleObject<UIManager> .instance; }
	}

	public ResourceManager rm
	{
		get{ return SingleObject<ResourceManager>.instance; }
	}

	// Use this for initialization
	void Awake () {

	}

	// Use this for initialization
	void Start () {
		StartUp();
	}

	/// <summary>
	///	初回のみの準備処理
	/// </summary>
	private bool StartUp()
	{
		// The first call caches the tweeners, including those on inactive children, and hides all
		// anchors. Later calls return false, so Initialize hides the anchors itself.
		if (isStartUp)
		{
			return false;
		}

		unitTweens = new List<List<UITweener>>();
		for (var i = 0; i < unitAnchors.Length; ++i)
		{
			unitTweens.Add(unitAnchors[i].gameObject.GetComponentsInChildren<UITweener>(true).ToList());
		}

		cardTweens = cardAnchor.gameObject.GetComponentsInChildren<UITweener>(true).ToList();
		battleTypeTweens = battleTypeAnchor.gameObject.GetComponentsInChildren<UITweener>(true).ToList();

		DisableObject();

		isStartUp = true;
		return true;
	}

	/// <summary>
	///	初期化
	/// </summary>
	/// <param name="leagueTeam"></param>
	public void Initialize(ExternalData.LeagueTeam leagueTeam)
	{
		if (!StartUp())
		{
			DisableObject();
		}

		phase = Phase.Initialize;
		// Icons are built only for slots not created yet, so re-initializing reuses them. The
		// loops assume at least six unit anchors and six team entries.
		for (int i = 0; i < 6; i++)
		{
			if (unitIcons.Count <= i)
			{
				//iconObject作ったるねん
				var objIconBase = Instantiate(this.unitIconBasePrefab);
				var trnIconBase = objIconBase.transform;
				trnIconBase.parent = unitAnchors[i];
				trnIconBase.localPosition = Vector3.zero;
				trnIconBase.localScale = Vector3.one;
				var unitIconBase = objIconBase.GetComponent<UnitIconBase>();
				unitIconBase.name = i.ToString();
				var objIconTexture = Instantiate(this.unitIconTexturePrefab);
				var trnIconTexture = objIconTexture.transform;
				trnIconTexture.parent = trnIconBase;
				trnIconTexture.localScale = Vector3.one;
				trnIconTexture.localPosition = Vector3.zero;
				unitIconBase.iconTexture = objIconTexture.GetComponent<UITexture>();

				unitIcons.Add(unitIconBase);
			}
		}

		for (var i = 0; i < 6; ++i)
		{
			var charaData = leagueTeam.teamCharacters[i];
			if (charaData != null)
			{
				// ユニットデータ作成
				unitIcons[i].EditUnitData(
				        false,
				        false,
				        false,
				        charaData,
				        false,
				        true,
				        InfiniteScrollItemBase.SortType.None,
				        null);
			}
			else
			{
				// An empty slot ejects its icon. PlayUnitTweens then sees the icon inactive, hides
				// that anchor and plays nothing for it.
				unitIcons[i].EjectIcon(false);
			}
		}
		//カードの画像をダウンロードして、キャールの画像下地を設定する
		var charaData2 = leagueTeam.teamCharacters[0];
		// With no character in the first slot, no texture is loaded and nothing here moves the
		// phase past Initialize.
		if (charaData2 != null)
		{
			var unit = ed.GetUnit(charaData2.chara_id, GameConfig.BattleMode.Normal);
			// The previous card's material is released before the new load starts.
			DestroyCardTexture();
			StartCoroutine(ed.abrm.LoadUnitCardTextureCoroutine(unit.cardImageId, textrue =>
			{
				SetCardTexture(textrue);

				var trimming = this.rm.GetCardTrimming(unit.id, TrimmingCardType.CharaDetail);
				this.cardTexture.transform.localPosition = trimming.GetPosition() + CARD_OFFSET;
				this.cardTexture.transform.localScale = trimming.GetScalef();


				// The callback is the only place that leaves Initialize, so the card tweens begin
				// after the texture is in place.
				this.NextPhase();
			}));
		}
	}

	void Update()
	{
		UpdatePhase();
	}

	void OnDestroy()
	{
		DestroyCardTexture();
	}
	
	public bool IsInitializing()
	{
		return phase == Phase.Initialize;
	}

	public bool IsFinished()
	{
		return phase == Phase.Finished;
	}

	private void NextPhase()
	{
		switch (phase)
		{
		case Phase.None:
			break;
		case Phase.Initialize:
			phase = Phase.Card;
			PlayCardTweens();
			break;
		case Phase.Card:
			phase = Phase.Unit;
			PlayUnitTweens();
			break;
		case Phase.Unit:
			if (ed.isFriendBattle)
			{
				PlayBattleTypeTweens();
				// Reached only when isFriendBattle is set, so PlayBattleTypeTweens always applies
				// the friend-battle texture.
				phase = Phase.BattleType;
			}
			else
            {
                phase = Phase.Finished;
			}
			break;
		case Phase.BattleType:
			phase = Phase.Finished;
			NextPhase();
			break;
		case Phase.Finished:			
			break;
		}
	}

	private void UpdatePhase()
	{
		switch (phase)
		{
		case Phase.None:
			break;
		case Phase.Initialize:

			break;
		case Phase.Card:
			UpdateCardTweens();
			break;
		case Phase.Unit:
			UpdateUnitTweens();
			break;
		case Phase.BattleType:
			UpdateBattleTypeTweens();
			break;
		case Phase.Finished:
			break;
		}
	}

	private void DisableObject()
	{
		if (unitAnchor) {
			unitAnchor.gameObject.SetActive(false);
			foreach (var anchor in unitAnchors)
			{
				if (anchor)
				{
					anchor.gameObject.SetActive(false);
				}
			}
		}
		if (cardAnchor) {
			cardAnchor.gameObject.SetActive(false);
		}
		if (battleTypeAnchor) {
			battleTypeAnchor.gameObject.SetActive(false);
		}
	}

	private void SetCardTexture(Texture2D texture)
	{
		cardTexture.mainTexture = texture;
		cardTexture.material = ResourceManager.CreateMaterial (texture);
		// Sets a fixed size before MakePixelPerfect is applied.
		cardTexture.width = 1331;
		cardTexture.height = 1331;
		cardTexture.MakePixelPerfect ();
	}

	private void DestroyCardTexture()
	{
		// The material is destroyed only when a texture is set, since SetCardTexture creates the
		// two together.
		if (cardTexture.mainTexture != null)
		{
			cardTexture.mainTexture = null;
			if (cardTexture.material != null)
			{
				DestroyImmediate(cardTexture.material);
				cardTexture.material = null;
			}
		}
	}

	private void PlayCardTweens()
	{
		cardAnchor.gameObject.SetActive(true);
		foreach (var tween in cardTweens)
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	private void UpdateCardTweens()
	{
		var allFinished = true;
		// The step counts as finished once no card tweener is active and enabled, so an empty list
		// finishes on the first frame.
		foreach (var tween in cardTweens)
		{
			if (tween.isActiveAndEnabled)
			{
				allFinished = false;
			}
		}
		if (allFinished)
		{
			this.NextPhase();
		}
	}

	private void PlayUnitTweens(int index = 0)
	{
		unitAnchor.gameObject.SetActive(true);
		currentUnitIndex = index;
		if (currentUnitIndex < unitTweens.Count)
		{
			// An empty slot is hidden without playing. Its tweens are then inactive, so the next
			// UpdateUnitTweens moves on to the following index.
			if (!unitIcons[currentUnitIndex].gameObject.activeSelf)
			{
				unitAnchors[currentUnitIndex].gameObject.SetActive(false);
				return;
			}

			foreach (var tween in unitTweens[currentUnitIndex])
			{
				tween.ResetToBeginning();
				tween.PlayForward();
			}
			unitAnchors[currentUnitIndex].gameObject.SetActive(true);
		}
	}

	private void UpdateUnitTweens()
	{
		if (currentUnitIndex < unitTweens.Count)
		{
			var allFinished = true;
			foreach (var tween in unitTweens[currentUnitIndex])
			{
				if (tween.isActiveAndEnabled)
				{
					allFinished = false;
				}
			}
			if (allFinished)
			{
				// Slots play one after another: each starts only after every tweener of the
				// previous slot has stopped.
				this.PlayUnitTweens(currentUnitIndex + 1);
			}
		}
		else
		{
			// Reached once every slot is done; Unit then moves to BattleType or Finished.
			this.NextPhase();
		}
	}

	private void PlayBattleTypeTweens()
	{
		battleTypeAnchor.gameObject.SetActive(true);
		foreach (var tween in battleTypeTweens)
		{
			if (battleTypeTexture != null)
			{
				// The badge texture is swapped only if the texture has a TextureString component.
				var textureString = battleTypeTexture.GetComponent<TextureString>();
				if (textureString != null && ed.isFriendBattle)
				{
					textureString.fileName = FriendBattleTextureName;
					textureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
				}
			}
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	private void UpdateBattleTypeTweens()
	{
		var allFinished = true;
		foreach (var tween in battleTypeTweens)
		{
			if (tween.isActiveAndEnabled)
			{
				allFinished = false;
			}
		}
		if (allFinished)
		{
			this.NextPhase();
		}
	}
}
