/*
 * Checks the rules the jobs rest on by calling the classes directly, mostly inside a returning
 * player's scene. It covers encryption round trips, points turning into level and mass, best-score
 * bookkeeping, the rate popup and ad gates, steering vectors and camera visibility. Each test sets
 * a few values, calls a method and asserts, without clicking through screens.
 */
using System;
using UnityEngine;
using Xunit;

// The rules the jobs rest on.
public class RuleTests
{
    /// <summary>
    /// A text encrypted with the built-in key or a given key decrypts with the same key. The two
    /// keys give different ciphers, and a wrong key yields the string keyError rather than an
    /// exception. Encrypting an empty string throws ArgumentNullException.
    /// </summary>
    [Fact]
    public void SecurityRoundTripsWithTheBuiltInOrAGivenKeyAndAnswersAWrongKey()
    {
        string cipher = Security.EncryptStringAES("{\"a\":1}");
        Assert.Equal("{\"a\":1}", Security.DecryptStringAES(cipher));
        const string key = "0123456789abcdef0123456789abcdef";
        string other = Security.EncryptStringAES("hello", key);
        Assert.NotEqual(Security.EncryptStringAES("hello"), other);
        Assert.Equal("hello", Security.DecryptStringAES(other, key));
        Assert.Equal("keyError", Security.DecryptStringAES(other));
        Assert.Throws<ArgumentNullException>(() => Security.EncryptStringAES(""));
    }

    /// <summary>
    /// From 350 points the unit climbs two levels at once to level 3 with 50 left. From 300 it
    /// still reaches level 3 but holds mass 14, which the test name calls the minimum mass. With 99
    /// it stays at level 1. GetMass(3, 50) is 450, and GetMass(1, 16.7f) gives the whole number 16.
    /// </summary>
    [Fact]
    public void UnitMassLevelsUpSeveralLevelsAtOnceAndKeepsTheMinimumMass()
    {
        using var play = Play.Returning();
        Unit unit = GameManager.Instance.Units[1];
        unit.InitializeWithPoint(1, "A", Vector2.zero, Vector2.zero, 0, Color.white, Color.white, 0, 350);
        Assert.Equal(3, unit.Level);
        Assert.Equal(50, unit.Mass);
        unit.InitializeWithPoint(1, "A", Vector2.zero, Vector2.zero, 0, Color.white, Color.white, 0, 300);
        Assert.Equal(3, unit.Level);
        Assert.Equal(14, unit.Mass);
        unit.InitializeWithPoint(1, "A", Vector2.zero, Vector2.zero, 0, Color.white, Color.white, 0, 99);
        Assert.Equal(1, unit.Level);
        Assert.Equal(99, unit.Mass);
        Assert.Equal(450, GameManager.Instance.GetMass(3, 50));
        Assert.Equal(16, GameManager.Instance.GetMass(1, 16.7f));
    }

    /// <summary>
    /// Each Last setter updates its best. Scores 30 then 20 keep 30, levels 4 then 3 keep 4, and
    /// ranks 12 then 40 keep 12, since a lower rank is better.
    /// </summary>
    [Fact]
    public void ScoresKeepTheBestOfEachPairAndTheLowestRank()
    {
        using var play = Play.Returning();
        ScoreManager.LastScore = 30;
        ScoreManager.LastScore = 20;
        Assert.Equal(30, ScoreManager.BestScore);
        ScoreManager.LastKill = 2;
        ScoreManager.LastLevel = 4;
        ScoreManager.LastLevel = 3;
        Assert.Equal(2, ScoreManager.BestKill);
        Assert.Equal(4, ScoreManager.BestLevel);
        ScoreManager.LastRank = 12;
        ScoreManager.LastRank = 40;
        Assert.Equal(12, ScoreManager.BestRank);
        ScoreManager.LastSurviveTime = 5;
        Assert.Equal(5, ScoreManager.BestSurviveTime);
    }

    /// <summary>
    /// With one session, 61 seconds of play allows the popup and 59 does not. Under Remind it needs
    /// both a past RemindDate and a RateSessionCount below 0. Ignore never allows it.
    /// </summary>
    [Fact]
    public void RatePopupShowsOnNoneOrRemindOnAnotherDayOnly()
    {
        using var play = Play.Returning(("AppSessionCount", 1));
        RatePopup rate = RatePopup.instance;
        Assert.True(rate.CanShowRate(61));
        Assert.False(rate.CanShowRate(59));
        PlayerPrefs.SetString("RateStatus", "Remind");
        rate.RateSessionCount = -10;
        Assert.False(rate.CanShowRate(61));
        rate.RemindDate = "1/1/2000";
        Assert.True(rate.CanShowRate(61));
        rate.RateSessionCount = 0;
        Assert.False(rate.CanShowRate(61));
        PlayerPrefs.SetString("RateStatus", "Ignore");
        rate.RateSessionCount = -10;
        Assert.False(rate.CanShowRate(61));
    }

    /// <summary>
    /// The interstitial loads within 5.1 seconds but may not show until 25 more have passed. Even
    /// then, an argument of 10 is refused while 60 passes. A rewarded ad just finished and reloaded
    /// is loaded but may not show yet.
    /// </summary>
    [Fact]
    public void AdsCanShowOnlyWhenLoadedAndTheirWaitsHavePassed()
    {
        using var play = Play.Returning();
        play.Run("wait 5.1");
        Assert.True(AdManager.Instance.IsInterstitialAdLoaded());
        Assert.False(AdManager.Instance.CanShowInterstitialAd(60));
        play.Run("wait 25");
        Assert.False(AdManager.Instance.CanShowInterstitialAd(10));
        Assert.True(AdManager.Instance.CanShowInterstitialAd(60));
        play.Run("click MenuScreen/PlayButton", "wait 3.1");
        Assert.True(AdManager.Instance.CanShowRewardedAd());
        AdManager.Instance.ShowRewardedAd();
        play.Run("ad finish");
        AdManager.Instance.StartRewardedRequestRoutine();
        play.Run("wait 3.1");
        Assert.True(AdManager.Instance.IsRewardedAdLoaded());
        Assert.False(AdManager.Instance.CanShowRewardedAd());
    }

    [Fact]
    public void SteeringBehavioursPointTheRightWay()
    {
        using var play = Play.Returning();
        Vector2 right = new Vector2(1, 0), up = new Vector2(0, 1);
        // (-2, 2) equals (0, 2), the direction to (0, 10) scaled by 2, minus right scaled by 2.
        // Flee mirrors the first part to give (-2, -2).
        Assert.Equal(new Vector2(-2, 2), Steering.Seek(right, new Vector2(0, 10), Vector2.zero, 2));
        Assert.Equal(new Vector2(-2, -2), Steering.Flee(right, new Vector2(0, 10), Vector2.zero, 2));
        // (-1, -1) equals (-1, 0), the way from (5, 0) to the centre, minus up.
        Assert.Equal(new Vector2(-1, -1), Steering.SeekTheCenterOfTheMap(up, new Vector2(5, 0), 1));
        Assert.True(Steering.Pursuit(up, new Vector2(10, 0), Vector2.zero, 1, 1, up).x > 0);
        Assert.True(Steering.Evade(up, new Vector2(10, 0), Vector2.zero, 1, up, 1).x < 0);
        Vector2 displacement = Vector2.zero;
        Vector2 wander = Steering.Wander(right, 2, 1, 30, ref displacement);
        // Wander's result lies within radius 1 of right scaled by 2. After three more calls with
        // radius 2, the shared displacement has length 2.
        Assert.InRange((wander - right * 2).magnitude, 0, 1.0001f);
        for (int i = 0; i < 3; i++)
            Steering.Wander(right, 2, 2, 30, ref displacement);
        Assert.Equal(2, displacement.magnitude, 3);
        var obstacle = Play.Find("Collectibles/Collectible0").GetComponent<CircleCollider2D>();
        Vector2 near = (Vector2)obstacle.transform.position + new Vector2(1, 0);
        // The obstacle lies to the left of the point, so the push has positive x. A null obstacle
        // gives zero.
        Assert.True(Steering.AvoidCollision(obstacle, up, 1, near).x > 0);
        Assert.Equal(Vector2.zero, Steering.AvoidCollision(null, up, 1, near));
        // At the origin no border force applies, while at x = 60 the force points back with
        // negative x.
        Assert.Equal(Vector2.zero, Steering.RunAwayFromBorder(up, Vector2.zero, 1));
        Assert.True(Steering.RunAwayFromBorder(up, new Vector2(60, 0), 1).x < 0);
        var perception = GameManager.Instance.Units[1].gameObject;
        var p = perception.AddComponent<Perception>();
        p.Collider = perception.GetComponent<CircleCollider2D>();
        p.Rigidbody = perception.GetComponent<Rigidbody2D>();
        // DisablePhysics turns off both the collider and the rigidbody simulation, and
        // EnablePhysics restores both.
        p.DisablePhysics();
        Assert.False(p.Collider.enabled || p.Rigidbody.simulated);
        p.EnablePhysics();
        Assert.True(p.Collider.enabled && p.Rigidbody.simulated);
    }

    [Fact]
    public void CameraAnswersWhetherAPointIsInsideItsViewOrLod()
    {
        using var play = Play.Returning();
        FollowingCamera camera = FollowingCamera.instance;
        Vector3 at = camera.transform.position;
        float height = Camera.main.orthographicSize * 2;
        // The LOD reaches beyond 1.2 screen heights but not 3, while LOD0 reaches 0.8 but not 1.2.
        // The two-argument IsInsideOfCamera2D takes the camera's position explicitly. After
        // OrthographicBounds, the one-argument form contains the camera's own position.
        Assert.True(camera.IsInsideOfLOD(at + new Vector3(height * 1.2f, 0, 0)));
        Assert.False(camera.IsInsideOfLOD(at + new Vector3(height * 3, 0, 0)));
        Assert.True(camera.IsInsideOfLOD0(at + new Vector3(height * 0.8f, 0, 0)));
        Assert.False(camera.IsInsideOfLOD0(at + new Vector3(height * 1.2f, 0, 0)));
        Assert.True(camera.IsInsideOfCamera2D(new Vector3(1, 1, 0), Vector3.zero));
        Assert.False(camera.IsInsideOfCamera2D(new Vector3(0, height * 0.8f, 0), Vector3.zero));
        camera.OrthographicBounds();
        Assert.True(camera.IsInsideOfCamera2D(at));
    }
}
