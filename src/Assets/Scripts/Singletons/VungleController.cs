/*
 * Sets up the Vungle Android plugin in Awake and plays an ad when ShowAd is called and a video is
 * available. When a view reports 100 percent watched, amount is added to the "tg" total in
 * PlayerPrefs.
 */
using UnityEngine;

public class VungleController : SingletonBehaviour<VungleController> {

    void Awake()
    {
        Debug.Log("Vungle Awake");
        VungleAndroidManager.onAdEndEvent += OnVungleAdEndEvent;
        VungleAndroidManager.onAdStartEvent += OnVungleAdStartEvent;
        VungleAndroidManager.onVideoViewEvent += OnVungleViewEvent;
				VungleAndroid.init(PluginsConfig.vungleAppId);
    }

    void Start()
    {
        Debug.Log("Vungle Start");
    }

    /// <summary>
    /// Credited for each fully watched video; defaults to 500.
    /// </summary>
    public int amount = 500;

    public void ShowAd()
    {

        Debug.Log("VUNGLE IS VIDEO AVAILEBLEBLE");

        Debug.Log(VungleAndroid.isVideoAvailable () ? "TRUE" : "FALSE");

        if (VungleAndroid.isVideoAvailable() == true)
        {
            Debug.Log("Showin Vungle AD");

            VungleAndroid.playAd(false, string.Empty);

        }
    }

    void OnVungleAdStartEvent()
    {
    }

    void OnVungleAdEndEvent()
    {
    }


    void OnVungleViewEvent( double block, double percentViewed)
    {
        // Views below 100 percent earn nothing.
        if (percentViewed >= 100)
            PlayerPrefs.SetInt("tg", PlayerPrefs.GetInt("tg", 0) + amount);
    }

    void OnDestroy()
    {
        VungleAndroidManager.onVideoViewEvent -= OnVungleViewEvent;
    }
}
