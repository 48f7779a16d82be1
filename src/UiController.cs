/*
 * Runs the main menu and the bike, player and level selection screens, then loads the "GamePlay"
 * scene. Start fills lists from the children of several parent transforms, writes default
 * PlayerPrefs values, shows the saved bike and player in the menu preview and enables the unlocked
 * level buttons. The screens follow in order: Play opens bike selection (Right, Left, Buy_, Next),
 * then player selection (RightPlayer, LeftPlayer, Buy_Player, NextToGamePlay), then level
 * selection (Levels) and Play_Game. Choices are saved to PlayerPrefs and to the static fields
 * selectedBike, selectedPlayer and SelectedLevel, which stay set across the scene load. Update
 * eases the camera toward the shown bike or player while bikes_ or Players_ is set, fills the spec
 * bars and refreshes the cash and loading text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UiController : MonoBehaviour 
{
    [Header("Generic Data")][Space(10)]
   public SoundController soundController;
    [Space(10)] [Header("Menu Data")]
    public GameObject MenuPanel;

    public GameObject BikePanel;
    public GameObject PlayerPanel;
    public Transform Cam;
    public Transform mainPos;
    public GameObject Bike;
    public GameObject PlayerP;
    public GameObject LevelPanel;

    public GameObject StorePanel;
    public GameObject ExitPanel;
    public GameObject LoadingPanel;
    public GameObject SettingPanel;
    public Image sounds;
    public Image music;
    public Sprite on;
    public Sprite off;

    public Image LoadingBar;
    public Text Loader;

    [Space(10)]
    [Header("Vehicles Data")]
    public Transform BikesParent;
    public Transform PosParent;
    /// <summary>
    /// Camera targets, one per bike, filled in Start from the children of PosParent and indexed by
    /// n; it needs an entry for each child of BikesParent.
    /// </summary>
    public List<Transform> Pos = new List<Transform>();
    public Transform Specs;
    /// <summary>
    /// Spec panels, one per bike, indexed by n; ShowBikes hides them all and then shows the current
    /// one.
    /// </summary>
    public List<Transform> BikeSpecs = new List<Transform>();
    public Text BikePrice;
    public Text Cash;

    [System.Serializable]
    public class Bikes
    {
        public Image Speed;
        public Image Acceleration;
        public Transform parent;
        public float speedvalue;
        public float accelvalue;
        public int price;
    }
    /// <summary>
    /// Indexed by n, so it needs one element for each child of BikesParent.
    /// </summary>
    public Bikes[] My_bikes;

    /// <summary>
    /// Set while the bike screen is open; Update only moves the camera and fills the bars while it
    /// is true.
    /// </summary>
    public bool bikes_ = false;
    public GameObject Buy;
    public GameObject Select;
    /// <summary>
    /// Lerp factor shared by the bike and player camera moves. It is reset to 0 on every change of
    /// choice, so the ease starts over.
    /// </summary>
    private float tr = 0;
    /// <summary>
    /// Index of the bike on show. Right and Left keep it between 0 and BikesParent.childCount - 1.
    /// </summary>
    private int n = 0;
    /// <summary>
    /// Static, so it keeps its value when the gameplay scene loads; Uimanager reads it there.
    /// </summary>
    public static int selectedBike;

    [Header("Players Data")]
    [Space(10)]
    public Transform PlayersParent;
    public List<Transform> player = new List<Transform>();
    public Transform PlayerPosParent;
    public List<Transform> PlayerPos = new List<Transform>();

    public Text MyCash;
    public Text PlayerCash;
    /// <summary>
    /// Price per player model, indexed by Player_n.
    /// </summary>
    public int[] playerprice;
    public bool Players_ = false;
    public GameObject buy_;
    public GameObject select_;
    private int Player_n = 0;
    public static int selectedPlayer;


    [Space(10)]
    [Header("Levels Data")]
    public Transform LevelParent;
    public List<Transform> GameLevels = new List<Transform>();
    public GameObject PlayBtn;
    /// <summary>
    /// Number of level buttons to enable, read from the "level" key after it is clamped.
    /// </summary>
    private int unlock;
    public GameObject rew1;
    public GameObject rew2;

    /// <summary>
    /// The 1-based number passed to Levels; Uimanager subtracts 1 to index its level list.
    /// </summary>
    public static int SelectedLevel;

    void Start()
    {
        n = 0;
        Player_n = 0;
        // The lists are appended to, not cleared. Because Start runs once, each list ends up with
        // one entry per child.
        for (int i = 0; i < PosParent.childCount; i++)
        {
            Pos.Add(PosParent.GetChild(i));
        }
        for (int i = 0; i < Specs.childCount; i++)
        {
            BikeSpecs.Add(Specs.GetChild(i));
        }

        for (int i = 0; i < PlayersParent.childCount; i++) // adding player
        {
            player.Add(PlayersParent.GetChild(i));
        }
        for (int i = 0; i < PlayerPosParent.childCount; i++) // adding player pos
        {
            PlayerPos.Add(PlayerPosParent.GetChild(i));
        }
        for (int i = 0; i < LevelParent.childCount; i++)
        {
            GameLevels.Add(LevelParent.GetChild(i));
        }
        // Each default is written only when its key is missing, so saved settings and purchases
        // persist. For sound and music, 1 means on.
        if (!PlayerPrefs.HasKey("sound"))
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        if (!PlayerPrefs.HasKey("music"))
        {
            PlayerPrefs.SetInt("music", 1);
        }
        if (!PlayerPrefs.HasKey("Cash")) // for cash
        {
            PlayerPrefs.SetInt("Cash", 0);
        }

        // The first bike and player are marked owned (1). Other "bike_" and "player_" keys read as
        // 0 from GetInt until bought, which ShowBikes and ShowPlayers treat as not owned.
        if (!PlayerPrefs.HasKey("bike_0"))
        {
            PlayerPrefs.SetInt("bike_0", 1);
        }
        if (!PlayerPrefs.HasKey("player_0"))
        {
            PlayerPrefs.SetInt("player_0", 1);
        }

        if (!PlayerPrefs.HasKey("level"))
        {
            PlayerPrefs.SetInt("level", 1);
        }

        // Uimanager.GameComp can raise "level" past the last level. With 10 level buttons, a
        // stored 11 becomes 10, which keeps the loop below within GameLevels.
        if (PlayerPrefs.GetInt("level") > LevelParent.childCount)
        {
            PlayerPrefs.SetInt("level", LevelParent.childCount);
        }

        unlock = PlayerPrefs.GetInt("level");
        print(unlock);
        if (!PlayerPrefs.HasKey("Selected"))
        {
            PlayerPrefs.SetInt("Selected", 0);
        }
        if (!PlayerPrefs.HasKey("Selectedp"))
        {
            PlayerPrefs.SetInt("Selectedp", 0);
        }

        // The menu preview turns on the child of Bike and PlayerP that matches the saved choices.
        Bike.transform.GetChild(PlayerPrefs.GetInt("Selected")).gameObject.SetActive(true);
        PlayerP.transform.GetChild(PlayerPrefs.GetInt("Selectedp")).gameObject.SetActive(true);

        // Enables buttons 0 to unlock - 1; for example, unlock 3 enables the first three levels.
        for (int i = 0; i < unlock; i++)
        {
            GameLevels[i].GetComponent<Button>().interactable = true;
        }
        
        if (soundController == null)
        {
            soundController = FindObjectOfType<SoundController>();
        }

        if (soundController != null)
        {
            print("DF0");
            soundController.MenuMusicPlay();
        }

        SetSoundsValues();
        // The 0/1 music value doubles as the global listener volume, so 0 mutes all audio.
        AudioListener.volume = PlayerPrefs.GetInt("music");
    }
   
    /// <summary>
    /// Opens bike selection and hides the menu preview. It puts the camera at mainPos and shows
    /// bike 0, so Update eases from there toward Pos[0].
    /// </summary>
    public void Play()
    {
        BikePanel.SetActive(true);
        MenuPanel.SetActive(false);
        Bike.SetActive(false);
        PlayerP.SetActive(false);
        BikesParent.gameObject.SetActive(true);
        bikes_ = true;
        n=0;
        Cam.position = mainPos.position;
        Cam.rotation = mainPos.rotation;
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
        ShowBikes();
    }
   public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id="+Application.identifier);
    }
   public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        
    }

    public void Store()
    {
        StorePanel.SetActive(true);
      
    }

    public void Setting()
    {
        SettingPanel.SetActive(true);
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
        if (AdsManager.Instance)
        {
            AdsManager.Instance.SettingAd();
        }
    }
    public void Exit()
    {
        ExitPanel.SetActive(true);
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ExitAd();
        }
    }

    public void StoreClose()
    {
        StorePanel.SetActive(false);
      
    }
  public void InApp_Purchase(int CashValue)
    {
    }
  public void WatchVideo()
    {
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    if (AdsManager.Instance)
    {
            // The handler removes itself after one result. Removing before adding keeps one
            // subscription, so repeated taps before a result pay the reward once.
            AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.RewardedVideo(AdsManager.RewardType.Cash, 1);
            }

    }

    /// <summary>
    /// A Cash reward is credited only when the result is Completed. It adds a fixed 100, whatever
    /// amount is passed. The handler unsubscribes on every result, so each request gets one
    /// callback.
    /// </summary>
    private void Instance_OnRewardedVideoCallBack(AdsManager.VideoResults result, AdsManager.RewardType reward, int amount)
    {
        if (result == AdsManager.VideoResults.Completed)
        {
            if (reward == AdsManager.RewardType.Cash)
            {
                PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 100);
            }
        }
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
    }

    /// <summary>
    /// Picks the on sprite when a value is 1 and off for anything else. SetNativeSize resizes each
    /// icon to its new sprite.
    /// </summary>
    void SetSoundsValues()
    {
        if (PlayerPrefs.GetInt("sound")==1)
        {
            sounds.sprite = on;
            sounds.SetNativeSize();
        }
        else
        {
            sounds.sprite = off;
            sounds.SetNativeSize();
        }

        if (PlayerPrefs.GetInt("music") == 1)
        {
            music.sprite = on;
            music.SetNativeSize();
        }
        else
        {
            music.sprite = off;
            music.SetNativeSize();
        }
    }

    /// <summary>
    /// Toggles the stored value and the global AudioListener.volume together, then updates the
    /// icons.
    /// </summary>
    public void Music_Btn()
    {
        if (PlayerPrefs.GetInt("music")==1)
        {
            PlayerPrefs.SetInt("music", 0);
            AudioListener.volume = 0;
        }
        else
        {
            PlayerPrefs.SetInt("music", 1);
            AudioListener.volume = 1;
        }

        SetSoundsValues();
    }
    /// <summary>
    /// Only flips the stored "sound" flag and its icon; no audio setting changes here.
    /// </summary>
    public void Sound_Btn()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            PlayerPrefs.SetInt("sound", 0);
        }
        else
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        SetSoundsValues();
    }
    public void SettingClose()
    {
        SettingPanel.SetActive(false);
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }
  public void ExitYes()
    {
        Application.Quit();
    }
  public void  ExitNo()
    {
        ExitPanel.SetActive(false);
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }

    /// <summary>
    /// Undoes Play. With bikes_ false, Update stops moving the camera, so it is put back at mainPos
    /// directly.
    /// </summary>
    public void Back2Menu()
    {
        MenuPanel.SetActive(true);
        BikePanel.SetActive(false);
        Bike.SetActive(true);
        PlayerP.SetActive(true);
        bikes_ = false;
        BikesParent.gameObject.SetActive(false);
        Cam.position = mainPos.position;
        Cam.rotation = mainPos.rotation;
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }

    /// <summary>
    /// Steps forward and wraps around; with 4 bikes, n goes from 3 back to 0.
    /// </summary>
    public void Right()
    {
       
        if (n < BikesParent.childCount - 1)
        {
            n++;
        }
        else
        {
            n = 0;
        }
        
        ShowBikes();
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }

    /// <summary>
    /// Steps back and wraps around; with 4 bikes, n goes from 0 to 3.
    /// </summary>
    public void Left()
    {
      
        if (n==0)
        {
            n = BikesParent.childCount - 1;
        }
        else
        {
            n--;
        }
       
        ShowBikes();
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }
    /// <summary>
    /// Shows the spec panel and price for bike n. It sets the bars to 0 so Update refills them, and
    /// resets tr so the camera eases again toward Pos[n].
    /// </summary>
    void ShowBikes()
    {
        for (int i = 0; i < BikeSpecs.Count; i++)
        {
            BikeSpecs[i].gameObject.SetActive(false);
        }
        BikeSpecs[n].gameObject.SetActive(true);

        My_bikes[n].Speed.fillAmount = 0;
        My_bikes[n].Acceleration.fillAmount = 0;
        My_bikes[n].parent.gameObject.SetActive(true);
        tr = 0;

        BikePrice.text = My_bikes[n].price.ToString();

        // 0 means not owned and shows Buy with the price row; 1 means owned and shows Select. Any
        // other stored value leaves the buttons as they were.
        if (PlayerPrefs.GetInt("bike_" + n) == 0)
        {
            Buy.SetActive(true);
            Select.SetActive(false);
            BikePrice.transform.parent.gameObject.SetActive(true);
        }else if (PlayerPrefs.GetInt("bike_" + n) == 1)
        {
            Buy.SetActive(false);
            Select.SetActive(true);
            BikePrice.transform.parent.gameObject.SetActive(false);
        }

        Cash.text = PlayerPrefs.GetInt("Cash").ToString();

    }
    #region Players

    
    /// <summary>
    /// Saves the shown bike n as selectedBike and as "Selected", then opens player selection at
    /// player 0 with a fresh camera ease.
    /// </summary>
    public void Next()
    {
        PlayerPanel.SetActive(true);
        BikePanel.SetActive(false);
        Players_ = true;
        bikes_ = false;
        selectedBike = n;
        Player_n = 0;
        tr = 0;
        PlayersParent.gameObject.SetActive(true);
        BikesParent.gameObject.SetActive(false);

        PlayerPrefs.SetInt("Selected", selectedBike);
        ShowPlayers();
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }

    }

    /// <summary>
    /// Charges only when Cash is at least the price. For example, Cash 500 and price 300 leave 200
    /// and set "bike_n" to 1. When cash is short, nothing is saved and the buttons stay on Buy.
    /// </summary>
    public void Buy_()
    { 
        if (PlayerPrefs.GetInt("Cash")>= My_bikes[n].price)
        {
            PlayerPrefs.SetInt("bike_" + n,1);
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - My_bikes[n].price);
            
        }
        if (PlayerPrefs.GetInt("bike_" + n) == 0)
        {
            Buy.SetActive(true);
            Select.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("bike_" + n) == 1)
        {
            Buy.SetActive(false);
            Select.SetActive(true);
            BikePrice.transform.parent.gameObject.SetActive(false);
        }
        Cash.text = PlayerPrefs.GetInt("Cash").ToString();
        MyCash.text = PlayerPrefs.GetInt("Cash").ToString();
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }

    /// <summary>
    /// Returns to the bike screen at bike 0, not at the bike chosen before.
    /// </summary>
    public void Back2Bikes()
    {
        BikePanel.SetActive(true);
        PlayerPanel.SetActive(false);
        Players_ = false;
        bikes_ = true;
        PlayersParent.gameObject.SetActive(false);
        BikesParent.gameObject.SetActive(true);
        n= 0;
        ShowBikes();

        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }

   /// <summary>
   /// Wraps over the children of PlayersParent, the same way Right does for bikes.
   /// </summary>
   public  void RightPlayer()
    {
        if (Player_n < PlayersParent.childCount-1)
        {
            Player_n++;
        }
        else
        {
            Player_n = 0;
        }
        ShowPlayers();
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }

  public  void LeftPlayer()
    {
        if (Player_n == 0)
        {
            Player_n = PlayersParent.childCount - 1;
        }
        else
        {
            Player_n--;
        }
        ShowPlayers();

        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }

    /// <summary>
    /// Turns on the player model at Player_n and resets tr, so Update eases the camera toward
    /// PlayerPos[Player_n]. The price row shows only while "player_" for that index is 0.
    /// </summary>
    void ShowPlayers()
    {
        player[Player_n].gameObject.SetActive(true);
        tr = 0;
        if (PlayerPrefs.GetInt("player_"+Player_n)==0)
        {
            buy_.SetActive(true);
            select_.SetActive(false);
            PlayerCash.text = playerprice[Player_n].ToString();
            PlayerCash.transform.parent.gameObject.SetActive(true);
        }
        else  if (PlayerPrefs.GetInt("player_" + Player_n) == 1)
        {
            buy_.SetActive(false);
            select_.SetActive(true);
            PlayerCash.transform.parent.gameObject.SetActive(false);
        }
    }

   /// <summary>
   /// Follows the same rule as Buy_, using playerprice[Player_n] and the "player_" keys.
   /// </summary>
   public void Buy_Player()
   {

        if (PlayerPrefs.GetInt("Cash") >= playerprice[Player_n])
        {
            PlayerPrefs.SetInt("player_" + Player_n, 1);
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - playerprice[Player_n]);

        }
        if (PlayerPrefs.GetInt("player_" + Player_n) == 0)
        {
            buy_.SetActive(true);
            select_.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("player_" + Player_n) == 1)
        {
            buy_.SetActive(false);
            select_.SetActive(true);
            PlayerCash.transform.parent.gameObject.SetActive(false);
        }
        Cash.text = PlayerPrefs.GetInt("Cash").ToString();
        MyCash.text = PlayerPrefs.GetInt("Cash").ToString();

        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }

    #endregion

  /// <summary>
  /// Saves Player_n as selectedPlayer and "Selectedp". Clearing Players_ stops Update from moving
  /// the camera, so it stays where it is.
  /// </summary>
  public  void NextToGamePlay()
    {
        LevelPanel.SetActive(true);
        PlayerPanel.SetActive(false);
        Players_ = false;
        selectedPlayer = Player_n;

        PlayerPrefs.SetInt("Selectedp", selectedPlayer);

        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }

    /// <summary>
    /// Called by each level button with its 1-based number; shows the Play button once a level is
    /// picked.
    /// </summary>
    public void Levels(int level)
    {
        PlayBtn.SetActive(true);
        SelectedLevel = level;
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }

   /// <summary>
   /// Reopens player selection at player 0 and sets Players_ so the camera eases again.
   /// </summary>
   public void Back2Players()
    {
        PlayerPanel.SetActive(true);
        Players_ = true;
        LevelPanel.SetActive(false);
        Player_n = 0;
        ShowPlayers();
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
    }
    AsyncOperation asyncLoad;

    /// <summary>
    /// Scene "GamePlay" must be in the build settings. isLoading starts the progress display in
    /// Update.
    /// </summary>
    public void Play_Game()
    {
        LoadingPanel.SetActive(true);
        isLoading = true;
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
        if (AdsManager.Instance)
        {
            AdsManager.Instance.HideBanner();
            AdsManager.Instance.LoadingAd();

        }
        asyncLoad = SceneManager.LoadSceneAsync("GamePlay");
    }
    bool isLoading = false;
    /// <summary>
    /// Seconds until tr reaches 1, when each Lerp returns its target exactly.
    /// </summary>
    private float time2reach = 3.5f;

       /// <summary>
       /// tr grows 1/time2reach per second, and each frame lerps from the current pose, so the
       /// camera eases in and snaps to the target after time2reach seconds.
       /// </summary>
       void Update()
      {
           if (bikes_)
        {
            tr += Time.deltaTime / time2reach;
            Cam.position = Vector3.Lerp(Cam.position, Pos[n].position, tr);
            Cam.rotation = Quaternion.Lerp(Cam.rotation, Pos[n].rotation, tr);
            // The bars grow by 0.02 per frame, so the speed depends on frame rate. A target of 0.8
            // takes 40 frames, and the bar can pass its target by up to 0.02.
            if (My_bikes[n].Speed.fillAmount<My_bikes[n].speedvalue)
            {
                My_bikes[n].Speed.fillAmount += 0.02f;
            }
            if (My_bikes[n].Acceleration.fillAmount < My_bikes[n].accelvalue)
            {
                My_bikes[n].Acceleration.fillAmount += 0.02f;
            }
       }

        if (Players_)
        {
            tr += Time.deltaTime / time2reach;
            Cam.position = Vector3.Lerp(Cam.position, PlayerPos[Player_n].position, tr);
            Cam.rotation = Quaternion.Lerp(Cam.rotation, PlayerPos[Player_n].rotation, tr);
        }

        // Cash text is refreshed every frame, so a reward credited in the video callback shows up
        // without any further call.
        Cash.text = PlayerPrefs.GetInt("Cash").ToString();
        MyCash.text = PlayerPrefs.GetInt("Cash").ToString();

        // asyncLoad is only assigned once isLoading is true, and the && short-circuit keeps it
        // from being read before that.
        if (isLoading == true && !asyncLoad.isDone)
        {
            LoadingBar.fillAmount = asyncLoad.progress;
            // Shows progress as a percentage; a progress of 0.5 shows "50 %".
            Loader.text = (LoadingBar.fillAmount * 100) + " %";
        }


        // The reward buttons rew1 and rew2 are shown only while a rewarded video is reported
        // available, and this is checked every frame.
        if(AdsManager.Instance)
     {
            if (AdsManager.Instance.hasUnityAds_RewardedVideo())
            {
                rew1.SetActive(true);
                rew2.SetActive(true);
            }
            else
            {
                rew1.SetActive(false);
                rew2.SetActive(false);
            }
        }

      
    }

}
