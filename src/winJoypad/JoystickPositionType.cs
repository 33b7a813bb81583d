/*
 * Two joystick position kinds: Centered and Lever, numbered 0 and 1.
 */
namespace winJoypad
{
	public enum JoystickPositionType
	{
		Centered,
		Lever,
	}
}
