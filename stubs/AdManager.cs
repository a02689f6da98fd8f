// Stands in for the ad service: it never fetches or shows an ad, it only says where one would show.
using UnityEngine;

public class AdManager
{
    public static readonly AdManager instance = new AdManager();

    public void ShowAd()
    {
        Debug.Log("An ad would show here.");
    }
}
