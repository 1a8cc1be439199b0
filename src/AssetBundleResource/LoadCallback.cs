/*
 * Signature for a load callback; assetData defaults to null when omitted.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AssetBundleResource
{
	public delegate void LoadCallback(ExternalData ed, Object asset,
									  Action finished,
									  AssetBundleAssetData assetData = null);
}
