/*
 * Turns its GameObject on or off when enabled, depending on which ROM the build runs as. OnEnable
 * finds the running ROM id in CountryRomId and uses that position to read countryCode. When the
 * object is hidden, the assigned UIGrid is asked to reposition.
 */
using UnityEngine;

/// <summary>
/// Addrom.Country
/// </summary>
public class ByCountryUI : MonoBehaviour{

	/// <summary>
	/// ROM毎の列挙子
	/// </summary>
	public enum Country
	{
		/// <summary>
		/// The order of the enum must match CountryRomId, because both are indexed by the same
		/// position.
		/// </summary>
		Japan	= 0,
		NorthAmerica, 
		Eupope,
		Beta,

		/// <summary>
		/// Max is used only as the length of countryCode.
		/// </summary>
		Max,
	}

	/// <summary>
	/// ROM用ID
	/// </summary>
	public static readonly int[] CountryRomId =
	{
		SystemConfig.ROM_ID_JAPAN
		,SystemConfig.ROM_ID_NORTHAMERICA
		, SystemConfig.ROM_ID_EUROPE
		, SystemConfig.ROM_ID_OPEN_BETA
	};
	/// <summary>
	/// アクティブ設定
	/// </summary>
	[SerializeField]bool[]	countryCode = new bool[(int)Country.Max];
	[SerializeField]UIGrid  sort;
	void OnEnable()
	{
		if( countryCode==null )
		{
			return;
		}

		int current	= SystemConfig.getRomId;
		// Finds the position of the running ROM id. For example, a ROM equal to ROM_ID_EUROPE
		// gives 2, which reads countryCode[2].
		int bitID	= System.Array.IndexOf(CountryRomId, current);
		// An unknown ROM id leaves the active state unchanged.
		if( bitID==-1 )
		{
			return;
		}

		SetActive(	countryCode[bitID] );

		// Only a hidden object triggers the reposition, so the grid can close the gap it leaves.
		if(!countryCode[bitID]&&sort!=null)
		{
		  sort.repositionNow	=	true;
		}
	}

	void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
	}
}
