/*
 * Static wrappers for native dialogs: sharing opens an escaped mailto URL that carries the message
 * as the body, so the device's mail handler does the sharing.
 */
using UnityEngine;

public class NativeUtilities 
{
	#region API
	private static void _ShowShareDialog(string message)
	{
		string escapedURL = System.Uri.EscapeUriString("mailto:?subject=Play Cube Rule!&body=" + message);
		Application.OpenURL(escapedURL);
	}
	#endregion
	#region INTERNAL
    private static void _ShowAlertView(string title, string message)
	{
	}
	#endregion



	#region API
	public static void ShowShareDialog(string message)
	{
		_ShowShareDialog(message);
	}
    public static void ShowAlertView(string title, string message)
	{
		_ShowAlertView(title, message); 
	}
	#endregion
}
