using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One short test a job of ../shared/JOBS.md, through the host's scene and commands.
public class JobTests
{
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

    [Fact]
    public void StaticJoystickTurnsThePlayerAndTheToggleChoosesTheDynamicOne()
    {
        using var play = Play.Returning();
        play.Run("click MenuScreen/PlayButton", "drag GameScreen/StaticController/Stick 250 350", "wait 0.5");
        Assert.Equal(new Vector2(0, 1), Play.Player.MoveDirection);
        play.Run("lift");
        play.LeaveArena();
        play.Run("wait 3.5");
        Assert.Equal("STATIC", Play.Text("MenuScreen/ControllerToggle/Text"));
        play.Run("click MenuScreen/ControllerToggle");
        Assert.Equal("DYNAMIC", Play.Text("MenuScreen/ControllerToggle/Text"));
        Assert.True(Play.Printed("[analytics] UI_Toggle_SwitchController_Dynamic"));
        play.Run("click MenuScreen/PlayButton", "click StartOfferScreen/CloseButton");
        Assert.False(Play.Active("GameScreen/StaticController"));
        play.Run("drag GameScreen/DynamicController/Field 600 300", "drag GameScreen/DynamicController/Field 500 300", "wait 0.2");
        Assert.Equal(new Vector3(600, 300, 0), Play.Find("GameScreen/DynamicController/Joystick").transform.position);
        Assert.Equal(new Vector2(-1, 0), Play.Player.MoveDirection);
    }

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

    [Fact]
    public void EatingACollectibleGrowsTheDotAndLevelsItUp()
    {
        using var play = Play.Returning();
        GameManager.Instance.StartGame(1, 95f);
        play.Run("wait 0.1");
        var collectible = Play.Find("Collectibles/Collectible0").GetComponent<Collectible>();
        Vector2 ahead = Play.Player.Position + Play.Player.MoveDirection * 0.5f;
        collectible.transform.position = ahead;
        play.Run("wait 0.5");
        Assert.Equal(2, Play.Player.Level);
        Assert.Equal(7, Play.Player.Point);
        Assert.Equal("Show", Play.Find("GameScreen/LevelUp").GetComponent<Animator>().State);
        Assert.True(Play.Find("GameScreen/ExperienceBar/Bar").GetComponent<Slider>().value < 0.2f);
        Assert.Equal(Values.Instance.InitialCameraSize + 2 * Values.Instance.CameraZoomFactor, Camera.main.orthographicSize, 2);
        Assert.NotEqual(ahead, (Vector2)collectible.transform.position);
        Assert.True(collectible.GetComponent<CircleCollider2D>().enabled);
    }

    static Unit PlaceBot(string name, int mass, Vector2 offset)
    {
        Unit bot = GameManager.Instance.Units[1];
        bot.InitializeWithPoint(1, name, Play.Player.Position + offset, Vector2.zero, 0, Color.white, Color.white, 10, mass);
        return bot;
    }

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
}
