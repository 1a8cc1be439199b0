/*
 * Fits a fixed virtual resolution into the real screen by letterboxing the camera, and converts
 * positions between screen, virtual and world space. Awake loads the virtual size from
 * SystemConfig, takes the header out of the usable height, and pushes the result to the parent
 * UIRoot and a child UIAnchor. Update reruns UpdateView whenever the screen size differs from the
 * last size it applied. UpdateView sets cameraRect, invWidth, invHeight and aspect, which the
 * conversion methods read, so those methods give meaningful results only after the first Update.
 * Virtual y grows negative downward, with the header as an offset.
 */
using UnityEngine;

public class VirtualResolution : MonoBehaviour , IVirtualResolution
{
    public float virtualWidth;
    public float virtualHeight;
    public float headerHeight;
    /// <summary>
    /// Normalized sub-area inside the letterboxed rect; its y is measured from the top, since
    /// UpdateView flips it.
    /// </summary>
    public Rect viewport = new Rect(0, 0, 1, 1);
    public Vector2 virtualHalfScreen;

    protected Rect cameraRect;
    /// <summary>
    /// Screen size last applied by UpdateView, compared in IsUpdateAspect.
    /// </summary>
    protected int adjustScreenWidth;
    protected int adjustScreenHeight;
    protected float invWidth = 1.0f;
    protected float invHeight = 1.0f;
    protected float aspect = 1.0f;

    public void Refresh()
    {
        // A zero width never equals Screen.width, so the next Update reruns UpdateView.
        adjustScreenWidth = 0;
    }

    protected void SetVirtualSetting(float width, float height, float header)
    {
        virtualWidth = width;
        virtualHeight = height;
        headerHeight = header;
    }

    protected void SetDefaultResolution()
    {
        SetVirtualSetting(SystemConfig.virtualScreenWidth, SystemConfig.virtualScreenHeight, SystemConfig.virtualScreenHeader);
    }

    protected void AdjustVirtualSetting()
    {
        // This subtracts on every call, so it must run only once after the defaults are set, as
        // Awake does.
        virtualHeight -= headerHeight;

        UIRoot uiRoot = transform.parent.GetComponent<UIRoot>();
        uiRoot.manualHeight = (int)(virtualHeight);

        UIAnchor anchor = GetComponentInChildren<UIAnchor>();
        // The header as a fraction of the remaining height, e.g. header 100 on 1334 leaves 1234,
        // giving about 0.081.
        anchor.relativeOffset.y = headerHeight / virtualHeight;

        virtualHalfScreen = new Vector2(virtualWidth / 2.0f, virtualHeight / 2.0f);
    }

    protected virtual void Awake()
    {
        SetDefaultResolution();
        AdjustVirtualSetting();
    }

    protected virtual void Update()
    {
        if (!IsUpdateAspect())
            return;

        UpdateView();
    }

    protected virtual void UpdateView()
    {
        adjustScreenWidth = Screen.width;
        adjustScreenHeight = Screen.height;
        invWidth = 1.0f / Screen.width;
        invHeight = 1.0f / Screen.height;

        float screenWidth = (float)Screen.width;
        float screenHeight = (float)Screen.height;
        aspect = screenHeight / screenWidth;
        // aspect = height / width;
        float wideAspect = virtualWidth / screenWidth;
        float slimAspect = virtualHeight / screenHeight;
        // For virtual 750x1334 on a 2000x1000 screen, wideAspect is 0.375 and slimAspect 1.334, so
        // the height fits: newWidth is about 0.281 and adjustX about 0.36, leaving side bars.
        if (wideAspect < slimAspect)
        {
            // 横長の画面.
            float newWidth = ((virtualWidth / screenWidth) / slimAspect);
            float adjustX = (1.0f - newWidth) * 0.5f;
            cameraRect.Set(adjustX, 0, newWidth, 1);
        }
        else
        {
            // 縦長の画面.
            float newHeight = ((virtualHeight / screenHeight) / wideAspect);
            float adjustY = (1.0f - newHeight) * 0.5f;
            cameraRect.Set(0, adjustY, 1, newHeight);
        }
        // ビューポート設定.
        Rect r = new Rect(cameraRect.x + (viewport.x * cameraRect.width),
                                cameraRect.y + ((1.0f - viewport.y - viewport.height) * cameraRect.height),
                                cameraRect.width * viewport.width,
                                cameraRect.height * viewport.height);
        // Rounds to two decimals, so 0.3594 becomes 0.36.
        GetComponent<Camera>().rect = RoundRect(r, 2);
    }

    protected bool IsUpdateAspect()
    {
        return (adjustScreenWidth != Screen.width) || (adjustScreenHeight != Screen.height);
    }

    protected Rect RoundRect(Rect rect, int digit)
    {
        // Each value is rounded to the nearest 1/digit_, here 0.01.
        float digit_ = Mathf.Pow(10.0f, (float)digit);
        float x = Mathf.Round(rect.x * digit_) / digit_;
        float y = Mathf.Round(rect.y * digit_) / digit_;
        float w = Mathf.Round(rect.width * digit_) / digit_;
        float h = Mathf.Round(rect.height * digit_) / digit_;
        return new Rect(x, y, w, h);
    }
    
    public Vector3 GetMousePosition(Vector3 mousePosition)
    {
        float mx = mousePosition.x;
        float my = mousePosition.y;
        // Turns the pixel y into a fraction of the camera rect's height, scales it to virtual
        // units, then flips it so 0 is the top.
        my = (my * invHeight - cameraRect.y) / cameraRect.height * virtualHeight;
        my = virtualHeight - my;
        // On a wide screen, virtualHeight / aspect makes the factor virtualHeight / Screen.height,
        // the same scale the height fit uses.
        if (aspect < (virtualHeight / virtualWidth))
        {
            // 横長の画面.
            mx = (mx * invWidth - cameraRect.x) * virtualHeight / aspect;
        }
        else
        {
            // 縦長の画面.
            mx = (mx * invWidth - cameraRect.x) * virtualWidth;
        }
        // Clamping maps points in the bars to the nearest edge.
        mx = Mathf.Clamp(mx, 0, virtualWidth);
        my = Mathf.Clamp(my, 0, virtualHeight);
        // The header is added back and the sign flipped to match the negative-downward y used by
        // VirtualToScreen and TransformToVirtual.
        my += headerHeight;
        my = -my;
        return new Vector3(mx, my, 0);
    }

    public Vector3 VirtualToScreen(Vector3 virtualPosition)
    {
        float vx = virtualPosition.x;
        float vy = virtualPosition.y;
        // Undoes GetMousePosition in reverse order, but reads the aspect from the current screen
        // instead of the cached value.
        vy = -vy;
        vy -= headerHeight;
        float aspect_ = (float)(Screen.height) / (float)(Screen.width);
        if (aspect_ < (virtualHeight / virtualWidth))
        {
            // 横長の画面.
            vx = (vx * aspect_ / virtualHeight + cameraRect.x) * Screen.width;
        }
        else
        {
            // 縦長の画面.
            vx = ((vx / virtualWidth) + cameraRect.x) * Screen.width;
        }

        vy = virtualHeight - vy;
        vy = (vy * cameraRect.height / virtualHeight + cameraRect.y) * Screen.height;

        return new Vector3(vx, vy, 0);
    }

    public Vector3 TransformToVirtual(Vector3 gp)
    {
        Camera cam = GetComponent<Camera>();
        Vector3 pos = cam.WorldToViewportPoint(gp);
        pos.z = 0;
        pos.x = pos.x * virtualWidth * viewport.width;
        float cameraAreaHeight = virtualHeight * (viewport.y + viewport.height);//viewport.y と viewport.height　どちらも 0 - 1 の値で表される。 
        // Measures y down from the top of the camera area, then shifts it by the header and
        // negates it like the other conversions.
        pos.y = -pos.y * viewport.height * virtualHeight + cameraAreaHeight;
        pos.y = (pos.y + headerHeight);
        pos.y = -pos.y;
        return pos;
    }

    public Vector2 VirtualLengthToScreen(Vector2 gp)
    {
        // Plain proportional scaling, with no letterbox offset, because it converts lengths rather
        // than positions.
        return new Vector2(gp.x / virtualWidth * Screen.width, gp.y / virtualHeight * Screen.height);
    }

    public float GetViewDistance(Vector3 gp)
    {
        Camera cam = GetComponent<Camera>();
        Vector3 pos = cam.WorldToViewportPoint(gp);
        // The viewport point's z is the distance from the camera in world units.
        return pos.z;
    }

    public float GetUniversalWidthRate()
    {
        // For example, a virtual width of 1500 gives 2.
        return virtualWidth / 750f;
    }

    public float GetUniversalHeightRate()
    {
        return virtualHeight / 1334f;
    }

    public int VirtualWidthInt
    {
        get
        {
            // The cast drops any fraction.
            return (int)virtualWidth;
        }
    }

    public int VirtualHeightInt
    {
        get
        {
            return (int)virtualHeight;
        }
    }
}
