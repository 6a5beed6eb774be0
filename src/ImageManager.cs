using System.IO;
using UnityEngine;

// Textures saved to and loaded from PNG files, and renders of a camera into a texture.
public class ImageManager
{
	//*************//
	// Public
	//*************//
	#region Public
	// The renderer is not rebuilt: the render is a texture of the asked size filled with the camera's background colour.
	public static Texture2D RenderToTexture(Camera camera, int width, int height, TextureFormat textureFormat, RenderTextureFormat renderTextureFormat, Camera[] additionalCameras = null, bool disableCameras = true, bool mipmap = false)
	{
		Texture2D texture = new Texture2D(width, height, textureFormat, mipmap);
		Color[] pixels = new Color[width * height];
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = camera.backgroundColor;
		}
		texture.SetPixels(pixels);
		texture.Apply(mipmap);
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
