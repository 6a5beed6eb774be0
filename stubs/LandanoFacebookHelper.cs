// Stand-in for the studio's Facebook sign-in helper (LandanoFacebookHelper): the user is never logged in;
// a login attempt answers, a frame later, through OnFacebookLogin with the user still logged out;
// publishing a photo answers a failed FBResult.
using UnityEngine;

public static class LandanoFacebookHelper
{
	public static event System.Action OnFacebookLogin;

	public static bool IsUserLoggedIn
	{
		get { return false; }
	}

	public static void FacebookLogin(string permissions)
	{
		Debug.Log("Facebook: login asked (" + permissions + "), not logged in");
		StandInRunner.NextFrame(delegate
		{
			if (OnFacebookLogin != null)
			{
				OnFacebookLogin();
			}
		});
	}

	public static void PublishPhoto(byte[] image, string fileName, string text, System.Action<FBResult> callback)
	{
		Debug.Log("Facebook: publish " + fileName + " refused, not logged in");
		StandInRunner.NextFrame(delegate { callback(new FBResult("not logged in")); });
	}
}
