using UnityEngine;

namespace TelraTia.Sticker
{
	// Ends the taps and drags of stickers; a drag that ends in the deletion area puts nothing on the stage
	public class StickerGameManager : MonoBehaviour
	{
		//*************//
		// Variables
		//*************//
		#region Variables

		private static StickerGameManager m_Instance = null;

		public Collider2D m_DeletionArea;
		public AudioClip m_StickerPlacedSFX;
		public AudioClip m_StickerDeletedSFX;

		#endregion

		//*************//
		// Properties
		//*************//
		#region Properties

		public static StickerGameManager Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new GameObject("StickerGameManager").AddComponent<StickerGameManager>();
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

		public bool IsInDeletionArea(Vector2 position)
		{
			return m_DeletionArea != null && m_DeletionArea.OverlapPoint(position);
		}

		public void EndStickerTap(GameObject tappedObject, Vector2 position)
		{
			PlaySFX(m_StickerPlacedSFX);
		}

		// The dragged object is done with: the sticker put on the stage replaces it
		public void EndStickerDrag(GameObject draggedObject, Vector2 position)
		{
			PlaySFX(IsInDeletionArea(position) ? m_StickerDeletedSFX : m_StickerPlacedSFX);
			Object.Destroy(draggedObject);
		}

		private void PlaySFX(AudioClip clip)
		{
			if (clip != null)
			{
				AudioManager.Instance.PlaySFX(clip);
			}
		}

		#endregion
	}
}
