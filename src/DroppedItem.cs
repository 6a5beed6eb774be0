using UnityEngine;

namespace TelraTia.Sticker
{
	// A sticker put on the stage by StickerOnStageManager
	public class DroppedItem : MonoBehaviour
	{
	}
}
