/*
 * Sets up a shared button whose style settings sit on its background sprite's object and runs a
 * callback on click. Init records the background's starting size and marks the settings as an
 * orange button that overrides its appearance and label; the overload also moves the button's
 * objects onto a parent's layer.
 */
using UnityEngine;

public class CommonButton : MonoBehaviour
{
    public int originalWidth { get; private set; }
    public int originalHeight { get; private set; }

    public UISprite baseBg;
    public UISprite pattern;
    public UISprite shadow;
    public UISprite frame;
    public UISprite lightFrame;

    public UILabel label;

    public System.Action callback;

    public CommonButtonSetting setting;
    
    public void Init()
    {
        // The size is recorded before any settings component is attached, so it is the size the
        // prefab had.
        originalWidth = baseBg.width;
        originalHeight = baseBg.height;

        setting = baseBg.gameObject.GetComponent<CommonButtonSetting>();

        if ( setting == null ) {
            setting = baseBg.gameObject.AddComponent<CommonButtonSetting>();
        }

        setting.buttonPrefabBody = this;
        setting.buttonType = CommonButtonSetting.ButtonType.orange;
        setting.forceOverride = true;
        setting.forceOverrideLabel = true;
    }

    public void Init( GameObject parent )
    {
        Init();

        // GetComponentsInChildren includes this object itself but, by default, skips inactive
        // children, so those keep their layer.
        Transform[] transforms = GetComponentsInChildren <Transform >();

        foreach ( Transform x in transforms ) {
            x.gameObject.layer = parent.layer;
        }
    }

    public void OnClick()
    {
        // A null callback makes clicks do nothing.
        if ( callback != null ) {
            callback();
        }
    }
}
