/*
 * Starts the test server once per run on a background thread, then checks cross promotion end to
 * end. The game fetches a promoted app through the local proxy, shows its name on the menu and
 * caches its icon in PlayerPrefs, and a click on the button opens the app's page. The server
 * answers in real time, so the waits poll real milliseconds as well as game frames.
 */
extern alias server;
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

public class CrossPromotionTests
{
    static Thread serverThread;

    // Frames run faster than real time: give the server real time to answer.
    static void WaitForTheServer(Play play, Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < 4000)
        {
            play.Run("wait 0.05");
            Thread.Sleep(20);
        }
    }

    [Fact]
    public void PromotedAppComesFromTheServerAndAClickOpensItsPage()
    {
        if (serverThread == null)
        {
            // The thread is a background thread, so the server never keeps the test process alive.
            // The 300 ms sleep gives it time to start listening before the scene asks for the
            // promotion.
            serverThread = new Thread(() => server::Program.Main(new[] { Play.ServerPort.ToString() })) { IsBackground = true };
            serverThread.Start();
            Thread.Sleep(300);
        }
        using var play = Play.Returning();
        WaitForTheServer(play, () => CrossPromotionHandler.CrosspromoLoaded);
        play.Run("wait 1");
        CrossPromotionResult result = CrossPromotionHandler.Result;
        Assert.NotEqual(Application.identifier, result.appBundleId);
        Assert.Equal(result.appName, Play.Text("MenuScreen/CrossPromotion/Button/AppName"));
        Assert.True(PlayerPrefs.HasKey(result.appBundleId + "-icon-1"));
        play.Run("click MenuScreen/CrossPromotion/Button");
        WaitForTheServer(play, () => Play.Printed("[url] " + result.appUrl));
        Assert.True(Play.Printed("[url] " + result.appUrl));
    }
}
