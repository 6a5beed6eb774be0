// Stand-in for the studio's native sharing service (SharingManager): saving an image writes a PNG into the device
// photo library folder (env EJP_PHOTO_LIBRARY, default <temp>/ejp-photo-library; static PhotoLibraryPath) unless
// the device refuses access to the photos (env EJP_PHOTO_LIBRARY_RESTRICTED=1; static PhotosRestricted);
// e-mails are printed, not sent. Each answer comes through m_SharingResult a frame later.
using System.IO;
using UnityEngine;

public class SharingManager
{
	public enum eSharingDescription
	{
		IMAGE_SAVED,
		PHOTOS_RESTRICTED,
		SENT
	}

	public struct sSharingDelegate
	{
		public eSharingDescription description;
	}

	public delegate void SharingResult(sSharingDelegate result);

	private static SharingManager m_Instance = null;

	public static string PhotoLibraryPath { get; set; } = System.Environment.GetEnvironmentVariable("EJP_PHOTO_LIBRARY") ?? Path.Combine(Path.GetTempPath(), "ejp-photo-library");
	public static bool PhotosRestricted { get; set; } = System.Environment.GetEnvironmentVariable("EJP_PHOTO_LIBRARY_RESTRICTED") == "1";

	public SharingResult m_SharingResult;

	public static SharingManager Instance
	{
		get { if (m_Instance == null) { m_Instance = new SharingManager(); } return m_Instance; }
	}

	public bool CanSendEmail()
	{
		return true;
	}

	public void SaveImageToLibrary(Texture2D image, string fileName)
	{
		eSharingDescription description = eSharingDescription.PHOTOS_RESTRICTED;
		if (!PhotosRestricted)
		{
			Directory.CreateDirectory(PhotoLibraryPath);
			string name = Path.GetFileNameWithoutExtension(fileName);
			string path = Path.Combine(PhotoLibraryPath, fileName);
			for (int i = 1; File.Exists(path); ++i)
			{
				path = Path.Combine(PhotoLibraryPath, name + "_" + i + ".png");
			}
			File.WriteAllBytes(path, image.EncodeToPNG());
			Debug.Log("Sharing: image saved to " + path);
			description = eSharingDescription.IMAGE_SAVED;
		}
		else
		{
			Debug.Log("Sharing: the device refuses access to the photos");
		}
		Answer(description);
	}

	public void SendEmail(EmailData email)
	{
		Debug.Log("Sharing: e-mail \"" + email.Subject + "\" sent");
		Answer(eSharingDescription.SENT);
	}

	private void Answer(eSharingDescription description)
	{
		sSharingDelegate result = new sSharingDelegate();
		result.description = description;
		StandInRunner.NextFrame(delegate
		{
			if (m_SharingResult != null)
			{
				m_SharingResult(result);
			}
		});
	}
}
