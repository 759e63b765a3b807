using UnityEngine;
using UnityEngine.UI;

public class UICountryCodeText : MonoBehaviour 
{
	/// <summary>
	/// Clears the country code from the text field. Leave it blank in the inspector
	/// </summary>
	void Start () 
	{
		// Clears any text left in the inspector when the object starts.
		GetComponent<Text>().text = string.Empty;
	}
}
