/*
 * A story dialogue box built from a name label, a name backdrop, body text and a window sprite,
 * each attached as a child through the base library. Start caches the parent list and its own
 * panel, then sets a callback that sizes the backdrop to the name once the label starts. OnEnable
 * sets the same callback again. Each frame, Update applies the rotation, redraws the panel when
 * its alpha changed and drives the audio cues from the parent's time. SetDefault lays out a
 * dialogue with fixed positions, sizes and depths.
 */
using UnityEngine;

[System.Serializable]
public class StoryDataDialogue : StoryDataLibrary
{
    //オーディオ
    public StoryDataAudio storyDataAudio = new StoryDataAudio();
    //名前
    public StoryDataLabel m_nameText;
    //名前の下地
    public StoryDataSprite m_nameBg;
    //文章
    public StoryDataLabel m_cildText;
    //ウインドウ
    public StoryDataSprite m_cildWindow;
    /// <summary>
    /// Angle in degrees around the view axis, applied every frame in Update.
    /// </summary>
    public float m_rotation;
    //吐き出し親コンポーネント
    private StoryDataList parentStoryDataList;
    //パネルコンポーネント
    private UIPanel m_panel;
    //パネルコンポーネントのアルファ地
    private float m_oldAlpha;

    /// <summary>
    /// Each Add method stores the part and reparents its object under this dialogue. RemoveCilds
    /// detaches all four parts, so all four must have been set first.
    /// </summary>
    public void AddName(StoryDataLabel cild)
    {
        m_nameText = cild;
        AddCild(m_nameText.transform.gameObject);
    }
    public void AddNameBg(StoryDataSprite cild)
    {
        m_nameBg = cild;
        AddCild(m_nameBg.transform.gameObject);
    }

    public void AddText(StoryDataLabel cild)
    {
        m_cildText = cild;
        AddCild(m_cildText.transform.gameObject);
    }

    public void AddWindow(StoryDataSprite cild)
    {
        m_cildWindow = cild;
        AddCild(m_cildWindow.transform.gameObject);
    }

    public void RemoveCilds()
    {
        RemoveCild(m_nameText.transform.gameObject);
        RemoveCild(m_nameBg.transform.gameObject);
        RemoveCild(m_cildText.transform.gameObject);
        RemoveCild(m_cildWindow.transform.gameObject);
    }

    public StoryDataLabel GetName()
    {
        return m_nameText;
    }

    public StoryDataSprite GetNameBg()
    {
        return m_nameBg;
    }

    public StoryDataLabel GetText()
    {
        return m_cildText;
    }

    public StoryDataSprite GetWindow()
    {
        return m_cildWindow;
    }

    protected void Start()
    {
        parentStoryDataList = transform.parent.gameObject.GetComponent<StoryDataList>();
        m_panel = transform.gameObject.GetComponent<UIPanel>();

        // A dialogue with no name whose window exists gets an UniversalExpandTexture component
        // added to its window.
        if (string.IsNullOrEmpty(GetName().text) && GetWindow() != null)
        {
            GetWindow().gameObject.AddComponent<UniversalExpandTexture>();
        }

        GetName().StartCallback = () =>
        {
            // The backdrop width becomes 102 plus the name's width after pixel-perfect sizing; for
            // example, a 120-wide name gives 222.
            GetName().width = 28;
            GetName().height = 28;
            GetName().MakePixelPerfect();
            GetNameBg().width = 102 + GetName().width;
        };

        // base.Start copies the parent's layer onto this object and its registered children.
        base.Start();
    }

    protected void OnEnable()
    {
        GetName().StartCallback = () =>
        {
            GetName().width = 28;
            GetName().height = 28;
            GetName().MakePixelPerfect();
            GetNameBg().width = 102 + GetName().width;
        };
    }


    void Update()
    {
        transform.localRotation = Quaternion.AngleAxis(m_rotation, Vector3.forward);
        // Comparing with the previous frame's alpha means Invalidate runs only on frames where the
        // alpha changed.
        if (m_panel.alpha != m_oldAlpha)
        {
            m_panel.Invalidate(true);
        }
        m_oldAlpha = m_panel.alpha;
        if (parentStoryDataList != null)
        {
            // Time is rounded to whole units to match the integer cue times. With no parent list,
            // no cues fire.
            storyDataAudio.Update(Mathf.RoundToInt(parentStoryDataList.currentTime));
        }
    }

    /// <summary>
    /// ダイアログデータを初期化する
    /// </summary>
    /// <param name="dialogue">ダイアログデータ</param>
    public static void SetDefault(StoryDataDialogue dialogue)
    {
        GameObject windowGo;
        GameObject textGo;
        GameObject nameBgGo;
        GameObject nameGo;

        // All four parts and a UIPanel must be present, because each one is dereferenced without a
        // check.
        UIPanel panel = dialogue.transform.gameObject.GetComponent<UIPanel>();

        windowGo = dialogue.GetWindow().transform.gameObject;
        nameBgGo = dialogue.GetNameBg().transform.gameObject;
        textGo = dialogue.GetText().transform.gameObject;
        nameGo = dialogue.GetName().transform.gameObject;

        windowGo.transform.localPosition = new Vector3(0f, -355f, 0f);
        dialogue.GetWindow().type = UIBasicSprite.Type.Sliced;
        textGo.transform.localPosition = new Vector3(-335f, -285f, 0f);
        dialogue.GetName().pivot = UIWidget.Pivot.TopLeft;
        dialogue.GetName().fontSize = 28;
        dialogue.GetName().textLen = 1.0f;
        nameGo.transform.localPosition = new Vector3(-298f, -220f, 0f);
        dialogue.GetNameBg().pivot = UIWidget.Pivot.TopLeft;
        dialogue.GetNameBg().type = UIBasicSprite.Type.Sliced;
        nameBgGo.transform.localPosition = new Vector3(-364f, -205f, 0f);

        // A dialogue with no name hides its backdrop and uses a 750-wide window; with a name, the
        // window is 736 wide.
        if (string.IsNullOrEmpty(dialogue.GetName().text))
        {
            dialogue.GetNameBg().transform.gameObject.SetActive(false);
        }

        panel.depth = 40;
        if (!string.IsNullOrEmpty(dialogue.GetName().text))
        {
            dialogue.GetWindow().width = 736;
        }
        else
        {
            dialogue.GetWindow().width = 750;
        }

        dialogue.GetWindow().height = 238;
        dialogue.GetWindow().depth = 0;
        dialogue.GetText().width = 670;
        dialogue.GetText().height = 150;
        dialogue.GetText().depth = 1;
        // Depths stack the window at 0, the text and backdrop at 1 and the name at 2, all inside a
        // panel at depth 40. The backdrop adds 112 to the name's pixel-perfect width, so a final
        // name width of 100 gives 212.
        dialogue.GetName().width = 24;
        dialogue.GetName().height = 24;
        dialogue.GetName().depth = 2;
        dialogue.GetName().MakePixelPerfect();
        dialogue.GetNameBg().width = 112 + dialogue.GetName().width;
        dialogue.GetNameBg().height = 63;
        dialogue.GetNameBg().depth = 1;
    }
}
