// Starts the game in the host and runs it until its first screen (after the intro movie) waits for the player. Settings: EJP_DATA_PATH (saved data), EJP_PHOTO_LIBRARY (the device's photo library),
// or the arguments --data PATH and --photos PATH; the other stand-ins' settings are read from the environment.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		string dataPath = null;
		string photoLibraryPath = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data")
			{
				dataPath = args[i + 1];
			}
			else if (args[i] == "--photos")
			{
				photoLibraryPath = args[i + 1];
			}
		}
		GameHost.Start(dataPath, photoLibraryPath);
		GameHost.WaitForScreen();
		GameHost.Run(Console.In);
	}
}
