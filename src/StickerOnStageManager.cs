using UnityEngine;
using System.Collections.Generic;

namespace TelraTia.Sticker
{
	// The stage: holds the stickers put on it, up to m_MaxStickers
	public class StickerOnStageManager : MonoBehaviour
	{
		//*************//
		// Variables
		//*************//
		#region Variables

		private static StickerOnStageManager m_Instance = null;

		public int m_MaxStickers = 20;

		private List<DroppedItem> m_DroppedItems = new List<DroppedItem>();

		#endregion

		//*************//
		// Properties
		//*************//
		#region Properties

		public static StickerOnStageManager Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new GameObject("StickerOnStageManager").AddComponent<StickerOnStageManager>();
				}
				return m_Instance;
			}
		}

		#endregion

		//*************//
		// Methods
		//*************//
		#region Methods

		private void Awake()
		{
			m_Instance = this;
		}

		public bool CanAddStickers()
		{
			m_DroppedItems.RemoveAll(item => item == null);
			return m_DroppedItems.Count < m_MaxStickers;
		}

		public DroppedItem AddStickerFromTap(ItemContainer itemContainer)
		{
			return AddSticker(itemContainer);
		}

		public DroppedItem AddStickerDragged(ItemContainer itemContainer)
		{
			return AddSticker(itemContainer);
		}

		// Puts on the stage, where the container is, the full-resolution image that the container's id names:
		// "<creation item index>_<image index>" of the saved jewelry (CustomDraggableItemManager sets it)
		private DroppedItem AddSticker(ItemContainer itemContainer)
		{
			string[] ids = itemContainer.m_ItemId.Split('_');
			Texture2D image = JewelryCreationItemManager.Instance.GetGalleryItem(int.Parse(ids[0])).FullResolution[int.Parse(ids[1])];

			GameObject sticker = new GameObject(itemContainer.m_ItemId);
			sticker.transform.parent = transform;
			sticker.transform.position = itemContainer.transform.position;

			GameObject picture = new GameObject("Image");
			picture.transform.parent = sticker.transform;
			picture.transform.localPosition = Vector3.zero;
			picture.transform.localScale = new Vector3(image.width, image.height, 1f);
			Renderer pictureRenderer = picture.AddComponent<MeshRenderer>();
			pictureRenderer.material = new Material(Shader.Find("Unlit/Transparent"));
			pictureRenderer.material.mainTexture = image;

			DroppedItem item = sticker.AddComponent<DroppedItem>();
			m_DroppedItems.Add(item);
			return item;
		}

		#endregion
	}
}
