/*
 * Holds inspector-set store, rating, page and upsell links plus share text, and turns button calls
 * into URL openings, an Android share intent and analytics events. Rate and Share use only the
 * Android link and path, and each upsell click reports to two analytics services before opening
 * its link.
 */
using System;
using UnityEngine;

public class ShareManager : MonoBehaviour
{
    [Header("App sharing")]
    public string storeLinkAndroid;
    public string storeLinkIOS;
    public string shareHeader;
    public string shareMessage;

    [Header("App Rating")]
    public string rateLinkAndroid;
    public string rateLinkIOS;

    [Header("Facebook Page")]
    public string facebookUrl;

    [Header("Upsell links")]
    public string gop2LinkAndroid;
    public string gop2LinkIOS;
    public string gop3LinkUniversal;

    public void Like()
    {
        Application.OpenURL(facebookUrl);
    }

    public void Rate()
    {
        Application.OpenURL(rateLinkAndroid);
    }

    public void Share()
    {
        ShareAndroid();
    }

    void ShareIOS()
    {
    }

    void ShareAndroid()
    {
        // The Java class supplies the static action and extra keys; the object is the intent being
        // filled.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // Intent setters return the intent itself, hence Call<AndroidJavaObject>.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        // The subject carries shareMessage, the title shareHeader, and the body text the Android
        // store link.
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareMessage);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), shareHeader);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), storeLinkAndroid);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The intent is launched from Unity's current Android activity.
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    public void ClickedUpsellSingleplayer()
    {
        GoogleAnalyticsV3.instance.LogEvent("Upsell", "GoP2", "clicked", 1);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("upsell:click:gop2:android", 1f);
        Application.OpenURL(gop2LinkAndroid);
    }

    public void ClickedUpsellMultiplayer()
    {
        GoogleAnalyticsV3.instance.LogEvent("Upsell", "GoP3", "clicked", 1);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("upsell:click:gop3:android", 1f);
        Application.OpenURL(gop3LinkUniversal);
    }

    public static void AnalyticsLogScreen(string screen)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Screen : " + screen, 1);

        // The match ignores case, so "UpSale" also logs the upsell show event; a null screen
        // throws here.
        if (screen.ToLower() == "upsale")
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("upsell:show:android", 1f);
        }
    }
}
