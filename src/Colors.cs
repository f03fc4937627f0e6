/*
 * Turns a palette id into a Unity color: ids 0 to 7 get fixed colors and any other id gets
 * Color.clear. The one-argument overload darkens the color and forces full opacity. The
 * two-argument overload keeps full brightness and takes the alpha from the caller. Id 4 differs
 * between the two: dim grey here, black there.
 */
using UnityEngine;

public class Colors
{

	public static Color GetColor(int id)
	{
		Color color;
		switch (id)
		{
			case 0:
				color = Color.blue;
				break;
			case 1:
				color = Color.green;
				break;
			case 2:
				color = Color.white;
				break;
			case 3:
				color = Color.yellow;
				break;
			case 4:
				color = Color.white * 0.15f;
				break;
			case 5:
				color = Color.cyan;
				break;
			case 6:
				color = Color.magenta;
				break;
			case 7:
				color = Color.red;
				break;
			default:
				color = Color.clear;
				break;
		}
		// Multiplying by a float scales all four channels, alpha included, so the next line
		// restores full opacity; for example id 7 gives (0.75, 0, 0, 0.75) and then (0.75, 0, 0,
		// 1).
		color *= 0.75f;
		color.a = 1f;
		return color;
	}

	public static Color GetColor(int id, float a)
	{
		Color color;
		switch (id)
		{
			case 0:
				color = Color.blue;
				break;
			case 1:
				color = Color.green;
				break;
			case 2:
				color = Color.white;
				break;
			case 3:
				color = Color.yellow;
				break;
			case 4:
				color = Color.black;
				break;
			case 5:
				color = Color.cyan;
				break;
			case 6:
				color = Color.magenta;
				break;
			case 7:
				color = Color.red;
				break;
			default:
				color = Color.clear;
				break;
		}
		color.a = a;
		return color;
	}
}
