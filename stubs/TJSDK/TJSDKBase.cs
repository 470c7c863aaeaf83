// Stand-in for the ad, analytics and rating SDK's facade. No ad network, analytics service or
// store is reached: events and ad requests are printed, and an ad's answer comes two frames later
// from the two public settings below.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TJSDKBase
{
    static TJSDKBase instance;
    public static TJSDKBase Instance
    {
        get { return instance ?? (instance = new TJSDKBase()); }
    }

    /// <summary>Whether an interstitial and a rewarded ad are loaded.</summary>
    public bool AdReady = true;
    /// <summary>What a shown ad answers: true when it was watched to the end.</summary>
    public bool AdWatched = true;

    public void Setup()
    {
        Console.WriteLine("[SDK] Setup");
    }

    public void AnalyzeEvent(string name, Dictionary<string, string> parameters = null)
    {
        Console.WriteLine("[SDK] event " + name);
    }

    public void AnalyzeEventBegin(string name)
    {
        Console.WriteLine("[SDK] event begin " + name);
    }

    public void AnalyzeEventEnd(string name)
    {
        Console.WriteLine("[SDK] event end " + name);
    }

    public bool IsInsertReady()
    {
        return AdReady;
    }

    public bool IsIncentReady()
    {
        return AdReady;
    }

    public void ShowInsert(Action<bool> callback, CallbackInfo info = null)
    {
        Show("interstitial", callback);
    }

    public void ShowIncent(Action<bool> callback)
    {
        Show("rewarded", callback);
    }

    void Show(string kind, Action<bool> callback)
    {
        Console.WriteLine("[SDK] " + kind + " ad plays");
        bool watched = AdWatched;
        // The ad plays for a frame; its answer comes at the start of the frame after.
        Engine.NextFrame(() => Engine.NextFrame(() =>
        {
            Console.WriteLine("[SDK] " + kind + " ad answers " + watched);
            if (callback != null)
            {
                callback(watched);
            }
        }));
    }

    public void RateGame(BelviNia.Rate.RateApp.Channel channel)
    {
        Console.WriteLine("[SDK] rate the game on " + channel);
    }
}

namespace BelviNia.Rate
{
    public class RateApp
    {
        public enum Channel { AppStore, GooglePlay }
    }
}

namespace BelviNia.TJIOS
{
    /// <summary>The SDK's name for the project's CallbackInfo.</summary>
    public class CallBackInfo : CallbackInfo
    {
    }
}
