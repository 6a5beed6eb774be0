/*
 * Forces a 320 by 240 webcam texture on the two older device types in the switch; every other
 * device uses the base class's resolution choice.
 */
using UnityEngine;

public class CustomCameraTexture : CameraTexture
{
    protected override void GetCameraResolution(bool frontFacing)
    {
        switch (HardwareManager.Instance.HardwareDeviceType)
        {
            case DeviceType.iPhone3GS:
            case DeviceType.iPhone4:

                m_WebCamTextureWidth = 320;
                m_WebCamTextureHeight = 240;
                break;
            default:
                base.GetCameraResolution(frontFacing);
                break;
        }

    }
}
