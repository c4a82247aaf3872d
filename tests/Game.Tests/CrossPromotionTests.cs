extern alias server;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

public class CrossPromotionTests
{
    static Thread serverThread;

    [Fact]
    public void PromotedAppComesFromTheServerAndAClickOpensItsPage()
    {
        if (serverThread == null)
        {
            serverThread = new Thread(() => server::Program.Main(new[] { Play.ServerPort.ToString() })) { IsBackground = true };
            serverThread.Start();
            Thread.Sleep(300);
        }
        using var play = Play.Returning();
        var clock = Stopwatch.StartNew();
        while (!CrossPromotionHandler.CrosspromoLoaded && clock.ElapsedMilliseconds < 4000)
        {
            play.Run("wait 0.05");
            Thread.Sleep(20);
        }
        play.Run("wait 1");
        CrossPromotionResult result = CrossPromotionHandler.Result;
        Assert.NotEqual(Application.identifier, result.appBundleId);
        Assert.Equal(result.appName, Play.Text("MenuScreen/CrossPromotion/Button/AppName"));
        Assert.True(PlayerPrefs.HasKey(result.appBundleId + "-icon-1"));
        play.Run("click MenuScreen/CrossPromotion/Button");
        clock.Restart();
        while (!Play.Printed("[url] " + result.appUrl) && clock.ElapsedMilliseconds < 4000)
        {
            play.Run("wait 0.05");
            Thread.Sleep(20);
        }
        Assert.True(Play.Printed("[url] " + result.appUrl));
    }
}
