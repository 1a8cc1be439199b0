/*
 * Starts the application by asking SceneManager to load the boot scene in Boot_Top mode from
 * Start. Its properties fetch shared singletons on every access rather than caching them.
 */
using UnityEngine;

/// <summary> 起動開始用MonoBehaviour </summary>
public class LauncherManager : MonoBehaviour
{

	///===========================================================================

	#region プロパティ

	/// <summary> 外部データプロパティ </summary>
	public ExternalData ed
	{
		get{ return SingleObject< ExternalData >.instance; }
	}
    
	/// <summary> シーン遷移プロパティ </summary>
	public SceneManager sm
	{
		get{ return SingleObject< SceneManager >.instance; }
	}

	/// <summary> 出現管理プロパティ </summary>
	public PreCommonManager pcm
	{
		get{ return SingleObject< PreCommonManager >.instance; }
	}

	/// <summary> 共通管理プロパティ </summary>
	public CommonManager cm
	{
		get{ return SingleObject< CommonManager >.instance; }
	}

	/// <summary> Web通信プロパティ </summary>
	public NetworkManager nm
	{
		get{ return SingleObject< NetworkManager >.instance; }
	}

	/// <summary> 言語プロパティ </summary>
	public SystemTextManager stm
	{
		// Unlike the other properties, this one creates the SystemTextManager first if no instance
		// exists yet, so callers need not create it beforehand.
		get
		{
			// 万が一、このタイミングでインスタンス化されていない場合はインスタンス化させる
			if( SingleObject< SystemTextManager >.isInstance == false ){ SystemTextManager.Create(); }
			return SingleObject< SystemTextManager >.instance;
		}
	}

	#endregion

	///===========================================================================

	#region MonoBehaviour

	/// <summary> 初期化 </summary>
	public void Awake()
	{	
	}
  
  public void Start()
  {
    // Start runs after Awake has been called on the objects in the scene, so singletons set up in
    // Awake are available when the boot scene is requested.
    sm.LoadScene( SceneList.SceneBoot , TransitMode.Boot_Top , false , false , null );
	}

	protected void Update()
	{
	}

	#endregion
}
