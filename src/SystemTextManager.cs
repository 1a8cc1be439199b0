using UnityEngine;

/// <summary> 画面上部のシステム表示 (シーン名のヘッダー) の管理 </summary>
public class SystemTextManager : SingleObject< SystemTextManager >
{
	/// <summary> ヘッダーのページ管理 </summary>
	public SystemTextPageManager stpm;

	/// <summary> プレハブから生成 </summary>
	public static new SystemTextManager Create()
	{
		return ProjectManager.CreateManager( "SystemTextManager" ).GetComponent< SystemTextManager >();
	}

	/// <summary> システム表示を消す </summary>
	public void SetDisable()
	{
		stpm.TransitPage( TransitMode.SystemText_None );
	}
}
