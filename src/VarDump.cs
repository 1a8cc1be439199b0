/// <summary>
/// 変数をダンプする.
/// </summary>
static class VarDump {
	
	/// <summary>
	/// 変数をダンプする.
	/// </summary>
	/// <param name="obj">ダンプしたい変数/クラス.</param>
	public static void Dump(object obj) {}
}
