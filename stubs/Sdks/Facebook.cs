// Stand-in for the Facebook SDK: Init calls back; app-link callbacks get the URL in the APP_LINK environment variable.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result);

    public interface IAppLinkResult { string Url { get; } }

    class AppLinkResult : IAppLinkResult { public string Url { get; set; } }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        static void Print(string text) => Engine.Print("[facebook] " + text);

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            Print("init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Print("activate app");

        static IAppLinkResult Link() => new AppLinkResult { Url = Environment.GetEnvironmentVariable("APP_LINK") ?? "" };

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback) => callback(Link());

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Print("event " + logEvent + (valueToSum.HasValue ? " " + valueToSum : ""));

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback) => callback(Link());
        }
    }
}
