/*
 * When the screen aspect changes, widens the virtual width, up to 1000, for screens relatively
 * wider than 750x1334. Any other aspect falls back to the base class default resolution.
 */
using UnityEngine;


[ExecuteInEditMode]
public class UniversalResolution : VirtualResolution
{
    private float universalWidth = 1000;

    protected void SetUniversalResolution()
    {
        SetVirtualSetting(universalWidth, 1334, 0.0f);
    }

    protected override void Awake()
    {
        SetUniversalResolution();
        AdjustVirtualSetting();
    }

    protected override void Update()
    {
        if (IsUpdateAspect() == false)
        {
            return;
        }

        if (CheckAdjustUniversal())
        {
            SetUniversalResolution();
        }
        else
        {
            SetDefaultResolution();
        }

        AdjustVirtualSetting();
        UpdateView();
    }

    bool CheckAdjustUniversal()
    {
        float width = Screen.width;
        float height = Screen.height;

        // The test is true when the screen is wider than 750:1334. width2 works out to 1334*w/h,
        // e.g. a 1536x2048 screen gives about 1000.5, which is capped at 1000.
        float widthRatio = 750 / width;
        float heightRatio = 1334 / height;

        if (widthRatio == heightRatio)
        {
            return false;
        }
        else if (widthRatio < heightRatio)
        {
            float width2 = 750 * (heightRatio / widthRatio);
            universalWidth = Mathf.Min(1000, Mathf.RoundToInt(width2));
            return true;
        }
        return false;
    }
}
