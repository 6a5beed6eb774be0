// Stand-in for the studio's network reachability service (LandanoInternetReachability): reachable or not by a setting,
// env EJP_INTERNET=0/1 (default reachable), which tests can override through the static Reachable.
public class LandanoInternetReachability
{
	private static LandanoInternetReachability m_Instance = null;

	public static bool Reachable { get; set; } = System.Environment.GetEnvironmentVariable("EJP_INTERNET") != "0";

	public static LandanoInternetReachability Instance
	{
		get { if (m_Instance == null) { m_Instance = new LandanoInternetReachability(); } return m_Instance; }
	}

	public bool IsInternetReachable
	{
		get { return Reachable; }
	}
}
