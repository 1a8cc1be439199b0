using UnityEngine;

/// <summary>
/// リーグデータのアセット
/// </summary>
public class LeagueLeagueAsset : MonoBehaviour
{
}
