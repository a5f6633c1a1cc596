using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the player's scenes on the stand-in engine and plays with the typed commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Same door order as the scenes: index 0 left, 1 center, 2 right.
    /// </summary>
    static readonly string[] sides = { "Left", "Center", "Right" };
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Set before Program.Start so the boot lines are captured too. xUnit builds a new instance
        // per test, so each test gets its own output.
        Console.SetOut(output);
        UnityEngine.Random.InitState(7);
        Program.Start();
    }

    string Log => output.ToString();

    static GameCanvas Canvas => Game.This.gameCanvas;

    /// <summary>
    /// The raw sum, which the canvas shows times 100 with a percent sign; for example, 0.002 shows
    /// as 0.2%.
    /// </summary>
    static float Consumption => Game.This.globalUpdate._consumptionEnergy;

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>
    /// Counts non-overlapping occurrences, because splitting gives one more piece than there are
    /// matches. For example, 'ab ab' split on 'ab' gives three pieces, so the count is 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    /// <summary>
    /// Runs frames until a roaming monster stands at a door, and returns that door.
    /// </summary>
    static int WaitForMonsterAtDoor()
    {
        // Runs at most 10000 frames of 0.02 s, about 200 s of game time, and stops early once any
        // door holds a monster. FindIndex gives -1 if no door does by then, and the first door in
        // sides order if several do.
        for (int i = 0; i < 10000 && Game.This.doorMonsterCount == 0; i++)
        {
            Run("wait 0.02");
        }
        Room_Door[] doors = { Game.This.roomDoor_Left, Game.This.roomDoor_Center, Game.This.roomDoor_Right };
        return Array.FindIndex(doors, d => d.currentMonsters.Any(m => m != Game.MonsterType.Empty));
    }

    [Fact]
    public void StartUpBuildsFiveNightsAndOpensTheMenu()
    {
        SettingsManager settings = GameObject.Find("SettingManager").GetComponent<SettingsManager>();
        // Five nights of settings, seven entries each.
        Assert.Equal(5, settings.monsterSettings.Count);
        Assert.All(settings.monsterSettings, night => Assert.Equal(7, night.Count));
        Assert.Contains("Scene: Menu", Log);
        Assert.True(GameObject.Find("Start"));
    }

    [Fact]
    public void StartBeginsNightOneWithTwoMonsters()
    {
        Run("click Start");
        Assert.Equal("Night 1", Canvas.nightNumText.text);
        Assert.Equal(2, Game.This.globalUpdate.monsters.Count);
        // Indices 13 and 14 are camera rooms 11 and 12, which come after the three doorway rooms.
        Assert.Equal(1, Game.This.roomScripts[13]._currentMonsterNum);
        Assert.Equal(1, Game.This.roomScripts[14]._currentMonsterNum);
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(5, 7)]
    public void NightButtonStartsThatNight(int night, int monsters)
    {
        Run("click Night " + night);
        Assert.Equal("Night " + night, Canvas.nightNumText.text);
        Assert.Equal(monsters, Game.This.globalUpdate.monsters.Count);
    }

    [Fact]
    public void SoundFlipsAndIsKeptAfterARestart()
    {
        // The stored value survives between runs, so the test starts from whatever is saved and
        // expects it flipped. It then checks that a fresh start shows the saved sprite and pause
        // state.
        bool wasOn = PlayerPrefs.GetInt("Is Sound", 1) == 1;
        Run("click Sound");
        Assert.Equal(wasOn ? 0 : 1, PlayerPrefs.GetInt("Is Sound", 1));
        Program.Start();
        Assert.Equal(wasOn ? "Sound Off" : "Sound On", GameObject.Find("Sound").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(wasOn, AudioListener.pause);
        Run("click Sound");
        Assert.Equal(!wasOn, AudioListener.pause);
    }

    [Fact]
    public void RateUsAndMoreGamesOpenTheirUrls()
    {
        Run("click Rate Us", "click More Games");
        Assert.Contains("Open URL: https://example.com/rate-us", Log);
        Assert.Contains("Open URL: https://example.com/more-games", Log);
    }

    [Fact]
    public void QuitRunsTheRewardedVideoThenQuits()
    {
        Run("click Quit");
        // (?s) lets . cross line breaks, so this requires the rewarded-video line to come before
        // the quit line.
        Assert.Matches("(?s)Ad: rewardedVideo.*Application quits", Log);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void DoorClosesAndOpensWithLeverSoundAndConsumption()
    {
        Run("click Start", "click Left Door");
        Assert.True(Game.This.roomDoor_Left.IsDoorClosed());
        Assert.Equal("Side Lever Up", Canvas.LeftDoorLever.sprite.name);
        Assert.Contains("Buttons Click plays Door Close", Log);
        // A closed door adds 0.002, shown as 0.2%.
        Assert.Equal("0.2%", Canvas.comsumptionText.text);
        Run("click Left Door");
        Assert.False(Game.This.roomDoor_Left.IsDoorClosed());
        Assert.Equal("Side Lever Down", Canvas.LeftDoorLever.sprite.name);
        Assert.Contains("Buttons Click plays Door Open", Log);
        Assert.Equal(0f, Consumption);
    }

    [Fact]
    public void CameraOpensSwitchesFreezesTheWatchedMonsterAndCloses()
    {
        Run("click Start", "click Camera", "click Map", "click Cam 11");
        Assert.True(Canvas.cameraRooms.activeSelf);
        Assert.True(Canvas.roomCameras[10].activeSelf);
        Assert.False(Canvas.roomCameras[0].activeSelf);
        // Only the open camera counts now: 0.001.
        Assert.Equal(0.001f, Consumption);
        Assert.Matches("(?s)Camera Open.*Camera Switch.*Camera On plays", Log);
        // Moves are logged as 'name : room'. Over 20 s with Cam 11 watched, PlayTime must log none
        // while Mop still does.
        Run("wait 20");
        Assert.DoesNotContain("PlayTime : ", Log);
        Assert.Contains("Mop : ", Log);
        Run("click Camera");
        Assert.False(Canvas.cameraRooms.activeSelf);
        Assert.Equal(0f, Consumption);
        Assert.Contains("Buttons Click plays Camera Close", Log);
    }

    [Fact]
    public void HeldLightsLiftTheDarknessAndLightTheWatchedRoom()
    {
        Run("click Start", "press Left Light");
        Assert.False(Game.This.doorLights[0].activeSelf);
        Assert.Equal(0.003f, Consumption);
        Assert.Contains("Light Noise plays Light Hum", Log);
        Run("release Left Light");
        Assert.True(Game.This.doorLights[0].activeSelf);
        Assert.Contains("Light Noise stops", Log);
        Run("click Camera", "press Room Light");
        Assert.Equal("Room 1 Lit", Game.This.roomLights[0].sprite.name);
        Run("release Room Light");
        Assert.Equal("Room Shadow", Game.This.roomLights[0].sprite.name);
        // The light's 0.003 is added and removed, leaving the camera's 0.001. The comparison uses
        // six places because the float sums need not come out exact.
        Assert.Equal(0.001f, Consumption, 6);
    }

    [Fact]
    public void ScarePlaysOnceAndOnlyForExactlyOneMonsterAtAnOpenLitDoor()
    {
        Run("click Start", "click Left Door");
        Room_Door left = Game.This.roomDoor_Left;
        // A monster at the closed left door, then two at the open door, then one without the
        // light: none of these may scare.
        left.PlaceNewMonster(Game.MonsterType.Sock);
        Run("press Left Light", "release Left Light", "click Left Door");
        left.PlaceNewMonster(Game.MonsterType.Bully);
        Run("press Left Light", "release Left Light");
        left.RemoveMonster(Game.MonsterType.Bully);
        Run("wait 3.1");
        Assert.DoesNotContain("plays Scare", Log);
        // Two lit checks with one monster at the open door scare once, not twice.
        Run("press Left Light", "release Left Light", "press Left Light", "release Left Light");
        Assert.Equal(1, Count(Log, "First Monster Entry plays Scare"));
    }

    [Fact]
    public void ConsumptionStaysBalancedAsControlsGoOnAndOff()
    {
        Run("click Start", "click Left Door", "click Center Door", "click Right Door", "click Camera", "press Center Light");
        // Three doors at 0.002, the camera at 0.001 and a light at 0.003 give 0.01.
        Assert.Equal(0.01f, Consumption, 6);
        Run("release Center Light", "press Room Light", "release Room Light", "click Camera");
        Run("click Left Door", "click Center Door", "click Right Door");
        Assert.Equal(0f, Consumption);
        Assert.Equal("0%", Canvas.comsumptionText.text);
    }

    [Fact]
    public void BatteryTurnsRedAtTwentyPercentAndWhenEmptyKillsEveryControl()
    {
        // 135 s with all three doors closed must take the battery to the red 20% mark.
        Run("click Start", "click Left Door", "click Center Door", "click Right Door", "wait 135");
        Assert.Equal(new Color(1f, 0f, 0f), Canvas.batteryImage.color);
        Assert.Contains("Low Battery plays", Log);
        // A held light then drains the rest within 22 s, and the empty battery opens every door.
        Run("press Left Light", "wait 22");
        Assert.Contains("ENERGY IS MISSING", Log);
        Assert.All(Canvas.doorToggles, t => Assert.False(t.isOn));
        Assert.False(Game.This.roomDoor_Left.IsDoorClosed());
        // With no energy, neither the camera click nor the door click changes anything, and the
        // alarm has played only once.
        Run("release Left Light", "click Camera", "click Left Door");
        Assert.False(Canvas.cameraRooms.activeSelf);
        Assert.False(Canvas.doorToggles[0].isOn);
        Assert.Equal(0f, Consumption);
        Assert.Equal(1, Count(Log, "Low Battery plays"));
    }

    [Fact]
    public void ClockStepsFifteenMinutesAndSixAmOpensTheNextNight()
    {
        Run("click Start");
        // Emptying the monster list keeps every monster away from the doors while the clock runs.
        Game.This.globalUpdate.monsters.Clear();
        // One 15-minute step has shown by 13 s. Six hours are 24 such steps, all shown by 303 s.
        Run("wait 13");
        Assert.Equal("15", Canvas.timeTextMinutes.text);
        Run("wait 290");
        Assert.Equal("06", Canvas.timeTextHours.text);
        Assert.True(Canvas.nextNightWindow.activeSelf);
        Run("click Next Night");
        Assert.Equal("Night 2", Canvas.nightNumText.text);
        // Night 2 starts with four monsters.
        Assert.Equal(4, Game.This.globalUpdate.monsters.Count);
    }

    [Fact]
    public void LastNightEndsInTheWinWindow()
    {
        Run("click Night 5");
        Game.This.globalUpdate.monsters.Clear();
        // After the last night's six hours, the win window shows, not the next-night one.
        Run("wait 301");
        Assert.True(Canvas.gameWinWindow.activeSelf);
        Assert.False(Canvas.nextNightWindow.activeSelf);
    }

    [Fact]
    public void MonsterAtAnOpenDoorForFiveSecondsEndsTheGame()
    {
        Run("click Start");
        // A result of -1 would mean no monster reached a door within the wait.
        Assert.NotEqual(-1, WaitForMonsterAtDoor());
        Assert.Matches(@"(Mop|PlayTime) : \d", Log);
        Assert.Matches("Voice . plays .* at volume", Log);
        // 5.5 s runs past the five-second door countdown, so the game-over window and a screamer
        // show.
        Run("wait 5.5");
        Assert.True(Canvas.gameOverWindow.activeSelf);
        Assert.Matches("Animator: Is (Left|Center|Right) Screamer = True", Log);
        Assert.Contains(Game.This.screamerImages, s => s.activeSelf);
        Run("click Try Again");
        Assert.False(Canvas.gameOverWindow.activeSelf);
        Assert.Equal("Night 1", Canvas.nightNumText.text);
        WaitForMonsterAtDoor();
        Run("wait 5.5", "click Back To Menu");
        Assert.True(GameObject.Find("Start"));
        // With the doors closed, each monster that leaves a door steps back into a room that leads to it
        int from = Log.Length;
        Run("click Start", "click Left Door", "click Center Door", "click Right Door", "wait 100");
        // Each match becomes (monster, room). When a move to a negative room has a later move by
        // the same monster, the map point of that later room must list the negative room among its
        // outputs.
        var moves = Regex.Matches(Log.Substring(from), @"(\w+) : (-?\d+)").Select(m => (monster: m.Groups[1].Value, room: int.Parse(m.Groups[2].Value))).ToList();
        for (int i = 0; i < moves.Count; i++)
        {
            int next = moves.FindIndex(i + 1, m => m.monster == moves[i].monster);
            if (moves[i].room < 0 && next > 0)
            {
                Assert.Contains(moves[i].room, Game.This.settingManager.mapPoints.Find(p => p.value == moves[next].room).output);
            }
        }
    }

    [Fact]
    public void ClosedDoorHoldsTheCountdownWithoutResettingIt()
    {
        Run("click Start");
        int atDoor = WaitForMonsterAtDoor();
        string door = "click " + sides[atDoor] + " Door";
        // Closes every door except the one the monster stands at.
        Run(sides.Where((side, i) => i != atDoor).Select(side => "click " + side + " Door").ToArray());
        // 3 s open, then 3 s closed, is 6 s in all but only 3 of them open, so there is no game
        // over yet.
        Run("wait 3", door, "wait 3");Assert.False(Canvas.gameOverWindow.activeSelf);
        // Reopened, 2.8 s more makes 5.8 s open in all, past five, while 2.8 s alone is not. Game
        // over here shows the closed door held the count instead of resetting it.
        Run(door, "wait 2.8");
        Assert.True(Canvas.gameOverWindow.activeSelf);
    }

    [Fact]
    public void DoorRoomAdmitsNoMonsterWhileTwoWaitAtDoors()
    {
        Run("click Start");
        Game.This.roomDoor_Left.PlaceNewMonster(Game.MonsterType.Sock);
        Game.This.roomDoor_Center.PlaceNewMonster(Game.MonsterType.Bully);
        // With two monsters at doors, the third doorway has no place; freeing one gives it a place
        // again.
        Assert.False(Game.This.roomDoor_Right.IsHavePlace());
        Game.This.roomDoor_Center.RemoveMonster(Game.MonsterType.Bully);
        Assert.True(Game.This.roomDoor_Right.IsHavePlace());
    }

    [Fact]
    public void PauseStopsTimeAndSoundAndMapShowsAndHides()
    {
        // While paused, 15 s move the clock not at all and all sound pauses. After resuming, 13 s
        // bring the first step, and sound follows the stored setting again.
        Run("click Start", "click Pause", "wait 15");
        Assert.Equal("00", Canvas.timeTextMinutes.text);
        Assert.True(AudioListener.pause);
        Run("click Resume", "wait 13");
        Assert.Equal("15", Canvas.timeTextMinutes.text);
        Assert.Equal(PlayerPrefs.GetInt("Is Sound", 1) == 0, AudioListener.pause);
        Run("click Map");
        Assert.True(Canvas.MapPic.activeSelf);
        Run("click Map");
        Assert.False(Canvas.MapPic.activeSelf);
        Run("click Pause", "click Main Menu");
        Assert.True(GameObject.Find("Start"));
    }

    [Fact]
    public void AmbientLoopPlaysAndARandomNoiseEveryTenToThirtySeconds()
    {
        Run("click Start");
        Assert.Contains("Ambient plays Ambient Loop", Log);
        // The first random noise comes between 10 and 30 s: none by 9.9 s, and one by 30.1 s.
        Run("wait 9.9");
        Assert.DoesNotContain("Random Noise plays", Log);
        Run("wait 20.2");
        Assert.Contains("Random Noise plays Noise", Log);
    }

    [Fact]
    public void InterstitialShowsAfterTheFirstDelayThenRepeats()
    {
        // Interstitials: none by 59.9 s, one by 60.1 s, and a second by 150.1 s.
        Run("click Start", "wait 59.9");
        Assert.DoesNotContain("Ad: video", Log);
        Run("wait 0.2");
        Assert.Equal(1, Count(Log, "Ad: video"));
        Run("wait 90");
        Assert.Equal(2, Count(Log, "Ad: video"));
    }
}
