/// <summary>
/// Flick directions with None at -1, so Down is 0, Right is 1, Up is 2 and Left is 3.
/// </summary>
public enum PageFlickDir
{
	None = -1,
	Down,
	Right,
	Up,
	Left
}
