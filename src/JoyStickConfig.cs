using UnityEngine;

/// <summary>
/// Keys of the joystick (or TV remote) the menus and the level HUD read.
/// </summary>
public static class JoyStickConfig {
	public static KeyCode a 		= KeyCode.JoystickButton0;	// confirm
	public static KeyCode b 		= KeyCode.JoystickButton1;	// back / pause
	public static KeyCode x 		= KeyCode.JoystickButton2;	// hit
	public static KeyCode enter1 	= KeyCode.Return;			// the remote's centre key
}
