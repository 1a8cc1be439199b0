/*
 * Keeps a UITexture tinted like the UISprite on its parent object, reading the parent sprite once
 * in Start and again every frame. Only red, green and blue are compared, but on a mismatch the
 * full colour, alpha included, is copied.
 */
using UnityEngine;

//초보자 모드 texture를 위한 기본 sprite 색
public class BeginnerSignColor : MonoBehaviour
{
    public UITexture uiTexture;
    public GameObject parent;
    private UISprite parentUiTexture;
    Color parentColor;

    void Start()
    {
        parent = this.transform.parent.gameObject;
        parentUiTexture = parent.GetComponent<UISprite>();
        setUiColor(parentUiTexture);
    }

    void Update()
    {
        setUiColor(parentUiTexture);
    }
    public void setUiColor(UISprite baseUISprite)
    {
        // Does nothing when the parent has no UISprite.
        if(baseUISprite!=null)
        {
            //매 프레임 기본 스프라이트 색을 가져옴
            if (uiTexture.color.r != baseUISprite.color.r || uiTexture.color.g != baseUISprite.color.g || uiTexture.color.b != baseUISprite.color.b)
            {//같지 않다면
                uiTexture.color = baseUISprite.color;
            }
        }  
    }
}
