// Stand-in for the Chartboost Unity SDK's CBLocation (a named ad location).
namespace ChartboostSDK
{
	public class CBLocation
	{
		private string m_Name;

		private CBLocation(string name)
		{
			m_Name = name;
		}

		public static CBLocation locationFromName(string name)
		{
			return new CBLocation(name);
		}

		public override string ToString()
		{
			return m_Name;
		}
	}
}
