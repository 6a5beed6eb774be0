// Stand-in for the native photo picker plugin com.Photo.PhotoPicker that PhotoModule reaches through
// AndroidJavaClass.CallStatic. ChoosePhoto "picks" the newest image file of the device photo library folder
// (SharingManager.PhotoLibraryPath: env EJP_PHOTO_LIBRARY) and answers a frame later, as the device does, through
// SendMessage to the object named by RegisterPhotoPickerCallbacks: ChoosePhotoSucceed "width;height" (then
// PhotoModuleBindTexture fills the texture of that native id with the image's pixels), or ChoosePhotoCancel
// when the library holds no image or the device refuses it (SharingManager.PhotosRestricted).
using System.IO;
using System.Linq;
using UnityEngine;

public static class PhotoPicker
{
	public const string CLASS_NAME = "com.Photo.PhotoPicker";

	private static readonly string[] IMAGE_EXTENSIONS = { ".png", ".jpg", ".jpeg" };

	private static string m_CallbackObjectName = null;
	private static byte[] m_PickedImage = null;

#pragma warning disable CA2255 // the game's assembly is the app: its plugin is there from the start
	[System.Runtime.CompilerServices.ModuleInitializer]
	public static void Register()
	{
		AndroidJavaClass.RegisterPlugin(CLASS_NAME, CallStatic);
	}
#pragma warning restore CA2255

	private static object CallStatic(string method, object[] args)
	{
		switch (method)
		{
			case "RegisterPhotoPickerCallbacks":
				m_CallbackObjectName = (string)args[0];
				break;
			case "ChoosePhoto":
				StandInRunner.NextFrame(AnswerChoice);
				break;
			case "PhotoModuleBindTexture":
				((Texture2D)Texture.FindByNativeTextureID((int)args[0])).LoadImage(m_PickedImage);
				break;
		}
		return null;
	}

	private static void AnswerChoice()
	{
		GameObject callbackObject = m_CallbackObjectName != null ? GameObject.Find(m_CallbackObjectName) : null;
		if (callbackObject == null)
		{
			return;
		}

		string file = !SharingManager.PhotosRestricted && Directory.Exists(SharingManager.PhotoLibraryPath) ? Directory.GetFiles(SharingManager.PhotoLibraryPath)
			.Where(path => IMAGE_EXTENSIONS.Contains(Path.GetExtension(path).ToLowerInvariant()))
			.OrderByDescending(path => File.GetLastWriteTimeUtc(path)).ThenBy(path => path).FirstOrDefault() : null;
		Texture2D image = new Texture2D(0, 0);
		m_PickedImage = file != null ? File.ReadAllBytes(file) : null;
		if (m_PickedImage == null || !image.LoadImage(m_PickedImage))
		{
			Debug.Log("PhotoPicker: no photo chosen");
			callbackObject.SendMessage("ChoosePhotoCancel");
			return;
		}

		Debug.Log("PhotoPicker: chose " + file);
		callbackObject.SendMessage("ChoosePhotoSucceed", image.width + ";" + image.height);
	}
}
