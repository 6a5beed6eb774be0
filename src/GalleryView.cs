// A view of the photo album (CustomGalleryView)
public class GalleryView : View
{
	//*************//
	// Unity Functions
	//*************//
	#region Unity Functions

	protected virtual void Start()
	{
	}

	#endregion
}
