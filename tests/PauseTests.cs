// The app sent to the background and back, and quitting, played in the host.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseTests : GameTest, IDisposable
{
	public new void Dispose()
	{
		WebCamTexture.DeviceCountSetting = null;
		base.Dispose();
	}

	[Fact]
	public void PauseOnMainMenu_EndsSessionAndHoldsInactivityVOs_ResumeStartsSessionAndVOsAgain()
	{
		StartToMainMenu();
		GameHost.Pause();
		Assert.True(Logged("[FLURRY] flurryOnEndSession"));
		GameHost.Wait(30f);
		Assert.False(Logged("MainMenu_Inactivity2"));
		GameHost.Resume();
		Assert.Equal(2, m_Log.Count(line => line.Contains("[FLURRY] flurryOnStartSession")));
		GameHost.Wait(15.1f);
		Assert.True(Logged("[VO] Mainmenu/EvmevanJP_MainMenu_Inactivity2"));
	}

	// The capture is paused in the background and plays on return, also when only the focus goes and comes back (a
	// system popup over the app); the cameras are gone on return (as when the camera is refused meanwhile): the
	// refresh stops the capture
	[Fact]
	public void PauseInPhotoMode_PausesCapture_ResumePlaysIt_ResumeRefreshesCameras()
	{
		StartToMainMenu();
		MakeBracelet();
		WebCamTexture camera = (WebCamTexture)GameHost.Find("CameraTexture").GetComponent<Renderer>().material.mainTexture;
		GameHost.Pause();
		Assert.False(camera.isPlaying);
		GameHost.Resume();
		GameHost.Step(2);
		Assert.True(camera.isPlaying);
		for (int i = 0; i < 2; ++i)
		{
			Engine.SendToAll("OnApplicationFocus", false);
			Assert.False(camera.isPlaying);
			Engine.SendToAll("OnApplicationFocus", true);
			Assert.True(camera.isPlaying);
		}
		GameHost.Pause();
		Assert.True(Logged("Camera: Front Camera paused"));
		WebCamTexture.DeviceCountSetting = 0;
		GameHost.Resume();
		GameHost.Step(2);
		Assert.True(Logged("Camera: Front Camera stopped"));
		Assert.Null(GameHost.Find("SwitchCameraIcon"));
	}

	[Fact]
	public void Quit_EndsSessionOnce()
	{
		StartToMainMenu();
		GameHost.Run(new StringReader("quit\nwait 1\n"));
		Assert.Equal(1, m_Log.Count(line => line.Contains("[FLURRY] flurryOnEndSession")));
	}
}
