// Issue 17: the app sent to the background and back, and quitting, played in the host.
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

	// The cameras are gone on return (as when the camera is refused meanwhile): the refresh stops the capture
	[Fact]
	public void PauseInPhotoMode_PausesCapture_ResumeRefreshesCameras()
	{
		StartToMainMenu();
		MakeBracelet();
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
