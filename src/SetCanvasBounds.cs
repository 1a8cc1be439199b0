/*
 * Reports a safe-area rectangle covering the whole screen, from origin to Screen.width by
 * Screen.height, cached on the first SafeArea read; the device-type overload returns that same
 * rectangle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetCanvasBounds : SingleObject<SetCanvasBounds> {
	Rect _safeArea;

	public Rect SafeArea
	{
		get
		{
			// The cache is filled only while it still equals Rect.zero, so later screen size
			// changes do not update it.
			if(_safeArea == Rect.zero) {
				_safeArea = GetSafeArea();
			}
			return _safeArea;
		}
	}

    public bool IsIpadPro3rd() {
        return DeviceOptions.IsiOSTargetScreenSize(iOSDeviceType.IPad) 
		? (SafeArea.y > 0) : false;
    }

    Rect GetSafeArea() {
        float x = 0;
        float y = 0;
        float w = Screen.width;
        float h = Screen.height;
        
        return new Rect(x,y,w,h);
    }

    public Rect GetSafeArea(iOSDeviceType type)
	{
		return GetSafeArea();
	}
		    
}
