// Stand-in for UnityEngine.WebCamTexture/WebCamDevice (Unity 4 API): camera devices whose frames are a generated
// picture (a gradient whose colours depend on the device and the frame), so that a taken picture has real pixels.
// The devices: a front and a back camera; how many is set by WebCamTexture.DeviceCountSetting (stand-in only)
// or else the environment variable EJP_CAMERA_COUNT. Playing, pausing and stopping a camera is logged.
namespace UnityEngine
{
	public struct WebCamDevice
	{
		private string m_Name;
		private bool m_IsFrontFacing;

		internal WebCamDevice(string name, bool isFrontFacing) { m_Name = name; m_IsFrontFacing = isFrontFacing; }

		public string name { get { return m_Name; } }
		public bool isFrontFacing { get { return m_IsFrontFacing; } }
	}

	public class WebCamTexture : Texture
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private const int DEFAULT_WIDTH = 640;
		private const int DEFAULT_HEIGHT = 480;

		// Stand-in only: how many camera devices there are (null: EJP_CAMERA_COUNT, else 2).
		public static int? DeviceCountSetting = null;

		private string m_DeviceName;
		private int m_RequestedWidth;
		private int m_RequestedHeight;
		private bool m_IsPlaying;
		private bool m_HasPlayed;
		private int m_PausedFrame;
		#endregion

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			m_DeviceName = deviceName;
			m_RequestedWidth = requestedWidth;
			m_RequestedHeight = requestedHeight;
		}

		public static WebCamDevice[] devices
		{
			get
			{
				int count = 2;
				int fromEnvironment;
				if (DeviceCountSetting.HasValue)
				{
					count = DeviceCountSetting.Value;
				}
				else if (int.TryParse(System.Environment.GetEnvironmentVariable("EJP_CAMERA_COUNT"), out fromEnvironment))
				{
					count = fromEnvironment;
				}
				WebCamDevice[] list = new WebCamDevice[System.Math.Max(count, 0)];
				for (int i = 0; i < list.Length; i++)
				{
					list[i] = i == 0 ? new WebCamDevice("Front Camera", true) : new WebCamDevice(i == 1 ? "Back Camera" : "Back Camera " + i, false);
				}
				return list;
			}
		}

		public int requestedWidth { get { return m_RequestedWidth; } }
		public int requestedHeight { get { return m_RequestedHeight; } }
		public bool isPlaying { get { return m_IsPlaying; } }
		public int videoRotationAngle { get { return 0; } }

		// As on a device: 16 x 16 until the camera has started, then the requested size (640 x 480 when none).
		public override int width { get { return !m_HasPlayed ? 16 : (m_RequestedWidth > 0 ? m_RequestedWidth : DEFAULT_WIDTH); } }
		public override int height { get { return !m_HasPlayed ? 16 : (m_RequestedHeight > 0 ? m_RequestedHeight : DEFAULT_HEIGHT); } }

		public void Play() { m_IsPlaying = true; m_HasPlayed = true; Debug.Log("Camera: " + m_DeviceName + " plays"); }
		public void Pause() { m_IsPlaying = false; m_PausedFrame = Time.frameCount; Debug.Log("Camera: " + m_DeviceName + " paused"); }
		public void Stop() { m_IsPlaying = false; m_PausedFrame = Time.frameCount; Debug.Log("Camera: " + m_DeviceName + " stopped"); }

		//*************//
		// Frames
		//*************//
		#region Frames
		// The current frame (while paused or stopped: the last one): red grows to the right, green upwards,
		// blue is set by the device and moves with the frame count.
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			int frame = m_IsPlaying ? Time.frameCount : m_PausedFrame;
			float blue = ((frame + DeviceIndex() * 128) % 256) / 255f;
			float frameWidth = width;
			float frameHeight = height;
			Color[] colors = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					colors[j * blockWidth + i] = new Color(Mathf.Clamp01((x + i) / frameWidth), Mathf.Clamp01((y + j) / frameHeight), blue, 1f);
				}
			}
			return colors;
		}

		private int DeviceIndex()
		{
			WebCamDevice[] list = devices;
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i].name == m_DeviceName)
				{
					return i;
				}
			}
			return 0;
		}
		#endregion
	}
}
