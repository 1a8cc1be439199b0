/*
 * Collects Unity objects into five resource lists, one per ResourceType, and keeps any path from
 * appearing twice across them. Add wraps an object in InAppLocalResourceInfo, rejects it if that
 * path is already listed anywhere, and then files it by type. GetConvertList flattens the lists in
 * enum order, and Clean empties them. InAppLocalResourceInfo can strip its target name from its
 * stored paths.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InAppGameResourceDataAssets
{
	[SerializeField]
	public List<InAppLocalResourceInfo> localFirstDLResource = new List<InAppLocalResourceInfo>();
	[SerializeField]
	public List<InAppLocalResourceInfo> localMissionResource = new List<InAppLocalResourceInfo>();
	[SerializeField]
	public List<InAppLocalResourceInfo> localCharaResource = new List<InAppLocalResourceInfo>();
	[SerializeField]
	public List<InAppLocalResourceInfo> localUXResource = new List<InAppLocalResourceInfo>();
	[SerializeField]
	public List<InAppLocalResourceInfo> localOtherList = new List<InAppLocalResourceInfo>();

    public enum ResourceType
	{
		firstDL,
		Mission,
		Chara,
		UX,
		Other,
	}

	/// <summary>
	/// Labels line up with ResourceType by position, from firstDL to Other, so a new enum value
	/// needs a label at the same index.
	/// </summary>
	private static string[] resourceTypeNames = { "先行DL", "ﾐｯｼｮﾝ", "ﾕﾆｯﾄ", "UX", "その他" };

	public InAppGameResourceDataAssets()
	{
	}

	public static string[] GetResourceTypeNames()
	{
		// Returns the shared static array itself, so writing into it changes the labels for every
		// caller.
		return resourceTypeNames;
	}

	public void Add( ResourceType type, Object obj )
	{
		// Unity's == also treats destroyed objects as null, so those are skipped too.
		if( obj == null ) { return; }

		InAppLocalResourceInfo info = new InAppLocalResourceInfo();
		info.SetTarget( obj );

		// Duplicates are checked across all five lists, so an entry whose path is already filed
		// under one type is not added under another.
		if( IsExistResources( info.path ) ) { return; }

		switch( type )
		{
			case ResourceType.firstDL:	localFirstDLResource.Add( info );	break;
			case ResourceType.Mission:	localMissionResource.Add( info );	break;
			case ResourceType.Chara:	localCharaResource.Add( info );		break;
			case ResourceType.UX:		localUXResource.Add( info );		break;
			case ResourceType.Other:	localOtherList.Add( info );			break;
		}
	}

	public void AddFirstDLResource( Object obj )
	{
		Add( ResourceType.firstDL, obj );
	}

	public void AddMissionResource( Object obj )
	{
		Add( ResourceType.Mission, obj );
	}

	public void AddCharaResource( Object obj )
	{
		Add( ResourceType.Chara, obj );
	}

	public void AddUXResource( Object obj )
	{
		Add( ResourceType.UX, obj );
	}

	public void AddOtherResource( Object obj )
	{
		Add( ResourceType.Other, obj );
	}

	private bool IsExistResources( string fullPath )
	{
		if( IsExist( localFirstDLResource, fullPath ) )		{ return true; }
		if( IsExist( localMissionResource, fullPath ) )		{ return true; }
		if( IsExist( localCharaResource, fullPath ) )		{ return true; }
		if( IsExist( localUXResource, fullPath ) )			{ return true; }
		if( IsExist( localOtherList, fullPath ) )			{ return true; }

		return false;
	}

	private bool IsExist( List<InAppLocalResourceInfo> infos, string path )
	{
		foreach( InAppLocalResourceInfo info in infos )
		{
			if( info.path != path )
			{
				continue;
			}

			return true;
		}

		return false;
	}

	public List<InAppLocalResourceInfo> GetConvertList()
	{
		List<InAppLocalResourceInfo> convertList = new List<InAppLocalResourceInfo>();
		// Order is firstDL, Mission, Chara, UX, Other. The list is new, but the info objects in it
		// are the same ones held here.
		convertList.AddRange( localFirstDLResource );
		convertList.AddRange( localMissionResource );
		convertList.AddRange( localCharaResource );
		convertList.AddRange( localUXResource );
		convertList.AddRange( localOtherList );

		return convertList;
	}

	public void Clean()
	{
		localFirstDLResource.Clear();
		localMissionResource.Clear();
		localCharaResource.Clear();
		localUXResource.Clear();
		localOtherList.Clear();
	}
}

[System.Serializable]
public class InAppLocalResourceInfo
{
	[SerializeField]
	public string path;
	[SerializeField]
	public string exportDir;
	[SerializeField]
	public Object targetObject;
	[SerializeField]
	public string targetName;

	public InAppLocalResourceInfo()
	{
	}

	public void SetTarget( Object target )
	{
    }

	public string GetPathDir()
	{
		// Removes every occurrence of targetName: "Assets/A/x.prefab" with targetName "x.prefab"
		// gives "Assets/A/". A null or empty targetName makes Replace throw.
		return path.Replace( targetName, string.Empty );
	}

	public string GetExportDir()
	{
		return exportDir.Replace( targetName, string.Empty );
	}
}
