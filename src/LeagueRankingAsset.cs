using UnityEngine;

/// <summary>
/// リーグランキングデータのアセット
/// </summary>
public class LeagueRankingAsset : MonoBehaviour
{
}
