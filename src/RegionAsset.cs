/*
 * Describes the selectable regions. Each RegionAssetData carries an id, display name, language id,
 * URL, Photon app id and server name, and RegionAsset keeps them as a list on a MonoBehaviour.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


[Serializable]
public class RegionAssetData
{
    public int regionId;
    public string regionName;
    public string regionLangId;
    public string regionUrl;
    public string photonAppId;
	public string serverName;

    public RegionAssetData (int _regionId, string _regionName, string _regionLangId, string _regionUrl, string _photonAppId, string _serverName)
    {
        this.regionId = _regionId;
		this.regionName = _regionName;
		this.regionLangId = _regionLangId;
		this.regionUrl = _regionUrl;
		this.photonAppId = _photonAppId;
		this.serverName = _serverName;
    }
}

public class RegionAsset : MonoBehaviour
{
    
    public List<RegionAssetData> regionList = new List<RegionAssetData>();
}
