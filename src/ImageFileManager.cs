using System.IO;

// Files of saved data on the disk.
public class ImageFileManager
{
	//*************//
	// Public
	//*************//
	#region Public
	public static void DeleteFileFromDisk(string directory, string fileName)
	{
		string path = Path.Combine(directory, fileName);
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}

	public static void RenameFileFromDisk(string oldDirectory, string oldFileName, string newDirectory, string newFileName)
	{
		string oldPath = Path.Combine(oldDirectory, oldFileName);
		if (File.Exists(oldPath))
		{
			Directory.CreateDirectory(newDirectory);
			File.Move(oldPath, Path.Combine(newDirectory, newFileName), true);
		}
	}
	#endregion
}
