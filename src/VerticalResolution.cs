/*
 * Extends the universal camera setup to screens that are taller or wider than 750x1334. On each
 * aspect change it picks a virtual height or width, then sets the camera's orthographic size.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VerticalResolution : UniversalResolution
{
    protected void SetVerticalResolution(){
		SetVirtualSetting(750.0f,verticalHeight,0.0f);
    }


	/// <summary>
	/// 横が広い機体対応.
	/// </summary>
	protected void SetHorizontalResolution()
	{
		SetVirtualSetting(verticalWidth, 1334, 0.0f);
	}

	enum AspectType{
		Same,
		Vertical,
		Horizontal,
	}

	private float verticalWidth = 750;        // 横に広い場合に使用
    private float verticalHeight = 1700;      // 土台の高さ(縦に広い場合に使用)
    private float verticalSize = 1.0f;
    
    protected override void Awake()
    {
        SetVerticalResolution();
        AdjustVirtualSetting();
    }
    protected override void Update()
    {
        if (IsUpdateAspect() == false)
        {
            return;
        }

        verticalSize = 1.0f;
		switch (CheckAdjustVertical()) {
		case AspectType.Same:
			break;
		case AspectType.Vertical:
			SetVerticalResolution();
            // Rescales the screen height into virtual-width units and divides by 1334, so taller
            // screens get a larger orthographic size. The other aspects keep a size of 1.
            float widthRate = (float)virtualWidth / Screen.width;
            float nextHeight = widthRate * Screen.height;
            float baseRate = (float)Mathf.RoundToInt(nextHeight) / 1334;
            verticalSize = baseRate;
			break;
		case AspectType.Horizontal:
			SetHorizontalResolution ();
			break;
		default:
			SetDefaultResolution ();
			break;
		}
        
        AdjustVirtualSetting();
        UpdateView();
        // Needs a Camera component on this same object.
        GetComponent<Camera>().orthographicSize = verticalSize;
    }
    
    AspectType CheckAdjustVertical()
    {
		float width = Screen.width;
		float height = Screen.height;
		
		float widthRatio = 750 / width;
		float heightRatio = 1334 / height;
		
		if(widthRatio == heightRatio) {
			return AspectType.Same;
		}
		else if(widthRatio > heightRatio) {            // 縦が長い機体
			// For taller screens, height2 works out to 750*h/w, e.g. 1125x2436 gives 1624, and it
			// is capped at 1700.
			float height2 = 1334 *( widthRatio / heightRatio);
			verticalHeight = Mathf.Min(1700, Mathf.RoundToInt(height2));
			return AspectType.Vertical;
		}else{//比率以上
			// For wider screens, width2 works out to 1334*w/h, capped at 1000.
			float width2 = 750 * (heightRatio / widthRatio);
			verticalWidth = Mathf.Min(1000, Mathf.RoundToInt(width2));
			return AspectType.Horizontal;
		}
    }
}
