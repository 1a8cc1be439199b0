/*
 * Holds inspector-assigned UI prefabs and widgets for a battle screen: speed icons and viewer,
 * remaining-unit labels, timer, attack and speed buff icons, and name and score labels. It has no
 * logic of its own.
 */
using UnityEngine;

public class BattleLeagueContainer : MonoBehaviour
{
    // 左上アイコンプレハブ
    public BattleSpeedIcon playerIconPrefab;
    public BattleSpeedIcon enemyIconPrefab;
    public BattleSpeedIcon itemIconPrefab;
    public BattleSpeedIcon exItemIconPrefab;
    public BattleSpeedViewer speedViewerPrefab;

    // 左下のキャラ名
    public BattleRemain playerRemainPrefab;
    public BattleRemain enemyRemainPrefab;

    // 時間制限
    public BattleLeagueTimer leagueTimePrefab;

    // バフ表示
    public BattleBuffIcon atkIcon;
    public BattleBuffIcon spdIcon;

    // キャラ名 左(選択)
    public UILabel unitNameLabel;
    public UILabel scoreLabel;
    public BattleUILeagueName bUILeaugeName;
}
