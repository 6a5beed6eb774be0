using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Textures saved to and loaded from PNG files, and renders of a camera into a texture.
public class ImageManager
{
	//*************//
	// Public
	//*************//
	#region Public
	// Renders the camera, then each additional camera, into a render texture and reads its pixels into a new texture.
	public static Texture2D RenderToTexture(Camera camera, int width, int height, TextureFormat textureFormat, RenderTextureFormat renderTextureFormat, Camera[] additionalCameras = null, bool disableCameras = true, bool mipmap = false)
	{
		List<Camera> cameras = new List<Camera>() { camera };
		if (additionalCameras != null)
		{
			cameras.AddRange(additionalCameras);
		}

		RenderTexture target = new RenderTexture(width, height, 24, renderTextureFormat);
		foreach (Camera renderCamera in cameras)
		{
			renderCamera.targetTexture = target;
			renderCamera.Render();
			renderCamera.targetTexture = null;
			if (disableCameras)
			{
				renderCamera.enabled = false;
			}
		}

		RenderTexture.active = target;
		Texture2D texture = new Texture2D(width, height, textureFormat, mipmap);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0, mipmap);
		texture.Apply(mipmap);
		RenderTexture.active = null;
		target.Release();
		Object.Destroy(target);
		return texture;
	}

	public static void SaveTextureToDisk(string directory, string fileName, Texture2D texture)
	{
		Directory.CreateDirectory(directory);
		File.WriteAllBytes(Path.Combine(directory, fileName), texture.EncodeToPNG());
	}

	public static Texture2D LoadTextureFromDisk(string directory, string fileName)
	{
		string path = Path.Combine(directory, fileName);
		if (!File.Exists(path))
		{
			return null;
		}
		Texture2D texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
		texture.LoadImage(File.ReadAllBytes(path));
		return texture;
	}

	public static void DeleteFileFromDisk(string directory, string fileName)
	{
		ImageFileManager.DeleteFileFromDisk(directory, fileName);
	}

	public static void RenameFileFromDisk(string oldDirectory, string oldFileName, string newDirectory, string newFileName)
	{
		ImageFileManager.RenameFileFromDisk(oldDirectory, oldFileName, newDirectory, newFileName);
	}
	#endregion
}
