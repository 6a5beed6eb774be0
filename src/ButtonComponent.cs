public class ButtonComponent
{
	// The states a button notifies to its observers
	public enum ButtonState
	{
		Idle = 0,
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
