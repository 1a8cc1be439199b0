/*
 * A UILabel for story playback whose text can come from a language ID and be revealed a little at
 * a time. Start fills the text, depth and colour caches and the parent list before the base label
 * starts, and OnStart then runs any callback set through StartCallback. Each frame, Update redraws
 * when the colour changed, rebuilds the visible prefix from textLen, applies rotation and the
 * animated depth, and drives its audio cues.
 */
using UnityEngine;

[System.Serializable]
public class StoryDataLabel : UILabel
{
    protected Color cColor;

    public string textData = string.Empty;
    public string langID = string.Empty;

    public bool animeFlag;
    public float textLen;
    public float depthAnime;
    public float m_rotation;

    public StoryDataAudio storyDataAudio = new StoryDataAudio();

    private StoryDataList parentStoryDataList;
    private System.Action startCallback;

    public ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }
    public System.Action StartCallback { set { startCallback = value; } }

    void Start()
    {
		InitStoryDataLabel();
        base.Start();
    }

    protected override void OnStart()
    {
        base.OnStart();
        if (startCallback != null)
        {
            startCallback();
        }

    }

    public void InitStoryDataLabel()
    {
        if (!string.IsNullOrEmpty(langID))
        {
            // A non-empty langID replaces textData with the localised string.
            textData = rm.ed.GetLanguageData(langID);
        }
        if (animeFlag)
        {
            // With animation on, only the first character shows until Update takes over.
            text = string.Empty + textData[0];
        }
        else
        {
            text = string.Empty + textData;
        }
        depthAnime = depth;
        cColor = color;
        parentStoryDataList = transform.parent.gameObject.GetComponent<StoryDataList>();
    }

    void Update()
    {

        if (cColor.r != color.r || cColor.g != color.g || cColor.b != color.b || cColor.a != color.a)
        {
            Invalidate(true);
        }
        cColor = color;
        // textLen is the fraction of text revealed: with 10 characters and textLen 0.34, the loop
        // shows RoundToInt(3.4) = 3 characters. Values above 1 stop the rebuild, and the last text
        // stays.
        if (animeFlag && textLen <= 1.0f)
        {
            text = string.Empty;
            for (int i = 0; i < Mathf.RoundToInt(textData.Length * textLen); i++)
            {
                text = text + textData[i];
            }
        }
        transform.localRotation = Quaternion.AngleAxis(m_rotation, Vector3.forward);
        // depthAnime is a float so it can be animated. It is cast to int and written back only
        // when it differs from the current depth.
        if ((int)depthAnime != depth)
        {
            depth = (int)depthAnime;
        }
        if (parentStoryDataList != null)
        {
            storyDataAudio.Update(Mathf.RoundToInt(parentStoryDataList.currentTime));
        }

        base.Update();
    }
}
