// Stand-in for the ad plug-in's AdManager (an ad service, not rebuilt here): it shows no ad and says which would show.
using UnityEngine;

public class AdManager
{
    public enum TypeAd { AdmobInterstitialAd }

    public static readonly AdManager Instance = new AdManager();

    public void ShowAds(TypeAd type)
    {
        MonoBehaviour.print("ad: " + type);
    }
}
