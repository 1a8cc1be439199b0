using UnityEngine;

/// <summary>
/// 팝업 표시 경험치 관련
/// </summary>
public class CommonExpInfo : LanguageUtil
{
    public UILabel expLabel;

    // Use this for initialization
    public void Awake()
    {

    }
    public void UpdateExpInfo()
    {
        int playerRank = (int)ed.getPlayerRank;
        int maxRank = ed.GetLastRank().rank;

        // At the maximum rank only a placeholder is shown, not progress.
        if (playerRank == maxRank)
        {
            expLabel.text = "- - - / - - -";
            return;
        }

        RankTableData nowRank = ed.GetRankTable(playerRank);
        // Once the rank reaches the rank of the table's last row, the target row drops back one.
        if (playerRank >= ed.GetRankTable(ed.rankTable.Count).rank)
        {
            nowRank = ed.GetRankTable(playerRank - 1);
        }
        RankTableData oldRank = ed.GetRankTable(playerRank - 1);

        uint nowExp = ed.getPlayerExp;
        uint oldRankExp = oldRank.totalExp;
        uint nextRankExp = nowRank.totalExp;

        // Shows progress within the current rank. Example: exp 1250, previous total 1000, next
        // total 1500 gives "250/500".
        expLabel.text = (nowExp - oldRankExp).ToString() + "/" + (nextRankExp - oldRankExp).ToString();
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
