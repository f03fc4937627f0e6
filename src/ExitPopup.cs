/*
 * Asks a parent to close the game by sending ExitGame upwards.
 */
using UnityEngine;

public class ExitPopup : MonoBehaviour 
{
	private void Exit()
	{
		SendMessageUpwards("ExitGame");
	}
}
