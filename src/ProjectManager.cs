/*
 * Singleton that creates and destroys resident manager objects. Every Create method checks
 * isInstance first, so calling it again does nothing. Some managers come from their own Create
 * methods, others from prefabs through CreateManager. Awake sets up version info, resources and
 * audio. DestroyManagers leaves these in place, and also leaves PreCommonManager.
 */
using UnityEngine;

/// <summary> アプリ全体の管理 (常駐マネージャーの生成・破棄) </summary>
public class ProjectManager : SingleObject< ProjectManager >
{
	/// <summary> アプリのバージョン情報 </summary>
	[HideInInspector]
	public VersionInfo versionInfo;

	/// <summary> 画面の外枠を描くカメラ </summary>
	public GameObject frameCameraObject;

	/// <summary> 初期化 (起動に要るリソース・サウンドのマネージャーを作る) </summary>
	protected void Awake()
	{
		versionInfo = VersionInfo.Load();
		if( !SingleObject< ResourceManager >.isInstance ){ ResourceManager.Create(); }
		SingleObject< AudioManager >.SetInstance();
	}

	public void CreatePreCommonManager()
	{
		if( !SingleObject< PreCommonManager >.isInstance ){ PreCommonManager.Create(); }
	}

	public void DestroyPreCommonManager()
	{
		// Destroys the whole GameObject that holds the manager, not just the component.
		if( SingleObject< PreCommonManager >.isInstance ){ Destroy( SingleObject< PreCommonManager >.instance.gameObject ); }
	}

	public void CreateCommonManager()
	{
		if( !SingleObject< CommonManager >.isInstance ){ CommonManager.Create(); }
	}

	public void CreateWebviewManager()
	{
		if( !SingleObject< WebViewManager >.isInstance ){ CreateManager( "WebViewManager" ); }
	}

	public void CreateSystemTextManager()
	{
		if( !SingleObject< SystemTextManager >.isInstance ){ SystemTextManager.Create(); }
	}

	public void CreatePurchaseManager()
	{
		if( !SingleObject< PurchaseManager >.isInstance ){ CreateManager( "PurchaseManager" ); }
	}

	public void CreateTutorialManager()
	{
		if( !SingleObject< TutorialManager >.isInstance ){ TutorialManager.Create(); }
	}

	public void CreateCriAudioManager()
	{
		if( !SingleObject< CriAudioManager >.isInstance ){ CreateManager( "CriAudioManager" ); }
	}

	/// <summary> 起動後に作った常駐マネージャーを破棄する (起動からやり直す時) </summary>
	public void DestroyManagers()
	{
		DestroyManager< CommonManager >();
		DestroyManager< WebViewManager >();
		DestroyManager< SystemTextManager >();
		DestroyManager< PurchaseManager >();
		DestroyManager< TutorialManager >();
		DestroyManager< CriAudioManager >();
	}

	/// <summary> Prefabs/Manager/ のプレハブから生成する </summary>
	public static GameObject CreateManager( string _name )
	{
		// Loads Resources/Prefabs/Manager/<name>; a missing prefab makes Instantiate throw.
		GameObject obj = Instantiate( Resources.Load( "Prefabs/Manager/" + _name ) ) as GameObject;
		// Renaming drops the "(Clone)" suffix Unity adds, so the object keeps the prefab name.
		// Scale and position are then reset.
		obj.name = _name;
		Transform trans = obj.transform;
		trans.localScale = Vector3.one;
		trans.localPosition = Vector3.zero;
		return obj;
	}

	private static void DestroyManager< T >() where T : MonoBehaviour
	{
		// Does nothing when the manager was never created.
		if( SingleObject< T >.isInstance ){ Destroy( SingleObject< T >.instance.gameObject ); }
	}
}
