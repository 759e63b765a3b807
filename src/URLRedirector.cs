/*
 * Opens the store page, reading its URL from the AppConfigurator game data under the "StoreURL"
 * key on every access.
 */
using UnityEngine;

public class URLRedirector
{
    private static string Platform
    {
        get { return "google"; }
    }

    public static string StoreURL
    {
        get { return AppConfigurator.Instance.GetGameDataSimple<string>("StoreURL"); }
    }

    public static void OpenRateURL()
    {
        Application.OpenURL(StoreURL);
    }
}
