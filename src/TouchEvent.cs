using UnityEngine;

public class TouchEvent
{
	//*************//
	// Variables
	//*************//
	#region Variables

	// Screen position in pixels
	public Vector2 position;

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public TouchEvent(Vector2 aPosition)
	{
		position = aPosition;
	}

	#endregion
}
