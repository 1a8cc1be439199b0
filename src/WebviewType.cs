/// <summary>
/// Webview kinds numbered from zero in order; None is explicitly -1.
/// </summary>
public enum WebviewType
{
    Info,
    GashaDetail,
    Achievement,
    News,
    League,

    None = -1
}
