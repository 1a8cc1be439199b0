/*
 * Cross-fades an attribute icon from one attribute to another. Init shows the starting attribute,
 * makes a hidden copy of the icon (icon2) one depth above it, and adds an additive UITexture layer
 * that SetEffect drives. IconChange loads the new sprite into icon2. IconUpdate(t), called with t
 * rising from 0 to 1, fades icon out and icon2 in, blends the frame alpha and offsets the position
 * along toVec. IconEnd copies icon2's sprite back onto icon and restores the rest position.
 * IconUpdate and IconEnd do nothing unless the last IconChange found a real change.
 */
using UnityEngine;
using GameBattle;

public class BattleAttributeIcon : MonoBehaviour {

    [SerializeField] UISprite icon;
    UISprite icon2;
    [SerializeField] UISprite frame;
    float fromFrameAlpha, toFrameAlpha;
    UITexture effect;
    CharacterUnit lastUnit;
    bool attributeUpdate;
    Transform _cachedTransform;
    GameObject _cachedGameObject;
    int lastAttribute = -1;
    [SerializeField] Vector3 toVec;
    Vector3 fromP;

    public Transform cachedTransform
    { get { return (_cachedTransform != null) ? _cachedTransform : (_cachedTransform = transform); } }

    public GameObject cachedGameObject
    { get { return (_cachedGameObject != null) ? _cachedGameObject : (_cachedGameObject = gameObject); } }

    public void Init(int attribute, CharacterUnit unit)
    {
        Init(attribute);

        lastUnit = unit;
    }
    public void Init(int attribute)
    {
        lastAttribute = attribute;
        // Comparing the value with its clamp is true only for attributes 1 to 5. For 0, -1 or 6
        // the sprite is cleared and the frame is hidden.
        if(attribute == Mathf.Clamp(attribute, 1, 5))
        {
            icon.spriteName = GameConfig.mainAttrIconLargeNameList[attribute];

            frame.alpha = fromFrameAlpha = toFrameAlpha = 1;
        }
        else
        {
            icon.spriteName = string.Empty;

            frame.alpha = fromFrameAlpha = toFrameAlpha = 0;
        }

        // icon2 is created on the first Init and reused on later calls. Each call re-parents it,
        // copies position and scale, and raises its depth by one more.
        icon2 = icon2 ?? Instantiate(icon) as UISprite;
        icon2.cachedTransform.parent = icon.cachedTransform.parent;
        icon2.cachedTransform.localPosition = icon.cachedTransform.localPosition;
        icon2.cachedTransform.localScale = icon.cachedTransform.localScale;
        icon2.cachedGameObject.SetActive(false);
        icon2.spriteName = icon.spriteName;
        icon2.depth++;

        // fromP is the rest position. IconUpdate offsets from it and IconEnd returns to it.
        fromP = cachedTransform.localPosition;


        if(!effect)
        {
            effect = new GameObject( "add" , typeof( UITexture )).GetComponent<UITexture>();
            GameUtility.SetAddTextureChild( icon , effect , null );
            effect.enabled = false;
        }
    }

    public void SetEffect(bool enable, float t)
    {
        if(effect)
        {
            effect.enabled = enable;
            effect.alpha = t;
        }
    }


    public void IconChange(CharacterUnit unit, int attribute)
    {
        // A transition starts if either the unit or the attribute differs from the last one seen.
        // Repeating the same pair leaves attributeUpdate false, so IconUpdate and IconEnd skip.
        attributeUpdate = unit != lastUnit || (attribute != lastAttribute);
        if(!attributeUpdate)
            return;

        lastUnit = unit;
        lastAttribute = attribute;

        if(attribute == Mathf.Clamp(attribute, 1, 5))
        {
            icon2.spriteName = GameConfig.mainAttrIconLargeNameList[attribute];
            toFrameAlpha = 1;
        }
        else
        {
            icon2.spriteName = string.Empty;
            toFrameAlpha = 0;
        }

        icon2.cachedGameObject.SetActive(true);
        icon2.alpha = 0;
    }

    public void IconUpdate(float t)
    {
        if(!attributeUpdate)
            return;

        icon.alpha = 1 - t;
        icon2.alpha = t;

        frame.alpha = Mathf.Lerp(fromFrameAlpha, toFrameAlpha, t);
        // The offset is toVec scaled by GameUtility.EaseQuadRoundTrip(t). fromP stays fixed, so
        // the offset does not build up over frames.
        cachedTransform.localPosition = fromP + (toVec * GameUtility.EaseQuadRoundTrip(t));
    }
    public void IconEnd()
    {
        if(!attributeUpdate)
            return;

        icon.spriteName = icon2.spriteName;
        icon.alpha = 1;

        icon2.cachedGameObject.SetActive(false);

        cachedTransform.localPosition = fromP;

        // fromFrameAlpha takes the target, so the next transition blends from the frame alpha now
        // on screen.
        frame.alpha = fromFrameAlpha = toFrameAlpha;
    }
}
