// Stand-ins for the two analytics services the scripts call (Google Analytics' Unity component and
// GameAnalytics). They are not rebuilt: each event is printed on one line with its values.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        Console.WriteLine("GoogleAnalytics screen: " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.WriteLine("GoogleAnalytics event: " + eventCategory + ", " + eventAction + ", " + eventLabel + ", " + value);
    }

    public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        Console.WriteLine("GoogleAnalytics timing: " + timingCategory + ", " + timingInterval + " ms, " + timingName + ", " + timingLabel);
    }
}

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Console.WriteLine("GameAnalytics design event: " + eventName + ", " + eventValue);
        }
    }
}
