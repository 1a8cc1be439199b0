/// <summary>
/// Singleton dialog that holds title, body and background widgets; it lists slide and fade styles,
/// but its Unity callbacks are empty.
/// </summary>
public class SystemDialog : SingleObject<SystemDialog>
{
	public enum eDialogType
	{
		SlideInLeft = 0,
		SlideInRight = 1,
		SlideInTop = 2,
		SlideInBottom = 3,
		FadeIn = 4
	}

	public UILabel title;

	public UILabel body;

	public UISprite background;

	protected void Awake()
	{
	}

	public void Start()
	{
	}

	public void Update()
	{
	}
}
