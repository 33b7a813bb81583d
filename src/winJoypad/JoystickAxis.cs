/*
 * Joystick axis identifiers, numbered from 0 with X first.
 */
namespace winJoypad
{
	public enum JoystickAxis
	{
		X = 0,
		Y,
		Z,
		R,
		U,
		V,
	}
}
