/*
 * Fills one row of the achievements category list from a category record. It sets the title, the
 * progress text, an optional icon texture, the line colour and the lock state, and for unlocked
 * categories the new mark and a badge counting completed but unclaimed achievements. A row can be
 * filled again for another category, so SetData sets lock, frame, mark and badge in both the
 * locked and unlocked branch. It also restores the frame's first colour and depth and replaces the
 * character icon it made before. A UnityException raised while filling is caught and ignored,
 * which leaves the row partly filled.
 */
using UnityEngine;
using Net;


public class AchievementsCategoryListItem : LanguageUtil
{
	public GameObject		CategoryIconPrefab;
	public GameObject		iconObject;
	public TextureString	iconTexture;
	public UISprite			lineSprite;
	public UISprite			FrameSprite;
	public UILabel			achievementsTitle;
	public UILabel			progressCountLabel;
	public GameObject		newMark;
	public GameObject		badge;
	public UILabel			countLabel;
	public GameObject       LockObject;
	public UILabel          LockLabel;
	public GameObject		characterParent;

	/// <summary>
	/// Character icon made by the previous SetData call on this row; kept so the next call can
	/// destroy it before making a new one.
	/// </summary>
	AchievementCharaIcon charaIcon = null;
	/// <summary>
	/// Guards a one-time capture of the frame's colour and depth on the first SetData call, before
	/// the locked branch can grey the frame and move its depth; later unlocked fills restore these
	/// saved values.
	/// </summary>
	bool frameDefaultsSaved = false;
	Color frameDefaultColor;
	int frameDefaultDepth;

    //------------------------------------
    public void SetData(InfiniteScrollAchievementsCategoryListItem.AchievementsCategory _achievementsCategory)
	{
        try{
            ShinobiAchievementsAsset.AchievementsCategory category = (ShinobiAchievementsAsset.AchievementsCategory)_achievementsCategory.data.category;
            achievementsTitle.text = ed.GetLanguageData(_achievementsCategory.data.categoryLangID);
            // The array needs at least two entries. Daily and Limited show only progress[1]; other
            // categories show progress[1]/progress[0], so {10, 3} prints "3/10".
            int[] progress = ed.GetAchievementsComplete((int)category);

            if (category == ShinobiAchievementsAsset.AchievementsCategory.Daily ||
                category == ShinobiAchievementsAsset.AchievementsCategory.Limited)
            {
                progressCountLabel.text = string.Format("{0}", progress[1]);
            }
            else
            {
                progressCountLabel.text = string.Format("{0}/{1}", progress[1], progress[0]);
            }

            if (iconTexture != null)
            {
                // The icon is left untouched when iconTexture is not assigned. Otherwise category
                // 1 always hides it, and other categories show it only when a texture name is set.
                if (_achievementsCategory.data.category != 1)
                {
                    if (!string.IsNullOrEmpty(_achievementsCategory.data.categoryTextureString))
                    {
                        iconObject.SetActive(true);
                        iconTexture.fileName = _achievementsCategory.data.categoryTextureString;
                        iconTexture.SetTexture(ResourceManager.ShaderFormat.RGBA);
                    }
                    else
                    {
                        iconObject.SetActive(false);
                    }
                }
                else
                {
                    iconObject.SetActive(false);
                }
            }
            // The record holds channel values from 0 to 255, which are scaled to Unity's 0 to 1
            // range; for example 255, 128, 0 gives roughly (1, 0.502, 0).
            float r = (float)_achievementsCategory.data.colorR;
            float g = (float)_achievementsCategory.data.colorG;
            float b = (float)_achievementsCategory.data.colorB;
            lineSprite.color = new Color(r / 255f, g / 255f, b / 255f);

            if (!frameDefaultsSaved)
            {
                frameDefaultColor = FrameSprite.color;
                frameDefaultDepth = FrameSprite.depth;
                frameDefaultsSaved = true;
            }
            // The category opens once the player's rank reaches the category's rank, so a category
            // of rank 10 is locked at rank 9 and open at rank 10.
            if (ed.getPlayerRank >= _achievementsCategory.data.rank)
            {
                LockObject.SetActive(false);
                FrameSprite.color = frameDefaultColor;
                FrameSprite.depth = frameDefaultDepth;
                newMark.SetActive(ed.ExistNewAchievementInCategory((int)category));

                int cnt = 0;

                // Counts the achievements in the user's list that belong to this category and are
                // complete but not yet received; entries whose category lookup returns null are
                // skipped.
                foreach (var rec in ed.u_achievementList)
                {
                    var chk_category = SingleObject<ExternalData>.instance.GetAchievementCategory(rec.achievement_id);
                    if (chk_category == null || chk_category != category)
                    {
                        continue;
                    }

                    // The key pairs the id with the daily date, so the same achievement on
                    // different days is checked as separate records.
                    AchievementKeyData key = new AchievementKeyData(rec.achievement_id, rec.daily_date);

                    bool is_complete = SingleObject<ExternalData>.instance.IsCompleteAchievement(key);
                    bool is_receive = SingleObject<ExternalData>.instance.IsReceiveAchievement(key);

                    if (is_complete && !is_receive)
                    {
                        ++cnt;
                    }
                }
                if (cnt > 0)
                {
                    badge.SetActive(true);
                    countLabel.text = cnt.ToString();
                }
                else
                {
                    badge.SetActive(false);
                }
            }
            else
            {
                LockObject.SetActive(true);
                // The language template gets the required rank as its first format argument.
                LockLabel.text = string.Format(ed.GetLanguageData("system_783"), _achievementsCategory.data.rank);
                FrameSprite.color = new Color(0.3f, 0.3f, 0.3f);
                // Moving the frame to the lock label's depth changes the draw order; it is
                // restored when the same row is reused for an unlocked category.
                FrameSprite.depth = LockLabel.depth;
                newMark.SetActive(false);
                badge.SetActive(false);
            }
            // A row reused for another category drops the icon it showed before and makes the
            // new category's, at that category's position.
            if (charaIcon != null)
            {
                Destroy(charaIcon.gameObject);
            }
            charaIcon = AchievementCharaIcon.Create(_achievementsCategory.data.category,
                                                this.transform, this.gameObject.layer,
                                                _achievementsCategory.data.posX, _achievementsCategory.data.posY);
        }
        catch (UnityEngine.UnityException){}
	}


    //------------------------------------
    public void OnClickSelectAchievementsCategory()
	{
        // Only plays the select sound at the volume taken from ExternalData; no row data is read
        // here.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}


	/// <summary>
	/// カテゴリリストで使用する画像とカラーの情報を格納するクラス.
	/// </summary>
	public class CategoryListData
	{
		public string categoryTextureName;
		public Color lineColor;
		public CategoryListData(string tex, Color line) { categoryTextureName = tex; lineColor = line; }
	}
}
