/*
 * Fills one connect-skill row of a battle character detail list. It looks the skill up by the id
 * in the row data, picks either the special title or the numbered one, and formats the effect text
 * with the skill's script parameters.
 */
using UnityEngine;

public class BattleCharaDetailConnectSkillListItem : BattleCharaDetailListItemBase
{
    public UILabel detailLabel;
    public UILabel numberLabel;
    public GameObject TitleDefault;
    public GameObject TitleTokkou;
    public UILabel titleLabel;

    public override void Awake()
    {
    }

    public override void SetItem(InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase dataBase)
    {
        // Data of any other row type makes the cast yield null, and the row is then left as it
        // was.
        InfiniteScrollBattleCharaDetailConnectSkillListItem.BattleCharaDetailConnectSkillListItemData itemData = dataBase as InfiniteScrollBattleCharaDetailConnectSkillListItem.BattleCharaDetailConnectSkillListItemData;
        if (itemData != null)
        {
            ConnectSkill connectSkillData = ed.GetConnectSkillData(itemData.connectSkillId);
            if (connectSkillData != null)
            {
                string data = ed.GetLanguageData(connectSkillData.effectLangId);
                string[] scriptParams = ed.GetScriptParams(connectSkillData.secondScript);
                try
                {
                    // The special style shows no number, so numberLabel keeps whatever it held
                    // before.
                    if (itemData.isTokkou)
                    {
                        this.TitleTokkou.SetActive(true);
                        this.TitleDefault.SetActive(false);
                        this.titleLabel.gradientBottom = new Color32(0xff, 0xe8, 0xab, 0xff);
                    }
                    else
                    {
                        this.TitleTokkou.SetActive(false);
                        this.TitleDefault.SetActive(true);
                        this.numberLabel.text = itemData.connectSkillNo.ToString();
                        this.titleLabel.gradientBottom = new Color32(0x75, 0xff, 0x49, 0xff);
                    }
                    this.titleLabel.text = ed.GetLanguageData(connectSkillData.nameLangId);
                    // If the effect template asks for more placeholders than scriptParams
                    // supplies, string.Format throws and the catch shows the raw template instead.
                    this.detailLabel.text = string.Format(data, (object[]) scriptParams);
                }
                catch
                {
                    this.detailLabel.text = data;
                }
            }
        }
    }
}
