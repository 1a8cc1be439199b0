/*
 * Sets how a menu button looks: SetUp greys out a disabled button and turns off its clicks, and
 * UpdateAlpha fades the sprite.
 */
using UnityEngine;
public class LeagueMenuButton : MonoBehaviour
{
    public UISprite sprite;
    public UITexture nameTexture;
    public BoxCollider collider;


    public LeagueMenuButton SetUp(bool _isEnable)
    {
        if (!_isEnable)
        {
            // The grey is reused for the name texture; an enabled button keeps its current colours
            // and collider.
            Color color = sprite.color = Color.gray;
            nameTexture.color = color;
            collider.enabled = false;
        }
        return this;
    }
    public void UpdateAlpha(float t)
    {
        float r, g, b, a;
        Color color = sprite.color;
        r = color.r;
        g = color.g;
        b = color.b;
        a = t;
        sprite.color = new Color(r, g, b, a);
    }
}
