using UnityEngine;

/// <summary>
/// 内容ごとにuiの情報持ってたり色々処理するやつ
/// </summary>
public class CommonUIObject: LanguageUtil
{
}
