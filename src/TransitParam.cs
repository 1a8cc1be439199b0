/// <summary> 画面遷移情報 (シーン名＋遷移先ページ) </summary>
public class TransitParam
{
	/// <summary> シーン名 (SceneListの名前) </summary>
	public string scene = string.Empty;
	/// <summary> 遷移先 (TransitModeの値) </summary>
	public uint to;
	/// <summary> 付加データ </summary>
	public uint data;

	public TransitParam()
	{
	}

	public TransitParam( SceneList _scene, TransitMode _to )
	{
		scene = _scene.ToStringFromEnum();
		to = (uint)_to;
	}

	public TransitParam( string _scene, TransitMode _to, int _data )
	{
		scene = _scene;
		to = (uint)_to;
		data = (uint)_data;
	}

	/// <summary> シーンと遷移先が同じなら等しい </summary>
	public override bool Equals( object obj )
	{
		// Equality ignores data, so two params that differ only in data are equal.
		TransitParam other = obj as TransitParam;
		return other != null && scene == other.scene && to == other.to;
	}

	/// <summary> "scene=SceneX&amp;to=N&amp;data=N" 形式から生成 (sceneが無ければnull) </summary>
	public static TransitParam DeployURLParam( string _urlParam )
	{
		if( string.IsNullOrEmpty( _urlParam ) ){ return null; }
		TransitParam param = new TransitParam();
		// For example, "scene=SceneX&to=3&data=7" gives scene SceneX, to 3 and data 7.
		foreach( string pair in _urlParam.Split( '&' ) )
		{
			string[] kv = pair.Split( '=' );
			// Pairs without exactly one '=' are skipped, and unknown keys are ignored.
			if( kv.Length != 2 ){ continue; }
			switch( kv[0] )
			{
				case "scene": param.scene = kv[1]; break;
				// Text that fails to parse leaves the value at 0, since TryParse writes 0 on
				// failure.
				case "to": uint.TryParse( kv[1], out param.to ); break;
				case "data": uint.TryParse( kv[1], out param.data ); break;
			}
		}
		return string.IsNullOrEmpty( param.scene ) ? null : param;
	}

	/// <summary> ジャンプ先 (シーン名、または "...?scene=SceneX&amp;to=N") から生成 </summary>
	public static TransitParam GetSceneJumpParam( string _jump )
	{
		if( string.IsNullOrEmpty( _jump ) ){ return null; }
		// Text without '=' is taken as a bare scene name, with to and data left at 0.
		if( !_jump.Contains( "=" ) ){ return new TransitParam() { scene = _jump }; }
		string[] split = _jump.Split( '?' );
		// Only the part after the last '?' is parsed, so "x?scene=SceneX&to=2" gives scene SceneX
		// and to 2. Text without '?' is parsed whole.
		return DeployURLParam( split[ split.Length - 1 ] );
	}
}
