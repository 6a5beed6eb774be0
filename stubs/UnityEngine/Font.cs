// Stand-in for UnityEngine.Font (Unity 4 API): only a named asset here.
namespace UnityEngine
{
	public class Font : Object
	{
	}
}
