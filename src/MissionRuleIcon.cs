/*
 * Pooled icon that shows one mission rule as a texture looked up by name. Generate instantiates
 * the prefab from Resources under a root, at zero position and unit scale. SetEnable calls Start
 * first, so the texture and TextureString references exist even before Unity runs Start, then
 * loads the named texture in RGBA. SetDisable only clears enabled on this component.
 */
using CYSAREX;
using UnityEngine;

[RequireComponent(typeof(UITexture))]
[RequireComponent(typeof(TextureString))]
public class MissionRuleIcon : DataObjectPool
{
    public const string PATH_MISSION_ICON = "Prefabs/Mission/MissionRule";
    /// <summary>
    /// Render depth applied to the icon texture in both Generate and Start.
    /// </summary>
    private const int DEPTH = 20;
    private bool m_IsInitialize;
    private UITexture m_IconTexture;
    private TextureString m_StringTexture;

    public static MissionRuleIcon Generate(Transform root)
    {
        var resource = Resources.Load<MissionRuleIcon>(PATH_MISSION_ICON);
        var generate = Instantiate<MissionRuleIcon>(resource);
        generate.transform.parent = root;
        generate.transform.localPosition = Vector3.zero;
        generate.transform.localScale = Vector3.one;
        generate.m_IconTexture = generate.GetComponent<UITexture>();
        generate.m_IconTexture.depth = DEPTH;
        generate.m_StringTexture = generate.GetComponent<TextureString>();
        return generate;
    }

    private void Start()
    {

        // 一度もセットされていない場合は null なので
        // Set するたびに呼び出されないように保護する
        if (m_IsInitialize)
        {
            return;
        }

        m_IconTexture = GetComponent<UITexture>();
        m_IconTexture.depth = DEPTH;

        m_StringTexture = GetComponent<TextureString>();

        m_IsInitialize = true;
    }

    public void SetEnable(string spriteName)
    {
        Start();

        m_StringTexture.fileName = spriteName;
        m_StringTexture.SetTexture(ResourceManager.ShaderFormat.RGBA);

        enabled = true;
    }

    public void SetDisable()
    {
        enabled = false;
    }
}
