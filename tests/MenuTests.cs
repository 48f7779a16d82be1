/*
 * Tests that drive the Menu scene's UiController: first-launch defaults in PlayerPrefs, the bike,
 * rider and level pickers with wraparound, buying with stored Cash, settings toggles, store and
 * exit panels, store links, and rewarded cash. Prefs set before Menu() act as the stored state on
 * launch. The assertions read PlayerPrefs keys, static selections and UI state. Frames lets the
 * camera glides, spec bars and loading bar move on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : SceneTest
{
    [Fact]
    public void FirstLaunchStoresDefaultsAndOpensLevelOne()
    {
        UiController ui = Menu();
        SoundController sound = Object.FindObjectOfType<SoundController>();

        // A first launch stores sound and music as on, owns bike_0 and player_0, and unlocks level
        // 1. It shows the first bike and rider, and only the first level button is interactable.
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.True(PlayerPrefs.HasKey("Cash") && PlayerPrefs.HasKey("Selected") && PlayerPrefs.HasKey("Selectedp"));
        Assert.Equal(1, PlayerPrefs.GetInt("bike_0"));
        Assert.Equal(1, PlayerPrefs.GetInt("player_0"));
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.True(ui.Bike.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(ui.PlayerP.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(ui.GameLevels[0].GetComponent<Button>().interactable);
        Assert.False(ui.GameLevels[1].GetComponent<Button>().interactable);
        Assert.Same(sound.MenuMusic, sound.MusicSource.clip);
        Assert.True(sound.MusicSource.isPlaying);
        Assert.Same(ui.on, ui.sounds.sprite);
        Assert.Same(ui.on, ui.music.sprite);
    }

    [Fact]
    public void LaunchClampsLevelAndShowsStoredChoices()
    {
        // A stored level of 11 is cut back to 10, which unlocks the tenth button at index 9.
        // Selected 2 shows bike child 2, and music 0 shows the off sprite.
        PlayerPrefs.SetInt("level", 11);
        PlayerPrefs.SetInt("Selected", 2);
        PlayerPrefs.SetInt("music", 0);

        UiController ui = Menu();

        Assert.Equal(10, PlayerPrefs.GetInt("level"));
        Assert.True(ui.GameLevels[9].GetComponent<Button>().interactable);
        Assert.True(ui.Bike.transform.GetChild(2).gameObject.activeSelf);
        Assert.Same(ui.off, ui.music.sprite);
    }

    [Fact]
    public void BikePickerGlidesToTheBikeAndFillsItsSpecs()
    {
        UiController ui = Menu();

        // Play swaps the menu panel for the bike panel. Bike 0 is owned, so Select is shown.
        ui.Play();
        Assert.True(ui.BikePanel.activeSelf && ui.BikesParent.gameObject.activeSelf);
        Assert.False(ui.MenuPanel.activeSelf);
        Assert.True(ui.Select.activeSelf);
        // Bike 1 costs 500 and isn't owned, so Buy replaces Select and its spec panel replaces
        // bike 0's.
        ui.Right();
        Assert.Equal("500", ui.BikePrice.text);
        Assert.True(ui.Buy.activeSelf && ui.BikeSpecs[1].gameObject.activeSelf);
        Assert.False(ui.Select.activeSelf || ui.BikeSpecs[0].gameObject.activeSelf);
        // After 240 frames the camera has glided to Pos[1] on x. The spec bars may stop up to
        // 0.021 past their target values.
        Frames(240);
        Assert.Equal(ui.Pos[1].position.x, ui.Cam.position.x, 3);
        Assert.InRange(ui.My_bikes[1].Speed.fillAmount, ui.My_bikes[1].speedvalue, ui.My_bikes[1].speedvalue + 0.021f);
        Assert.InRange(ui.My_bikes[1].Acceleration.fillAmount, ui.My_bikes[1].accelvalue, ui.My_bikes[1].accelvalue + 0.021f);

        // Back2Menu restores the menu panel and bike, hides the picker, and returns the camera to
        // mainPos on z.
        ui.Back2Menu();
        Assert.True(ui.MenuPanel.activeSelf && ui.Bike.activeSelf);
        Assert.False(ui.BikePanel.activeSelf || ui.BikesParent.gameObject.activeSelf);
        Assert.Equal(ui.mainPos.position.z, ui.Cam.position.z);
    }

    [Fact]
    public void PickersWrapBothWays()
    {
        UiController ui = Menu();

        ui.Play();
        // Left from bike 0 wraps to the last bike, priced 2500. Right wraps back to the owned bike
        // 0.
        ui.Left();
        Assert.Equal("2500", ui.BikePrice.text);
        ui.Right();
        Assert.True(ui.Select.activeSelf);
        ui.Next();
        // The rider picker wraps the same way: the last rider costs 600, and rider 0 is owned.
        ui.LeftPlayer();
        Assert.Equal("600", ui.PlayerCash.text);
        ui.RightPlayer();
        Assert.True(ui.select_.activeSelf);
    }

    [Fact]
    public void BuyingABikeWithEnoughCashUnlocksIt()
    {
        PlayerPrefs.SetInt("Cash", 700);
        UiController ui = Menu();

        ui.Play();
        ui.Right();
        // With 700 cash, buying the 500 bike stores bike_1, leaves 200 and updates MyCash. It also
        // swaps Buy for Select.
        ui.Buy_();

        Assert.Equal(1, PlayerPrefs.GetInt("bike_1"));
        Assert.Equal(200, PlayerPrefs.GetInt("Cash"));
        Assert.True(ui.Select.activeSelf);
        Assert.False(ui.Buy.activeSelf);
        Assert.Equal("200", ui.MyCash.text);
    }

    [Fact]
    public void BuyingWithoutEnoughCashChangesNothing()
    {
        PlayerPrefs.SetInt("Cash", 100);
        UiController ui = Menu();

        ui.Play();
        ui.Right();
        // 100 cash is below both the 500 bike and the 300 rider, so neither purchase stores
        // anything or spends cash.
        ui.Buy_();
        Assert.Equal(0, PlayerPrefs.GetInt("bike_1"));
        Assert.True(ui.Buy.activeSelf);
        ui.Next();
        ui.RightPlayer();
        ui.Buy_Player();
        Assert.Equal(0, PlayerPrefs.GetInt("player_1"));
        Assert.True(ui.buy_.activeSelf);
        Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void RiderPickerStoresTheBikeAndSellsRiders()
    {
        PlayerPrefs.SetInt("Cash", 300);
        UiController ui = Menu();
        ui.Play();
        ui.Right();

        // Next stores the bike shown, 1, both in the static selectedBike and in the Selected pref.
        // It then swaps the bike picker for the rider picker.
        ui.Next();
        Assert.Equal(1, UiController.selectedBike);
        Assert.Equal(1, PlayerPrefs.GetInt("Selected"));
        Assert.True(ui.PlayerPanel.activeSelf && ui.PlayersParent.gameObject.activeSelf && ui.select_.activeSelf);
        Assert.False(ui.BikePanel.activeSelf || ui.BikesParent.gameObject.activeSelf);
        ui.RightPlayer();
        Assert.Equal("300", ui.PlayerCash.text);
        Assert.True(ui.buy_.activeSelf);
        // Rider 1 costs exactly the 300 held, so the purchase succeeds and leaves 0.
        ui.Buy_Player();
        Assert.Equal(1, PlayerPrefs.GetInt("player_1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        Assert.True(ui.select_.activeSelf);
        Frames(240);
        Assert.Equal(ui.PlayerPos[1].position.x, ui.Cam.position.x, 3);

        // Back2Bikes returns to the bike panel with BikePrice reading 0.
        ui.Back2Bikes();
        Assert.True(ui.BikePanel.activeSelf);
        Assert.False(ui.PlayerPanel.activeSelf);
        Assert.Equal("0", ui.BikePrice.text);
    }

    [Fact]
    public void LevelPickerStoresTheRiderAndShowsPlay()
    {
        UiController ui = Menu();
        ui.Play();
        ui.Next();
        ui.RightPlayer();

        // NextToGamePlay stores the rider shown in Selectedp. PlayBtn stays hidden until Levels
        // picks a level, which it stores in the static SelectedLevel.
        ui.NextToGamePlay();
        Assert.Equal(1, PlayerPrefs.GetInt("Selectedp"));
        Assert.True(ui.LevelPanel.activeSelf);
        Assert.False(ui.PlayerPanel.activeSelf || ui.PlayBtn.activeSelf);
        ui.Levels(3);
        Assert.Equal(3, UiController.SelectedLevel);
        Assert.True(ui.PlayBtn.activeSelf);

        ui.Back2Players();
        Assert.True(ui.PlayerPanel.activeSelf);
        Assert.False(ui.LevelPanel.activeSelf);
    }

    [Fact]
    public void PlayGameShowsTheLoadingBarAndLoadsGamePlay()
    {
        UiController ui = Menu();
        ui.Levels(1);
        ClearLog();

        // Starting the game hides the banner, shows an interstitial and opens the loading panel.
        ui.Play_Game();
        Assert.True(ui.LoadingPanel.activeSelf);
        Assert.Contains("Google banner hides", Log);
        Assert.Contains("Google interstitial shows", Log);
        // After two frames the bar is half full with text "50 %". Two more frames make GamePlay
        // the active scene.
        Frames(2);
        Assert.Equal(0.5f, ui.LoadingBar.fillAmount);
        Assert.Equal("50 %", ui.Loader.text);
        Frames(2);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.NotNull(Object.FindObjectOfType<Uimanager>());
    }

    [Fact]
    public void SettingsToggleMusicAndSound()
    {
        UiController ui = Menu();
        SoundController sound = Object.FindObjectOfType<SoundController>();
        ClearLog();

        // Opening settings plays the click sound and a Unity-first ad.
        ui.Setting();
        Assert.True(ui.SettingPanel.activeSelf);
        Assert.Contains("Unity Ads shows", Log);
        Assert.True(sound.ButtonSource.isPlaying);
        // Music off stores 0 and mutes AudioListener. Toggling again brings the volume back to 1.
        ui.Music_Btn();
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(ui.off, ui.music.sprite);
        ui.Music_Btn();
        Assert.Equal(1, AudioListener.volume);
        ui.Sound_Btn();
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Same(ui.off, ui.sounds.sprite);

        // A fresh AudioSource replaces ButtonSource so the isPlaying check sees only what
        // SettingClose does. With sound off, it plays nothing.
        sound.ButtonSource = sound.gameObject.AddComponent<AudioSource>();
        ui.SettingClose();
        Assert.False(ui.SettingPanel.activeSelf);
        Assert.False(sound.ButtonSource.isPlaying);

        // With music stored as off, a fresh Menu load must mute the listener again even after the
        // volume is forced to 1.
        ui.Music_Btn();
        AudioListener.volume = 1;
        Menu();
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void StoreOpensAndCloses()
    {
        UiController ui = Menu();

        ui.Store();
        Assert.True(ui.StorePanel.activeSelf);
        ui.StoreClose();
        Assert.False(ui.StorePanel.activeSelf);
    }

    [Fact]
    public void ExitAsksThenQuits()
    {
        UiController ui = Menu();
        ClearLog();

        ui.Exit();
        Assert.True(ui.ExitPanel.activeSelf);
        Assert.Contains("Google interstitial shows", Log);
        ui.ExitNo();
        Assert.False(ui.ExitPanel.activeSelf);
        // ExitNo only closes the panel. ExitYes quits, which EngineHost records.
        ui.ExitYes();
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void RateUsAndMoreGamesOpenStorePages()
    {
        UiController ui = Menu();

        ui.RateUs();
        ui.MoreGames();

        // Rate us opens the details page for this app's identifier. Only the prefix of the
        // developer page is checked.
        Assert.Contains("Opens https://play.google.com/store/apps/details?id=" + Application.identifier, Log);
        Assert.Contains("Opens https://play.google.com/store/apps/developer?id=", Log);
    }

    [Fact]
    public void WatchVideoPaysCashOncePerVideo()
    {
        UiController ui = Menu();
        // With Unity Ads available, both reward buttons are shown.
        Assert.True(ui.rew1.activeSelf && ui.rew2.activeSelf);

        // Each video pays 100. After a frame both cash texts show it, and a second video brings
        // the stored total to 200.
        ui.WatchVideo();
        Frames(1);
        Assert.Equal("100", ui.Cash.text);
        Assert.Equal("100", ui.MyCash.text);
        ui.WatchVideo();
        Assert.Equal(200, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void WithoutUnityAdsTheVideoComesFromGoogleAndPaysOnlyForCash()
    {
        // Emptying the Unity game ID before the first frame keeps Unity Ads off, which hides rew1.
        SceneManager.LoadScene("Menu");
        AdsManager.Instance.UnityAdsIds = "";
        Frames(1);
        UiController ui = Object.FindObjectOfType<UiController>();
        Assert.False(ui.rew1.activeSelf);

        // The videos then come from Google, and each still pays 100.
        ui.WatchVideo();
        Assert.Contains("Google rewarded video shows", Log);
        Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
        ClearLog();
        ui.WatchVideo();
        Assert.Contains("Google rewarded video shows", Log);
        Assert.Equal(200, PlayerPrefs.GetInt("Cash"));
        ClearLog();
        // The AdTEst Rewarded button also shows a Google rewarded video but pays no cash, so the
        // total stays 200.
        Object.FindObjectOfType<AdTEst>().Rewarded();
        Assert.Contains("Google rewarded video shows", Log);
        Assert.Equal(200, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void ButtonClickIsSilentWhileSoundIsOff()
    {
        // With sound stored as off, a button press must leave the click source silent.
        PlayerPrefs.SetInt("sound", 0);
        UiController ui = Menu();

        ui.Play();

        Assert.False(Object.FindObjectOfType<SoundController>().ButtonSource.isPlaying);
    }
}
