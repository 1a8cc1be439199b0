/*
 * Builds a 256 by 256 UI texture icon for a character image through the shared achievement
 * character icon combiner. Create makes the GameObject on the given layer, initializes it at depth
 * 20, then parents and places it, and SetEnable switches its tint between white and gray.
 */
using UnityEngine;

public class AchievementCharaIcon : TextureCombinerCommon
{
    public AchievementCharaIcon()
    {
    }

    public void Initialize(uint _imageId, int depth)
    {
        this.texture = this.gameObject.AddComponent<UITexture>();
        //サイズ設定
        this.texture.width = 256;
        this.texture.height = 256;

        // The texture component and the combiner are both assigned before base.Initialize, which
        // receives only the image id.
        this.textureCombiner = this.ed.rm.achievementsCharaIconCombiner;
        base.Initialize(_imageId);

        this.SetDepth(depth);
    }

    /// <summary>
    /// 有効・無効
    /// </summary>
    /// <param name="isEnable">テクスチャの表示がグレーになる</param>
    public void SetEnable(bool isEnable)
    {
        this.SetColor(isEnable ? Color.white : Color.gray);
    }

    /// <summary>
    /// 作成（静的メソッド）
    /// </summary>
    public static AchievementCharaIcon Create(int _imageId, Transform _parent, int _layer, int _posX, int _posY)
    {
        GameObject createObjct = new GameObject("AchievementCharaIcon_" + _imageId);
        createObjct.layer = _layer;

        var charaIcon = createObjct.AddComponent<AchievementCharaIcon>();
        // The int id is cast to uint for Initialize, and every icon made through Create gets depth
        // 20.
        charaIcon.Initialize((uint)_imageId, 20);

        //親登録
        charaIcon.transform.parent = _parent;
        charaIcon.transform.localPosition = new Vector3(_posX, _posY, 0);
        charaIcon.transform.localScale = Vector3.one;

        return charaIcon;
    }
};
