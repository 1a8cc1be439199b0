using UnityEngine;

/// <summary>
/// 공통 배경 오브젝트 셋팅
/// </summary>
public class CommonBgObject : MonoBehaviour
{
    public Camera camera;
    public GameObject headerCloudParent;
    public GameObject footerCloudParent;

    /// <summary>
    /// 구름 가리기
    /// </summary>
    public void DisableBgObjectSetting()
    {
        SetHeaderCloud(false);
        SetFooterCloud(false);
    }

    /// <summary>
    /// 배경 오브젝트 초기화
    /// 보스전 등의 footer 포함 레이아웃이 들어가면 _isOverFooter를 true로 한다.
    /// </summary>
    public void SetBgObjectSetting(bool _enabledHeader, bool _enabledFooter, bool _isOverFooter = false, bool _isfooterHigh = true)
    {
        SetHeaderCloud(_enabledHeader);
        SetFooterCloud(_enabledFooter, _isfooterHigh);

        // Camera depth changes only when the footer is shown. With the footer hidden, the previous
        // depth stays.
        if (_enabledFooter)
        {
            SetCameraLayer(_isOverFooter);
        }
    }

    /// <summary>
    /// Header 구름 ON/OFF
    /// </summary>
    private void SetHeaderCloud(bool _enabled)
    {
        headerCloudParent.SetActive(_enabled);
    }

    /// <summary>
    /// footer 구름 ON/OFF
    /// </summary>
    private void SetFooterCloud(bool _enabled, bool _ishigh = false)
    {
        footerCloudParent.SetActive(_enabled);
        // A high footer sits 85 units up; otherwise it goes back to 0. DisableBgObjectSetting uses
        // the default, so a hidden footer returns to 0.
        footerCloudParent.transform.localPosition = _ishigh ? new Vector3(0, 85) : new Vector3(0, 0);
    }

    /// <summary>
    /// background의 카메라 레이어 depth 변경 (footer 포함 레이아웃 여부에 따라 변경)
    /// </summary>
    private void SetCameraLayer(bool _isFront = false)
    {
        // Depth 20 draws the background after cameras of lower depth, for layouts that include the
        // footer. Depth -50 keeps it behind them.
        camera.depth = (float)(_isFront ? 20 : -50);
    }
}
