public class ButtonComponent
{
	// The states a button notifies to its observers
	public enum ButtonState
	{
		Down = 1,
		Up = 2,
		Cancel = 3,
		Fire = 4,

		// Other names of the fire state (a release over the button)
		ButtonFire = Fire,
		CLICKED = Fire,
		RELEASED = Fire,
	}
}
