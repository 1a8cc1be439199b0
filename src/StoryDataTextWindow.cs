using UnityEngine;

/// <summary>
/// ストーリーのテキスト.
/// </summary>
[System.Serializable]
public class StoryDataTextWindow : StoryDataLibrary {

	public StoryDataLabel m_cildText;
	public StoryDataSprite m_cildWindow;
	
	//回転値
	public float m_rotation = 0f;
	//オーディオデータ
	public StoryDataAudio storyDataAudio = new StoryDataAudio();
	
	//オーナーを持っておこう...
	private StoryDataList parentStoryDataList;
	
	/// <summary>
	/// TextのCild追加.
	/// </summary>
	public void AddText( StoryDataLabel cild )
	{
		m_cildText = cild;
		// Also registered as a child so CildEneble activates it when the scene plays.
		AddCild( m_cildText.transform.gameObject );
	}
	
	/// <summary>
	/// WindowのCild追加.
	/// </summary>
	public void AddWindow( StoryDataSprite cild )
	{
		m_cildWindow = cild;
		AddCild( m_cildWindow.transform.gameObject );
	}
	
	/// <summary>
	/// Cild削除.
	/// </summary>
	public void RemoveCilds()
	{
		// Both the text and the window must be set, or this throws.
		RemoveCild( m_cildText.transform.gameObject );
		RemoveCild( m_cildWindow.transform.gameObject );
	}

	/// <summary>
	/// 文章取得.
	/// </summary>
	/// <returns>文章.</returns>
	public StoryDataLabel GetText()
	{
		return m_cildText;
	}
	
	/// <summary>
	/// ウィンドウ情報取得.
	/// </summary>
	/// <returns>ウィンドウ情報.</returns>
	public StoryDataSprite GetWindow()
	{
		return m_cildWindow;
	}

	/// <summary>
	/// 初期設定.
	/// </summary>
	protected void Start()
	{
		//オーナーの取得
		parentStoryDataList = transform.parent.gameObject.GetComponent< StoryDataList >();
		base.Start();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		//回転値変更
		transform.localRotation = Quaternion.AngleAxis( m_rotation, Vector3.forward );
		if( parentStoryDataList != null )
		{
			// Sounds are started against the owner's current frame, rounded to a whole frame.
			storyDataAudio.Update( Mathf.RoundToInt( parentStoryDataList.currentTime ) );
		}
	}
}
