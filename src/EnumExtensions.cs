namespace TelraTia.Extensions
{
	public static class EnumExtensions
	{
		/// <summary>
		/// The asset name of an enum value's name: "BRACELET" gives "Bracelet", "SOME_VALUE" gives "SomeValue".
		/// </summary>
		public static string EnumToAssetName(this string enumName)
		{
			string assetName = string.Empty;
			foreach (string word in enumName.Split('_'))
			{
				if (word.Length > 0)
				{
					assetName += word.Substring(0, 1).ToUpper() + word.Substring(1).ToLower();
				}
			}
			return assetName;
		}
	}
}
