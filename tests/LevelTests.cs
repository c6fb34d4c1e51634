/*
 * Plays the Game scene through the Play helpers and checks what the HUD, dialogs, PlayerPrefs and
 * time scale show across a level: the frozen objective screen, the career clock, pause, paid
 * mission steps, completion and the rate-us prompt. Each test begins with Start, which resets the
 * host and the static settings; its setup lambda runs after those defaults and so overrides them.
 * Shown is true exactly when GameObject.Find returns an object.
 */
using UnityEngine;
using Xunit;
using static Play;

public class LevelTests
{
    /// <summary>
    /// Reached through the HUD's child and the dialog component, because Find returns null for
    /// hidden objects and the tests need the hidden NextButton.
    /// </summary>
    static GameOverDialog Dialog => Find("HUD").transform.FindChild("GameOverDialog").GetComponent<GameOverDialog>();

    [Fact]
    public void LevelStartsFrozenBehindItsObjectiveUntilTheCross()
    {
        // levelNo stays at Start's default 0, which shows as Level 1; with the time scale at 0 the
        // clock holds at 5:1, one second above the 4:60 it shows after its first running second.
        Start("Game");
        Do("wait 1");
        Assert.Equal("Level 1", Text("LevelNo"));
        Assert.Equal("Drive the vehicle to a certain destination.", Text("text_objective"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Shown("Controller"));
        Assert.Equal("5:1", Text("text_gametime"));
        Do("click CrossButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("Controller"));
        Assert.False(Shown("ObjectiveDialog"));
    }

    [Fact]
    public void CareerClockRunsOutAtFiveMinutesAndShowsTheFailedDialog()
    {
        Start("Game", setup: () => GameConstants.levelNo = 1);
        Do("click CrossButton", "axis Vertical 1", "wait 2.5", "axis Vertical 0", "wait 0.5");
        // 2.5 s of driving plus 0.5 s idle is 3 s of clock: 4:60, then 4:59, then 4:58.
        Assert.Equal("4:58", Text("text_gametime"));
        Assert.Equal("90", Text("text_gamecash"));
        // 4:58 leaves 298 s, so 298.5 more seconds passes zero; the time-up banner comes first and
        // the failed dialog 3 s later.
        Do("wait 298.5");
        Assert.Equal("0:0", Text("text_gametime"));
        Assert.False(Shown("Controller"));
        Assert.True(Shown("timeupObject"));
        Assert.False(Shown("GameOverDialog"));
        Do("wait 3");
        Assert.True(Shown("caption_failed"));
        Assert.Equal("0:0", Text("text_time"));
        Assert.Equal("90", Text("text_cash"));
        Assert.False(Shown("NextButton"));
        // With Next hidden, Restart is expected at Next's horizontal position.
        Assert.Equal(Dialog.NextButton.transform.position.x, Find("RestartButton").transform.position.x);
    }

    [Fact]
    public void TimeUpWhileDrivingTowardAStopCompletesNothing()
    {
        Start("Game");
        // The clock runs out partway through the 10.6 s drive, so a stop reached afterward must
        // complete nothing and unlock no level.
        Do("click CrossButton", "wait 299.5", "axis Vertical 1", "wait 10.6");
        Assert.True(Shown("caption_failed"));
        Assert.False(Shown("NextButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("unlockedlevels", 0));
    }

    [Fact]
    public void ClockBorrowsAMinuteAtEachZeroAndStandsStillWhilePaused()
    {
        // Seconds show as 60 under a minute one lower: 4:60 after 1 s, 4:59 after 2 s, 3:60 after
        // 61 s; paused seconds leave the clock unchanged.
        Start("Game");
        Do("click CrossButton", "wait 1");
        Assert.Equal("4:60", Text("text_gametime"));
        Do("wait 1");
        Assert.Equal("4:59", Text("text_gametime"));
        Do("wait 59");
        Assert.Equal("3:60", Text("text_gametime"));
        Do("click PauseButton", "wait 10");
        Assert.Equal("3:60", Text("text_gametime"));
        Do("click ResumeButton", "wait 1");
        Assert.Equal("3:59", Text("text_gametime"));
    }

    [Fact]
    public void PauseResumeRestartAndHome()
    {
        Start("Game");
        Do("click CrossButton", "click PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("ResumeButton") && Shown("HomeButton") && Shown("RestartButton"));
        Assert.False(Shown("Controller"));
        Do("click ResumeButton", "axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("ResumeButton"));
        Assert.True(Find("Taxi").transform.position.z > 5);
        // Restart must log Restart() and put the taxi back at z 0 behind the cross; Home loads
        // scene 0 with the time scale back at 1.
        Do("click PauseButton", "click RestartButton", "wait 0.1");
        Assert.Contains("Restart()", Output);
        Assert.Equal(0f, Find("Taxi").transform.position.z);
        Assert.True(Shown("CrossButton"));
        Do("click CrossButton", "click PauseButton", "click HomeButton", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("PlayButton"));
    }

    [Fact]
    public void MissionStepsPayShowTheMissionDialogAndPointTheArrowOnward()
    {
        // Level 13's stops pay in turn, for running totals of 90, 150, 260, 460 and 520.
        Start("Game", setup: () => GameConstants.levelNo = 13);
        Do("click CrossButton");
        var arrow = Find("Arrow").GetComponent<Arrow>();
        var taxi = Find("Taxi").transform;
        Assert.Equal("PickPoint1", arrow.target.name);

        DriveToStop();
        var passenger = Find("Passenger").transform;
        float before = (passenger.position - taxi.position).magnitude;
        Do("wait 0.3");
        Assert.True((passenger.position - taxi.position).magnitude < before);
        Assert.Equal("90", Text("text_gamecash"));
        Assert.Equal("Good Job. Passenger Picked.", Text("text_current"));
        Assert.Equal("PetrolPump1", arrow.target.name);
        // The camera turns by -105 at the pick-up and is back at 0 within 3 s.
        Assert.Equal(-105f, Camera.main.GetComponent<SmoothFollowCSharp>().rotationOffset);
        Do("wait 3");
        Assert.Equal("Now Fuel the taxi.", Text("text_next"));
        Assert.Equal(0f, Camera.main.GetComponent<SmoothFollowCSharp>().rotationOffset);

        var pump = Find("PetrolPump1").transform.FindChild("pumpPoint");
        DriveToStop();
        Do("wait 1");
        Assert.Equal(1f, Find("Black").renderer.material.color.a);
        Assert.Equal(pump.position.z, taxi.position.z);
        Assert.Equal("150", Text("text_gamecash"));
        Assert.Equal("ShoppingMall1", arrow.target.name);

        DriveToStop();
        Assert.Equal("260", Text("text_gamecash"));
        Assert.Equal("Passenger dropped at the shopping mall", Text("text_current"));
        Assert.Equal("RepairShop1", arrow.target.name);
        // Precision 0 rounds both values to whole degrees, so a yaw of 179.6 passes as 180.
        Assert.Equal(180f, arrow.transform.eulerAngles.y, 0);

        var shop = Find("RepairShop1").transform;
        DriveToStop();
        Assert.Equal(shop.position.z, taxi.position.z, 0);
        // At the repair shop the taxi is expected to stand stopped beyond the shop for a while,
        // then drive again.
        Do("wait 1.6");
        var car = taxi.GetComponent<CarDriving>();
        Assert.True(car.isStopped);
        Assert.True(taxi.position.z > shop.position.z + 5);
        Do("wait 2");
        Assert.False(car.isStopped);
        Assert.Equal("460", Text("text_gamecash"));

        DriveToStop();
        Assert.Equal("520", Text("text_gamecash"));
        Assert.Equal("Objective Completed", Text("text_caption"));
    }

    [Fact]
    public void OnlyOnePickPointShowsWhileSeveralMatch()
    {
        // Only PickPoint1 shows at first; PickPoint2 shows, with the arrow on it, only after the
        // third stop.
        Start("Game", setup: () => GameConstants.levelNo = 8);
        Do("click CrossButton", "wait 0.1");
        Assert.True(Shown("PickPoint1"));
        Assert.False(Shown("PickPoint2"));
        DriveToStop();
        DriveToStop();
        Assert.False(Shown("PickPoint2"));
        DriveToStop();
        Assert.True(Shown("PickPoint2"));
        Assert.Equal("PickPoint2", Find("Arrow").GetComponent<Arrow>().target.name);
    }

    [Fact]
    public void LastLevelCompleteStoresCashAndHidesNext()
    {
        // levelNo counts from 0, so 14 is the fifteenth and last level: 15 levels are stored as
        // unlocked and Next stays hidden.
        Start("Game", setup: () => GameConstants.levelNo = 14);
        DriveLevel();
        Assert.True(Shown("caption_levelcomplete"));
        Assert.Equal("640", Text("text_cash"));
        Assert.Equal("640", Text("text_totalcash"));
        Assert.Equal(Text("text_gametime"), Text("text_time"));
        Assert.Equal(640, PlayerPrefs.GetInt("totalcash"));
        Assert.Equal(15, PlayerPrefs.GetInt("unlockedlevels"));
        Assert.True(Shown("MenuButton") && Shown("RestartButton"));
        Assert.False(Shown("NextButton"));
    }

    [Fact]
    public void NextLoadsTheNextLevel()
    {
        // Finishing level 1 must leave the 5 stored unlocked levels as they are rather than lower
        // the count.
        Start("Game", setup: () => PlayerPrefs.SetInt("unlockedlevels", 5));
        DriveLevel();
        Assert.Equal(5, PlayerPrefs.GetInt("unlockedlevels"));
        Do("wait 1", "click NextButton", "wait 0.1");
        Assert.Equal(1, GameConstants.levelNo);
        Assert.Equal("Level 2", Text("LevelNo"));
        Assert.Equal("Pick up the passenger and drop the passenger to its \ndestination.", Text("text_objective"));
        Assert.Equal(0f, Time.timeScale);
        Do("click CrossButton", "wait 2");
        Assert.Equal("4:59", Text("text_gametime"));
    }

    [Fact]
    public void RateUsComesEverySecondLevelAndLaterGivesBackTheButtons()
    {
        // No prompt follows the first level; after the second, the rate buttons show and Next is
        // inactive until Rate later, which leaves rateus at 0.
        Start("Game");
        DriveLevel();
        Assert.False(Shown("RateUsDialog"));
        Do("wait 1", "click NextButton");
        DriveLevel();
        Assert.True(Shown("RateUsButton") && Shown("RateLaterButton"));
        Assert.False(Dialog.NextButton.GetActive());
        Do("wait 1", "click RateLaterButton");
        Assert.False(Shown("RateUsDialog"));
        Assert.True(Dialog.NextButton.GetActive());
        Assert.Equal(0, PlayerPrefs.GetInt("rateus"));
    }

    [Fact]
    public void RateOpensTheStoreAndTheDialogNeverComesBack()
    {
        // With rateus preset to 1, Rate opens the market address for the Android package and
        // stores -1, after which two more levels finish with no prompt.
        Start("Game", RuntimePlatform.Android, () => PlayerPrefs.SetInt("rateus", 1));
        DriveLevel();
        Do("wait 1", "click RateUsButton");
        Assert.Contains("OpenURL: market://details?id=" + AdNetworkID_Android.PACKAGE_NAME, Output);
        Assert.Equal(-1, PlayerPrefs.GetInt("rateus"));
        for (int level = 0; level < 2; level++)
        {
            Do("click NextButton");
            DriveLevel();
            Assert.False(Shown("RateUsDialog"));
        }
    }

    [Fact]
    public void TaxiDrivesByTheAxesWhileTheControlsAreOnAndTheCameraFollows()
    {
        Start("Game");
        var taxi = Find("Taxi").transform;
        var view = Camera.main.transform;
        // Throttle before the cross moves nothing while time is frozen; half a second at full
        // throttle after it reaches about z 5 with the camera 10 behind.
        Do("axis Vertical 1", "wait 1");
        Assert.Equal(0f, taxi.position.z);
        Do("click CrossButton", "wait 0.5");
        Assert.Equal(5f, taxi.position.z, 0);
        Assert.Equal(taxi.position.z - 10, view.position.z, 0);
        Do("axis Horizontal 1", "wait 0.5");
        Assert.Equal(30f, taxi.eulerAngles.y, 0);
        Assert.True(view.eulerAngles.y > 10);
        // An axis released while paused must still reach the car, leaving throttle at 0 on resume.
        Do("click PauseButton", "axis Vertical 0", "click ResumeButton");
        Assert.Equal(0f, taxi.GetComponent<CarDriving>().throttle);
    }
}
