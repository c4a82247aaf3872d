/*
 * Plays each job through a fresh scene built by Play with chosen PlayerPrefs. Each test sends text
 * commands such as click, drag, wait, ad finish and notify, then checks the current screen, UI
 * texts, stored prefs and the lines the host printed. The helpers chain common steps: PlaceBot
 * turns the unit at index 1 into a placed opponent, while DieAtLevel and PlayAGame end a game by
 * leaving the arena. The waits after them let the death and menu transitions finish before the
 * next command. State lives in static singletons such as GameManager.Instance, so each test relies
 * on Play's constructor unloading and rebuilding the scene rather than on cleanup of its own.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One short test a job of ../shared/JOBS.md, through the host's scene and commands.
public class JobTests
{
    /// <summary>
    /// With no PlayerPrefs at all, the player lands on the first screen with one session counted,
    /// and the ad, Facebook and push managers print their start lines. The second Play, built as a
    /// returning player, lands on the menu instead.
    /// </summary>
    [Fact]
    public void StartShowsTheFirstScreenToANewPlayerAndStartsEveryManager()
    {
        using (new Play())
        {
            Assert.Equal(UIScreenType.First, Play.Screen);
            Assert.Equal(1, Utils.instance.SessionCount);
            Assert.True(Play.Printed("[ads] started"));
            Assert.True(Play.Printed("[facebook] activate app"));
            Assert.True(Play.Printed("[push] init"));
        }
        using (Play.Returning())
            Assert.Equal(UIScreenType.Menu, Play.Screen);
    }

    /// <summary>
    /// For a new player, the tutorial's close button reads Start Game, and closing it starts a game
    /// with a live player rather than returning to a menu.
    /// </summary>
    [Fact]
    public void FirstScreenPlayOpensTheTutorialWhoseStartGameStartsAGame()
    {
        using var play = new Play();
        play.Run("click FirstScreen/PlayButton");
        Assert.Equal(UIScreenType.Tutorial, Play.Screen);
        Assert.Equal("Start Game", Play.Text("TutorialScreen/CloseButton/Text"));
        play.Run("click TutorialScreen/CloseButton");
        Assert.Equal(UIScreenType.Game, Play.Screen);
        Assert.True(Play.Player.IsAlive);
    }

    /// <summary>
    /// Only BestSurviveTime is stored and TutorialShowed is absent, yet the test expects the menu's
    /// tutorial button to work. One second in, the progress slider has moved and TutorialShowed is
    /// saved as 1. Closing returns to the menu instead of starting a game.
    /// </summary>
    [Fact]
    public void TutorialFromTheMenuPlaysAndClosesBackToTheMenu()
    {
        using var play = new Play(("BestSurviveTime", 1f));
        play.Run("click MenuScreen/TutorialButton", "wait 1");
        Assert.True(Play.Find("TutorialScreen/Progress").GetComponent<Slider>().value > 0);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialShowed"));
        play.Run("click TutorialScreen/CloseButton");
        Assert.Equal(UIScreenType.Menu, Play.Screen);
    }

    /// <summary>
    /// Stored best values appear on the menu as plain numbers: 120, 3 and 5. The typed name reaches
    /// the player after Play and one second, the player is listed among GameManager's units, and
    /// the Play button logs its analytics event.
    /// </summary>
    [Fact]
    public void MenuTakesTheNameShowsTheBestAndPlayStartsAGame()
    {
        using var play = Play.Returning(("BestScore", 120), ("BestKill", 3), ("BestLevel", 5));
        Assert.Equal("120", Play.Text("MenuScreen/BestScore"));
        Assert.Equal("3", Play.Text("MenuScreen/BestKill"));
        Assert.Equal("5", Play.Text("MenuScreen/BestLevel"));
        play.Run("type MenuScreen/NameInput Ada", "click MenuScreen/PlayButton", "wait 1");
        Assert.Equal(UIScreenType.Game, Play.Screen);
        Assert.Equal("Ada", Play.Player.name);
        Assert.Contains(Play.Player, GameManager.Instance.Units);
        Assert.True(Play.Printed("[analytics] UI_Button_Play"));
    }

    /// <summary>
    /// The static stick steers the player in two drags, the second with another finger. After a
    /// death back to the menu, the toggle switches to the dynamic joystick, which appears where the
    /// finger first touches.
    /// </summary>
    [Fact]
    public void StaticJoystickTurnsThePlayerAndTheToggleChoosesTheDynamicOne()
    {
        using var play = Play.Returning();
        play.Run("click MenuScreen/PlayButton", "drag GameScreen/StaticController/Stick 250 350", "wait 0.5");
        Assert.Equal(new Vector2(0, 1), Play.Player.MoveDirection);
        play.Run("lift", "wait 0.1");
        // This drag calls Engine.Drag directly so it can pass finger 1. It checks that a second
        // finger also moves the static stick after the first one has lifted.
        Engine.Drag(Play.Find("GameScreen/StaticController/Stick"), new Vector2(350, 250), finger: 1);
        play.Run("wait 0.5");
        Assert.Equal(new Vector2(1, 0), Play.Player.MoveDirection);
        play.Run("lift");
        // LeaveArena plus 3.5 seconds ends the game, so the menu and its controller toggle are
        // back.
        play.LeaveArena();
        play.Run("wait 3.5");
        Assert.Equal("STATIC", Play.Text("MenuScreen/ControllerToggle/Text"));
        play.Run("click MenuScreen/ControllerToggle");
        Assert.Equal("DYNAMIC", Play.Text("MenuScreen/ControllerToggle/Text"));
        Assert.True(Play.Printed("[analytics] UI_Toggle_SwitchController_Dynamic"));
        // After a played game, the Play button opens the start offer first, as
        // StartOfferCloseStartsNormally shows, so its close button has to be clicked to reach the
        // game.
        play.Run("click MenuScreen/PlayButton", "click StartOfferScreen/CloseButton");
        Assert.False(Play.Active("GameScreen/StaticController"));
        // The first drag places the joystick at (600, 300). Pulling to (500, 300) is 100 to the
        // left with no vertical change, so MoveDirection becomes (-1, 0).
        play.Run("drag GameScreen/DynamicController/Field 600 300", "drag GameScreen/DynamicController/Field 500 300", "wait 0.2");
        Assert.Equal(new Vector3(600, 300, 0), Play.Find("GameScreen/DynamicController/Joystick").transform.position);
        Assert.Equal(new Vector2(-1, 0), Play.Player.MoveDirection);
    }

    /// <summary>
    /// Holding Boost for one second sets the speed to UnitBoostedSpeed and leaves the bar between
    /// 0.6 and 0.7. Releasing it brings back UnitSpeed within 0.1 seconds.
    /// </summary>
    [Fact]
    public void BoostSpeedsThePlayerAndDrainsTheBar()
    {
        using var play = Play.Returning();
        play.Run("click MenuScreen/PlayButton", "press GameScreen/BoostButton", "wait 1");
        Assert.Equal(Values.Instance.UnitBoostedSpeed, Play.Player.Speed);
        float bar = Play.Find("GameScreen/BoostBar").GetComponent<Slider>().value;
        Assert.InRange(bar, 0.6f, 0.7f);
        play.Run("release GameScreen/BoostButton", "wait 0.1");
        Assert.Equal(Values.Instance.UnitSpeed, Play.Player.Speed);
    }

    /// <summary>
    /// The test relies on the 95 given to StartGame being close enough to the next level that one
    /// collectible lifts the player to level 2 with 7 points.
    /// </summary>
    [Fact]
    public void EatingACollectibleGrowsTheDotAndLevelsItUp()
    {
        using var play = Play.Returning();
        GameManager.Instance.StartGame(1, 95f);
        play.Run("wait 0.1");
        var collectible = Play.Find("Collectibles/Collectible0").GetComponent<Collectible>();
        // The collectible is put half a unit ahead along the move direction, so the moving player
        // runs into it during the next half second.
        Vector2 ahead = Play.Player.Position + Play.Player.MoveDirection * 0.5f;
        collectible.transform.position = ahead;
        play.Run("wait 0.5");
        Assert.Equal(2, Play.Player.Level);
        Assert.Equal(7, Play.Player.Point);
        Assert.Equal("Show", Play.Find("GameScreen/LevelUp").GetComponent<Animator>().State);
        Assert.True(Play.Find("GameScreen/ExperienceBar/Bar").GetComponent<Slider>().value < 0.2f);
        // At level 2 the camera is expected to have zoomed out by two zoom factors from its
        // initial size, compared to two decimal places.
        Assert.Equal(Values.Instance.InitialCameraSize + 2 * Values.Instance.CameraZoomFactor, Camera.main.orthographicSize, 2);
        // The eaten collectible has been moved away from the spot and its collider is enabled
        // again, so it is reused rather than removed.
        Assert.NotEqual(ahead, (Vector2)collectible.transform.position);
        Assert.True(collectible.GetComponent<CircleCollider2D>().enabled);
    }

    /// <summary>
    /// Reuses the unit at index 1 as a placed opponent, set at the given offset from the player
    /// with zero velocity and white colours. The last argument is taken as total points, which
    /// RuleTests shows turning into level and leftover mass.
    /// </summary>
    static Unit PlaceBot(string name, int mass, Vector2 offset)
    {
        Unit bot = GameManager.Instance.Units[1];
        bot.InitializeWithPoint(1, name, Play.Player.Position + offset, Vector2.zero, 0, Color.white, Color.white, 10, mass);
        return bot;
    }

    /// <summary>
    /// A 5-point bot placed 0.6 ahead is eaten within 0.1 seconds. It dies, the kill count becomes
    /// 1, and the notifier names it with +5 points. Two seconds later the bot is alive again,
    /// outside the camera's LOD area.
    /// </summary>
    [Fact]
    public void EatingASmallerDotKillsItForPointsAndItRespawnsAway()
    {
        using var play = Play.Returning();
        play.Run("click MenuScreen/PlayButton", "wait 1");
        Unit bot = PlaceBot("Victim", 5, Play.Player.MoveDirection * 0.6f);
        play.Run("wait 0.1");
        Assert.False(bot.IsAlive);
        Assert.Equal(1, Play.Player.KillCount);
        Assert.Equal("You won +5 points for killing 'Victim'!", Play.Text("Notifier/Label"));
        play.Run("wait 2");
        Assert.True(bot.IsAlive);
        Assert.False(FollowingCamera.instance.IsInsideOfLOD(bot.Position));
    }

    /// <summary>
    /// (80, 80) is outside the arena, and one second later the countdown reads 4.0 sec. Coming back
    /// to the origin hides it, and LeaveArena's 5.2 seconds let it run out, which counts as a
    /// self-kill.
    /// </summary>
    [Fact]
    public void LeavingTheArenaCountsDownAndKillsThePlayer()
    {
        using var play = Play.Returning();
        play.Run("click MenuScreen/PlayButton");
        Play.Player.SetPosition(new Vector2(80, 80));
        play.Run("wait 1");
        Assert.True(Play.Active("GameScreen/CountDown"));
        Assert.Equal("4.0 sec.", Play.Text("GameScreen/CountDown/Text"));
        Play.Player.SetPosition(Vector2.zero);
        play.Run("wait 0.1");
        Assert.False(Play.Active("GameScreen/CountDown"));
        play.LeaveArena();
        Assert.StartsWith("You killed yourself!", Play.Text("DieAnimation/Message"));
    }

    /// <summary>
    /// Row1 is checked against the unit with the highest level, ties broken by mass, with its name
    /// cut to 8 characters. A ten-letter name, for example, shows its first eight.
    /// </summary>
    [Fact]
    public void ScoreBoardListsTheTopDotsAndThePlayer()
    {
        using var play = Play.Returning();
        play.Run("click MenuScreen/PlayButton", "wait 1");
        var top = GameManager.Instance.Units.OrderByDescending(u => u.Level).ThenByDescending(u => u.Mass).First();
        Assert.Equal(top.name.Length > 8 ? top.name.Substring(0, 8) : top.name, Play.Text("GameScreen/ScoreBoard/Row1/Name"));
        Assert.Equal(top.Level.ToString(), Play.Text("GameScreen/ScoreBoard/Row1/Level"));
        Assert.Equal("Level : 1", Play.Text("GameScreen/ScoreBoard/PlayerLevel"));
        Assert.Equal(Play.Player.Point.ToString(), Play.Text("GameScreen/ScoreBoard/PlayerScore"));
    }

    /// <summary>
    /// The prefs start with two total kills. Eating the 5-point victim makes it 3, and a 5000-point
    /// bot placed on the player then kills it. The score before death becomes both last and best,
    /// since no best was stored, and it also reaches the local social leaderboard. Three seconds
    /// later the menu is back.
    /// </summary>
    [Fact]
    public void DeathShowsTheMessageSavesTheScoresAndOpensTheMenu()
    {
        using var play = Play.Returning(("Logedin", 1), ("TotalKillCount", 2));
        play.Run("click MenuScreen/PlayButton", "wait 1");
        PlaceBot("Victim", 5, Play.Player.MoveDirection * 0.6f);
        play.Run("wait 0.3");
        int point = Play.Player.Point;
        PlaceBot("Giant", 5000, Vector2.zero);
        play.Run("wait 0.2");
        Assert.Equal(string.Format("Giant killed you!\nYour level was 1.\nYour score was {0}.", point), Play.Text("DieAnimation/Message"));
        Assert.Equal(point, ScoreManager.LastScore);
        Assert.Equal(point, ScoreManager.BestScore);
        Assert.Equal(3, ScoreManager.TotalKillCount);
        Assert.Equal(point, ((UnityEngine.SocialPlatforms.Local)Social.Active).Scores["YOUR_SCORE_LEADERBOARD_ID"]);
        play.Run("wait 3");
        Assert.Equal(UIScreenType.Menu, Play.Screen);
    }

    /// <summary>
    /// Starts a game straight through GameManager at the given level, skipping the menu and start
    /// offer. It plays 3.5 seconds and then leaves the arena. At levels 4 and 5 the tests expect
    /// the revive screen right after.
    /// </summary>
    static void DieAtLevel(Play play, int level)
    {
        GameManager.Instance.StartGame(level, 10f);
        play.Run("wait 3.5");
        play.LeaveArena();
    }

    /// <summary>
    /// Finishing the rewarded ad on the revive screen resumes the game with level 5 and the same
    /// score. Mass comes back at most one below the saved LastMass.
    /// </summary>
    [Fact]
    public void ReviveWithAFinishedAdKeepsScoreAndLevel()
    {
        using var play = Play.Returning();
        DieAtLevel(play, 5);
        Assert.Equal(UIScreenType.Revive, Play.Screen);
        int score = ScoreManager.LastScore;
        Assert.Equal(string.Format("Keep your score {0} and \nLevel 5 by watching a video", score), Play.Text("ReviveScreen/Message"));
        play.Run("click ReviveScreen/WatchButton", "ad finish");
        Assert.Equal(UIScreenType.Game, Play.Screen);
        Assert.Equal(5, Play.Player.Level);
        Assert.InRange(Play.Player.Mass, ScoreManager.LastMass - 1, ScoreManager.LastMass);
        Assert.Equal(score, Play.Player.Point);
    }

    /// <summary>
    /// Closing the ad early shows a notice and goes to the dead screen, and so does the close
    /// button. Doing nothing for six seconds expires the offer, hides the watch button and relabels
    /// close.
    /// </summary>
    [Fact]
    public void ReviveEndsTheGameOnAClosedAdOrNoThanksAndTheOfferExpires()
    {
        using var play = Play.Returning();
        DieAtLevel(play, 5);
        play.Run("click ReviveScreen/WatchButton", "ad close");
        Assert.Equal("You should finish the ad to revive!", Play.Text("Notifier/Label"));
        Assert.Equal(UIScreenType.Dead, Play.Screen);
        // 3.1 seconds let the dead screen pass before the next game starts.
        play.Run("wait 3.1");
        DieAtLevel(play, 4);
        play.Run("click ReviveScreen/CloseButton");
        Assert.Equal(UIScreenType.Dead, Play.Screen);
        play.Run("wait 3.1");
        DieAtLevel(play, 4);
        play.Run("wait 6");
        Assert.True(Play.Active("ReviveScreen/OfferExpired"));
        Assert.False(Play.Active("ReviveScreen/WatchButton"));
        Assert.Equal("Close", Play.Text("ReviveScreen/CloseButton/Text"));
    }

    /// <summary>
    /// Plays one short game from the menu, leaves the arena, and allows 3.1 seconds for the death
    /// screens. The tests after it expect the menu, a start offer, a popup or an interstitial.
    /// </summary>
    static void PlayAGame(Play play)
    {
        play.Run("click MenuScreen/PlayButton", "wait 3.5");
        play.LeaveArena();
        play.Run("wait 3.1");
    }

    /// <summary>
    /// After one played game, Play opens the start offer with a level from 4 to 6, and finishing
    /// its ad starts the game at exactly that level.
    /// </summary>
    [Fact]
    public void StartOfferGivesABiggerStartForAFinishedAd()
    {
        using var play = Play.Returning();
        PlayAGame(play);
        play.Run("click MenuScreen/PlayButton");
        Assert.Equal(UIScreenType.StartOffer, Play.Screen);
        int level = int.Parse(Play.Text("StartOfferScreen/Level"));
        Assert.InRange(level, 4, 6);
        play.Run("click StartOfferScreen/WatchButton", "ad finish");
        Assert.Equal(UIScreenType.Game, Play.Screen);
        Assert.Equal(level, Play.Player.Level);
    }

    /// <summary>
    /// Closing the start offer starts at level 1 and logs the close event.
    /// </summary>
    [Fact]
    public void StartOfferCloseStartsNormally()
    {
        using var play = Play.Returning();
        PlayAGame(play);
        play.Run("click MenuScreen/PlayButton", "click StartOfferScreen/CloseButton");
        Assert.Equal(UIScreenType.Game, Play.Screen);
        Assert.Equal(1, Play.Player.Level);
        Assert.True(Play.Printed("[analytics] UI_Button_Close_StartBigger"));
    }

    /// <summary>
    /// One Next on the colour list makes SelectedColorIndex 2, and the outline is checked against
    /// Values.Instance.Colors[3]. With zero kills the Reaper shows 0/50. Selecting the Multiple
    /// item and pressing Next sets item 1 and skin 2 and moves the Selected marker, and the next
    /// game's player uses skin 2's sprite.
    /// </summary>
    [Fact]
    public void SkinsScreenSelectsASkinForTheNextGame()
    {
        using var play = Play.Returning();
        play.Run("click MenuScreen/SkinsButton");
        Assert.Equal(UIScreenType.Skins, Play.Screen);
        play.Run("click SkinsScreen/Items/Color/Next");
        Assert.Equal(2, GameManager.Instance.SelectedColorIndex);
        Assert.Equal(Values.Instance.Colors[3], Play.Find("SkinsScreen/Items/Color/Outline").GetComponent<Image>().color);
        Assert.True(Play.Active("SkinsScreen/Items/Hunter/Condition"));
        Assert.Equal("Make 5 Kills in a single game to unlock!", Play.Text("SkinsScreen/Items/Hunter/Condition/Text"));
        Assert.Equal("0/50", Play.Text("SkinsScreen/Items/Reaper/Condition/Remaining"));
        play.Run("click SkinsScreen/Items/Multiple/SelectButton", "click SkinsScreen/Items/Multiple/Next");
        Assert.Equal(1, GameManager.Instance.SelectedItemIndex);
        Assert.Equal(2, GameManager.Instance.SelectedSkinIndex);
        Assert.True(Play.Active("SkinsScreen/Items/Multiple/Selected"));
        Assert.False(Play.Active("SkinsScreen/Items/Color/Selected"));
        play.Run("click SkinsScreen/PlayButton");
        Assert.Same(GameManager.Instance.SkinStore.Skins[2].skinSprite, Play.Player.Skin.sprite);
    }

    /// <summary>
    /// The Twitter open button prints its URL, saves Skin_Twitter as 1 after a second and shows the
    /// congrats screen. Going back through the skins screen leaves SelectedSkinIndex at 10.
    /// </summary>
    [Fact]
    public void ShareableSkinOpensByVisitingThePage()
    {
        using var play = Play.Returning();
        play.Run("click MenuScreen/SkinsButton", "click SkinsScreen/Items/Twitter/OpenButton", "wait 1");
        Assert.True(Play.Printed("[url] twitter://user?screen_name=examplegame"));
        Assert.Equal(1, PlayerPrefs.GetInt("Skin_Twitter"));
        Assert.Equal(UIScreenType.Congrats, Play.Screen);
        play.Run("click CongratsScreen/CloseButton", "click MenuScreen/SkinsButton", "click SkinsScreen/CloseButton");
        Assert.Equal(UIScreenType.Menu, Play.Screen);
        Assert.Equal(10, GameManager.Instance.SelectedSkinIndex);
    }

    /// <summary>
    /// With 50 total kills stored, dying at level 10 and declining revive unlocks two condition
    /// skins. Each gets its own congrats screen, skin 6 first and then skin 8, each with a
    /// different share text. The last close returns to the menu.
    /// </summary>
    [Fact]
    public void ConditionSkinsUnlockAfterAGameAndTheCongratsScreenSharesEach()
    {
        using var play = Play.Returning(("TotalKillCount", 50));
        DieAtLevel(play, 10);
        play.Run("click ReviveScreen/CloseButton", "wait 3.1");
        Assert.Equal(UIScreenType.Congrats, Play.Screen);
        var skins = GameManager.Instance.SkinStore.Skins;
        Assert.Same(skins[6].skinSprite.texture, Play.Find("CongratsScreen/SkinImage").GetComponent<RawImage>().texture);
        play.Run("click CongratsScreen/FacebookButton", "click CongratsScreen/CloseButton");
        Assert.True(Play.Printed("[share] facebook: Hey! Check out #dotzio. I've got a new skin!"));
        Assert.Same(skins[8].skinSprite.texture, Play.Find("CongratsScreen/SkinImage").GetComponent<RawImage>().texture);
        play.Run("click CongratsScreen/TwitterButton", "click CongratsScreen/CloseButton");
        Assert.True(Play.Printed("[share] twitter: Hey! Check out #dotzio."));
        Assert.Equal(UIScreenType.Menu, Play.Screen);
        Assert.Equal(1, PlayerPrefs.GetInt("Skin_Veteran"));
        Assert.Equal(1, PlayerPrefs.GetInt("Skin_Reaper"));
    }

    /// <summary>
    /// Right after Play, the screenshot button is not on screen yet. After 5.5 seconds it captures
    /// a 1920-wide image with the logo, and after death the screenshot screen offers to tweet it
    /// with the image attached.
    /// </summary>
    [Fact]
    public void ScreenshotIsTakenInGameAndTweetedAfterDeath()
    {
        using var play = Play.Returning();
        play.Run("click MenuScreen/PlayButton", "click GameScreen/ScreenshotButton");
        Assert.True(Play.Printed("not on screen: GameScreen/ScreenshotButton"));
        play.Run("wait 5.5", "click GameScreen/ScreenshotButton");
        Assert.Equal(1920, CaptureScreenshot.instance.ScreenshotWithLogoTexture.width);
        play.LeaveArena();
        play.Run("wait 3.1");
        Assert.Equal(UIScreenType.Screenshot, Play.Screen);
        play.Run("click ScreenshotScreen/TweetButton");
        Assert.True(Play.Printed("[share] twitter: Hey! Look at that awesome screenshot from #dotzio !"));
        Assert.True(Play.Printed("[share] image "));
        play.Run("click ScreenshotScreen/CloseButton");
        Assert.Equal(UIScreenType.Menu, Play.Screen);
    }

    /// <summary>
    /// MinGameTime is lowered to 1 so a short game counts for the rate popup. Later hides the panel
    /// within 1.1 seconds and stores Remind. The menu's rate button then opens the store, stores
    /// Showed and hides itself.
    /// </summary>
    [Fact]
    public void RatePopupAfterAGameLaterRemindsFromTheMenu()
    {
        using var play = Play.Returning(("AppSessionCount", 1));
        Values.Instance.rate.MinGameTime = 1;
        PlayAGame(play);
        Assert.True(Play.Active("RatePopup/Panel"));
        play.Run("click RatePopup/Panel/LaterButton", "wait 1.1");
        Assert.False(Play.Active("RatePopup/Panel"));
        Assert.Equal("Remind", PlayerPrefs.GetString("RateStatus"));
        play.Run("click MenuScreen/RateButton");
        Assert.True(Play.Printed("[url] market://details?id=com.example.dots"));
        Assert.Equal("Showed", PlayerPrefs.GetString("RateStatus"));
        Assert.False(Play.Active("MenuScreen/RateButton"));
    }

    /// <summary>
    /// The private waits are set through Engine.Set so that a single short game triggers an
    /// interstitial. While the ad shows, the menu's Play button is refused as not interactable.
    /// After the ad finishes and three seconds pass, the OK event is logged and Play leaves the
    /// menu.
    /// </summary>
    [Fact]
    public void InterstitialAfterAGameAndTheMenuWaits()
    {
        using var play = Play.Returning();
        Engine.Set(AdManager.Instance, "interstitialWaitTime", 5f);
        Engine.Set(AdManager.Instance, "interstitialMinPlayTime", 1f);
        PlayAGame(play);
        Assert.True(Play.Printed("[ads] interstitial showing"));
        play.Run("click MenuScreen/PlayButton");
        Assert.True(Play.Printed("refused: MenuScreen/PlayButton is not interactable"));
        play.Run("ad finish", "wait 3");
        Assert.True(Play.Printed("[analytics] AD_INT_SHOW_standin_OK"));
        play.Run("click MenuScreen/PlayButton");
        Assert.NotEqual(UIScreenType.Menu, Play.Screen);
    }

    /// <summary>
    /// A second AdManager is added and no engine error may follow, as Play.Dispose asserts. The
    /// interstitial fills after 5.1 seconds and times out within 240 more, while the rewarded video
    /// is requested only once a game is under way.
    /// </summary>
    [Fact]
    public void AdsAreRequestedAtTheirIntervalsAndTimeOut()
    {
        using var play = Play.Returning();
        new GameObject("SecondAdManager").AddComponent<AdManager>();
        play.Run("wait 5.1");
        Assert.True(Play.Printed("[analytics] AD_INT_REQ_FILLED_standin"));
        Assert.False(Play.Printed("[ads] rewarded video requested"));
        play.Run("wait 240");
        Assert.True(Play.Printed("[analytics] AD_INT_TIMEOUT_standin"));
        play.Run("click MenuScreen/PlayButton", "wait 3.1");
        Assert.True(AdManager.Instance.IsRewardedAdLoaded());
        AdManager.Instance.ShowBannerAd();
        play.Run("wait 0.1");
        Assert.True(Play.Printed("[ads] banner shown"));
        AdManager.Instance.HideBannerAd();
        Assert.True(Play.Printed("[ads] banner hidden"));
    }

    /// <summary>
    /// APP_LINK is set before the scene starts so startup sees a deep link. The play ends inside
    /// the try, before finally clears the variable for later tests.
    /// </summary>
    [Fact]
    public void AnalyticsGetsAppLinksAndFacebookAppEvents()
    {
        Environment.SetEnvironmentVariable("APP_LINK", "https://example.com/open");
        try
        {
            using var play = Play.Returning();
            Assert.True(Play.Printed("[analytics] FromDeepLink"));
            Assert.True(Play.Printed("[analytics] GetLinkCallback"));
            Play.Find("FacebookAnalytic").GetComponent<FacebookAnalytic>().LogEvent("level_up", 2);
            Assert.True(Play.Printed("[facebook] event level_up 2"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("APP_LINK", null);
        }
    }

    /// <summary>
    /// The leaderboard button signs in, lists the stored best of 50 and saves Logedin. Achievement
    /// progress is then shown as a percentage.
    /// </summary>
    [Fact]
    public void LeaderboardButtonSignsInAndShowsTheBoards()
    {
        using var play = Play.Returning(("BestScore", 50));
        play.Run("click MenuScreen/LeaderboardButton");
        Assert.True(Play.Printed("[social] signed in"));
        Assert.True(Play.Printed("[social] leaderboards: YOUR_SCORE_LEADERBOARD_ID 50"));
        Assert.Equal(1, PlayerPrefs.GetInt("Logedin"));
        SocialPlatformsManager.instance.ReportProgress("first_kill", 100);
        SocialPlatformsManager.instance.ShowAchievements();
        Assert.True(Play.Printed("[social] achievements: first_kill 100%"));
    }

    /// <summary>
    /// An immediate pause and resume keeps one session, while a pause moved 61 seconds back counts
    /// a second. The Facebook button unlocks its skin after a second and shows congrats.
    /// </summary>
    [Fact]
    public void SessionsCountAfterALongPauseAndSocialPagesUnlockTheirSkins()
    {
        using var play = Play.Returning();
        Assert.Equal(1, Utils.instance.SessionCount);
        play.Run("pause", "resume");
        Assert.Equal(1, Utils.instance.SessionCount);
        play.Run("pause");
        Engine.Set(Utils.instance, "pauseTime", DateTime.Now.AddSeconds(-61));
        play.Run("resume");
        Assert.Equal(2, Utils.instance.SessionCount);
        play.Run("click MenuScreen/ShareButton");
        Assert.True(Play.Printed("[share] Share...: Hey! I've just found this awesome game! #dotzio http://play.google.com/store/apps/details?id=com.example.dots"));
        play.Run("click MenuScreen/FacebookButton", "wait 1");
        Assert.True(Play.Printed("[url] https://www.facebook.com/examplegame/"));
        Assert.Equal(1, PlayerPrefs.GetInt("Skin_Facebook"));
        Assert.Equal(UIScreenType.Congrats, Play.Screen);
        Utils.instance.OpenRatePage();
        Assert.True(Play.Printed("[analytics] UI_Button_RateGame"));
    }

    /// <summary>
    /// The notify command delivers a push whose text also comes back as JSON in additionalData, and
    /// it logs the opened-with-notification event.
    /// </summary>
    [Fact]
    public void PushNotificationsAreLoggedAndTheOpenedOneSendsItsEvent()
    {
        using var play = Play.Returning();
        play.Run("notify Come back!");
        Assert.True(Play.Printed("[HandleNotificationReceived] message Come back!, additionalData: {\"text\":\"Come back!\"}"));
        Assert.True(Play.Printed("[analytics] ApplicationOpenedWithNotification"));
    }

    /// <summary>
    /// Messages queue: the second shows 2.1 seconds after the first and the notifier hides after
    /// the last. After the object is switched off and on, a new message shows at once.
    /// </summary>
    [Fact]
    public void NotifierShowsMessagesOneAfterAnother()
    {
        using var play = Play.Returning();
        Notifier.instance.AddMessage("first");
        Notifier.instance.AddMessage("second");
        Assert.Equal("first", Play.Text("Notifier/Label"));
        play.Run("wait 2.1");
        Assert.Equal("second", Play.Text("Notifier/Label"));
        play.Run("wait 2.1");
        Assert.Equal("Hide", Play.Find("Notifier").GetComponent<Animator>().State);
        Notifier.instance.AddMessage("third");
        Notifier.instance.gameObject.SetActive(false);
        Notifier.instance.gameObject.SetActive(true);
        Notifier.instance.AddMessage("fourth");
        Assert.Equal("fourth", Play.Text("Notifier/Label"));
    }

    /// <summary>
    /// One second into a game the camera sits exactly over the player, and the player is inside the
    /// camera's LOD.
    /// </summary>
    [Fact]
    public void CameraFollowsThePlayer()
    {
        using var play = Play.Returning();
        play.Run("click MenuScreen/PlayButton", "wait 1");
        Assert.Equal(Play.Player.Position, (Vector2)Camera.main.transform.position);
        Assert.True(FollowingCamera.instance.IsInsideOfLOD(Play.Player.Position));
    }

    /// <summary>
    /// A screenshot without the logo is 1080 high. ScaledTexture returns the requested 32 by 18,
    /// and RenderTexture.active is expected to be null afterwards.
    /// </summary>
    [Fact]
    public void ScreenshotWithoutLogoAndTextureScaling()
    {
        using var play = Play.Returning();
        CaptureScreenshot.instance.TakeScreenshot();
        play.Run("wait 0.1");
        Assert.Equal(1080, CaptureScreenshot.instance.ScreenshotTexture.height);
        Texture2D scaled = CaptureScreenshot.ScaledTexture(CaptureScreenshot.instance.ScreenshotTexture, 32, 18);
        Assert.Equal(32, scaled.width);
        Assert.Equal(18, scaled.height);
        Assert.Null(RenderTexture.active);
    }
}
