// Stand-in for the studio's device information: the device is an iPad of unknown generation
// (the 768 x 1024 screen of the engine stand-in), not a low-end one, with a camera when WebCamTexture lists one.
using UnityEngine;

// The game's own device list (global, not UnityEngine.DeviceType).
public enum DeviceType
{
	iPhone3GS,
	iPhone4,
	iPhone4S,
	iPhone5,
	iPhone5s,
	iPhone5c,
	iPhoneUnknown,
	iPodTouch5Gen,
	iPadMini1Gen,
	iPadMini2Gen,
	iPad3Gen,
	iPad4Gen,
	iPad5Gen,
	iPadUnknown
}

public class HardwareManager
{
	private static HardwareManager m_Instance = null;
	public static HardwareManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new HardwareManager();
			}
			return m_Instance;
		}
	}

	public DeviceType HardwareDeviceType
	{
		get { return DeviceType.iPadUnknown; }
	}

	public bool DeviceHasCamera()
	{
		return WebCamTexture.devices.Length > 0;
	}

	public bool IsLowEndDevice()
	{
		return false;
	}
}
