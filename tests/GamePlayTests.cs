/*
 * Tests that start the GamePlay scene through GamePlay(vehicle, level) and check the Uimanager it
 * holds. The first argument indexes Bikes directly, and the level is one-based: GamePlay(1, 2)
 * lights levels[1]. Rigs differ by vehicle: index 0 uses the cycle rig, 4 the car rig, and 1 the
 * bike rig. The tests then check completion and failure panels, pause time scale, scene reloads,
 * touch input to controlHub, and the rewarded video that doubles level cash. Frames(70) lets the
 * delayed panels appear.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GamePlayTests : SceneTest
{
    [Fact]
    public void StartTurnsOnTheChosenBikeLevelAndRig()
    {
        Uimanager game = GamePlay(1, 2);
        SoundController sound = Object.FindObjectOfType<SoundController>();

        // Only the chosen level is active. The bike camera follows the chosen bike and takes its
        // Cur_player as BikerMan.
        Assert.True(game.levels[1].gameObject.activeSelf);
        Assert.False(game.levels[0].gameObject.activeSelf);
        Assert.True(game.Bikes[1].gameObject.activeSelf);
        Assert.True(game.BikeControls.activeSelf && game.cam.gameObject.activeSelf);
        Assert.Same(game.Bikes[1], game.cam.GetComponent<BikeCamera>().target);
        Assert.Same(game.Bikes[1].GetComponent<PlayerController>().Cur_player, game.cam.GetComponent<BikeCamera>().BikerMan);
        // The active skybox must be one of the Uimanager's skybox materials, and the music must
        // switch to the in-game clip.
        Assert.Contains(RenderSettings.skybox, game.skybox);
        Assert.Same(sound.IngameMusic, sound.MusicSource.clip);
    }

    [Fact]
    public void CycleAndCarsGetTheirOwnRigs()
    {
        Uimanager game = GamePlay(0, 1);
        // Vehicle 0 uses the cycle controls and cycle camera, with the bike camera and bike
        // controls left off. Its camSwitcher targets Bikes[0].
        Assert.True(game.CycleControls.activeSelf && game.cyclecam.activeSelf);
        Assert.False(game.cam.gameObject.activeSelf || game.BikeControls.activeSelf);
        Assert.Same(game.Bikes[0], game.cyclecam.GetComponent<camSwitcher>().cameraTarget);

        game = GamePlay(4, 1);
        // Vehicle 4 turns on the car controls and the RCC objects, and the RCC camera gets that
        // vehicle's RCC_CarControllerV3 as playerCar.
        Assert.True(game.CarControls.activeSelf && game.rcc.activeSelf && game.RCCCam.activeSelf);
        Assert.False(game.CycleControls.activeSelf);
        Assert.Same(game.Bikes[4].GetComponent<RCC_CarControllerV3>(), game.RCCCam.GetComponent<RCC_Camera>().playerCar);
    }

    [Fact]
    public void GameCompUnlocksTheNextLevelPaysAndShowsThePanel()
    {
        Uimanager game = GamePlay(1, 1);
        ClearLog();

        // Completing level 1 raises the stored level to 2 and pays 150 at once. The reward button
        // appears at once, but the complete panel stays hidden until 70 frames have run.
        game.GameComp();
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.Equal(150, PlayerPrefs.GetInt("Cash"));
        Assert.True(game.rewardBtn.activeSelf);
        Assert.False(game.CompletePanel.activeSelf);
        Frames(70);
        Assert.True(game.CompletePanel.activeSelf);
        Assert.Contains("Unity Ads shows the default placement", Log);
    }

    [Fact]
    public void GameCompOnAnOlderLevelUnlocksNothing()
    {
        // The stored level 3 is already past level 1, so completing level 1 must leave it at 3.
        PlayerPrefs.SetInt("level", 3);
        Uimanager game = GamePlay(1, 1);

        game.GameComp();

        Assert.Equal(3, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void GameFailShowsThePanelAfterASecond()
    {
        Uimanager game = GamePlay(1, 1);
        ClearLog();

        // The fail panel is delayed like the complete panel: it is hidden right after the call and
        // shown after 70 frames.
        game.GameFail();
        Assert.False(game.FailPanel.activeSelf);
        Frames(70);
        Assert.True(game.FailPanel.activeSelf);
        Assert.Contains("Unity Ads shows", Log);
    }

    [Fact]
    public void PauseSlowsTimeAndResumeRestoresIt()
    {
        Uimanager game = GamePlay(1, 1);
        ClearLog();

        // Pause sets timeScale to 0.001, not 0, and shows an ad. Resume puts it back to exactly 1.
        game.GamePause();
        Assert.True(game.PausePanel.activeSelf);
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Contains("Unity Ads shows", Log);
        game.Resume();
        Assert.False(game.PausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ReplayReloadsGamePlayAndHomeLoadsMenu()
    {
        Uimanager game = GamePlay(1, 1);
        game.GamePause();
        ClearLog();

        // Replay from a paused game must first reset timeScale to 1. The old Uimanager then reads
        // as destroyed because the scene reloaded.
        game.Replay();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.False(game);
        Assert.Contains("Google interstitial shows", Log);
        // A frame must pass before the reloaded scene's Uimanager can be found.
        Frames(1);
        game = Object.FindObjectOfType<Uimanager>();
        game.GamePause();
        // Home from pause also restores time and lands on Menu with its UiController.
        game.Home();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(Object.FindObjectOfType<UiController>());
    }

    [Fact]
    public void TouchButtonsDriveTheControlHub()
    {
        Uimanager game = GamePlay(1, 1);
        controlHub hub = game.chub;

        // Two presses still leave Vertical at 1.7. ForwardUp returns it to 0.
        game.ForwardDown();
        game.ForwardDown();
        Assert.Equal(1.7f, hub.Vertical, 3);
        game.ForwardUp();
        Assert.Equal(0, hub.Vertical);
        game.RightDown();
        Assert.Equal(0.35f, hub.Horizontal, 3);
        game.RightUp();
        // Left and right give Horizontal -0.35 and 0.35, and releasing returns it to 0.
        game.LefttDown();
        Assert.Equal(-0.35f, hub.Horizontal, 3);
        game.LeftUp();
        Assert.Equal(0, hub.Horizontal);
        // The hub flags are checked only after reverse(), which is called after each group of down
        // or up calls.
        game.ReverseDown();
        game.ResetDown();
        game.reverse();
        Assert.True(hub.rearBrakeOn && hub.restartBike && hub.reverse);
        game.ReverseUp();
        game.ResetUp();
        game.reverse();
        Assert.False(hub.rearBrakeOn || hub.restartBike || hub.reverse);
    }

    [Fact]
    public void RewardedVideoDoublesTheLevelCash()
    {
        Uimanager game = GamePlay(1, 1);
        game.GameComp();
        Frames(70);

        // After completion, a completed video doubles the level's cash, 150 to 300, and hides the
        // reward button.
        game.Rewardedvideo();

        Assert.Equal(300, PlayerPrefs.GetInt("Cash"));
        Assert.False(game.rewardBtn.activeSelf);
    }

    [Fact]
    public void SkippedOrFailedVideosPayNothing()
    {
        Uimanager game = GamePlay(1, 1);
        game.GameComp();

        // Skipped and failed videos leave cash at 150 and the button visible. Advertisement.Result
        // stays Failed for the rest of this test.
        Advertisement.Result = ShowResult.Skipped;
        game.Rewardedvideo();
        Advertisement.Result = ShowResult.Failed;
        game.Rewardedvideo();

        Assert.Equal(150, PlayerPrefs.GetInt("Cash"));
        Assert.True(game.rewardBtn.activeSelf);
    }
}
