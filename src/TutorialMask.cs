/*
 * Draws a full-screen dimming overlay with a rectangular hole through an NGUI UITexture and a
 * FocusMask shader. SetMask turns the hole into a normalized rectangle and sets color, size and
 * depth. The texture's render callback then passes that rectangle to the shader's _Focus property.
 * The material is created once, reused, and destroyed with the component.
 */
using UnityEngine;

public class TutorialMask : MonoBehaviour
{
    Material mat;

    /// <summary>
    /// フォーカス範囲 (正規化座標)
    /// </summary>
    Vector4 focus = new Vector4();
    int _FocusID;


    void OnDestroy()
    {
        if (mat) { Destroy(mat); }
        mat = null;
    }
    // シェーダープロパティID取得
    void Start()
    {
        // OnRender sets the vector through this cached ID.
        _FocusID = Shader.PropertyToID("_Focus");
    }


    // Update is called once per frame
    void Update()
    {

    }
    //
    // レンダー設定
    //
    void OnRender(Material mat)
    {
        mat.SetVector(_FocusID, focus);
    }

    /// <summary>
    /// マスク開始
    /// </summary>
    public void SetMask(Rect hole, float mask_alpha)
    {
        // フォーカス位置計算
        float fx_1 = ((hole.x - hole.width * 0.5f) / TutorialManager.TutorialWidth) + 0.5f;
        // Centered hole coordinates map to 0–1. For x = 0 and width 200: (−100 / 1334) + 0.5 ≈
        // 0.425 and (100 / 1334) + 0.5 ≈ 0.575.
        float fx_2 = ((hole.x + hole.width * 0.5f) / TutorialManager.TutorialWidth) + 0.5f;
        float fy_1 = ((hole.y - hole.height * 0.5f) / TutorialManager.TutorialHeight) + 0.5f;
        float fy_2 = ((hole.y + hole.height * 0.5f) / TutorialManager.TutorialHeight) + 0.5f;
        focus.Set(fx_1, fy_1, fx_2, fy_2);

        // マスク生成
        UITexture tex = this.GetComponent<UITexture>();
        if (tex == null) { tex = gameObject.AddComponent<UITexture>(); }
        // The existing material is reused on repeated SetMask calls; OnDestroy frees it.
        tex.material = this.mat = this.mat ?? new Material(Shader.Find("NT/FocusMask"));
        tex.mainTexture = Texture2D.whiteTexture;
        tex.onRender = OnRender;
        tex.width = (int)TutorialManager.TutorialWidth;
        tex.height = (int)TutorialManager.TutorialHeight;
        // Black with the caller's 0–255 alpha scaled to 0–1.
        tex.color = new Color(0, 0, 0, mask_alpha / 255f);
        tex.depth = 0;
    }
}
