/*
 * Runs the gameplay scene's UI and touch input. Start collects the bike and level children and
 * turns on the level and vehicle chosen in the menu through UiController's static fields. SetCam
 * then enables the matching camera and controls, and Start picks a random skybox. GameComp and
 * GameFail show their panels after one second; pause, resume, home and replay set Time.timeScale
 * and load scenes. The button handlers write steering, throttle, brake and reset values into chub,
 * and a rewarded video credits GameCash a second time.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Uimanager : MonoBehaviour
{
    [Space(15)]
    [Header("UI Data")]
    public GameObject CompletePanel;
    public GameObject PausePanel;
    public GameObject FailPanel;
    public GameObject BikeControls;
    public GameObject CycleControls;
    public GameObject CarControls;
    public Camera cam;
    public GameObject cyclecam;
    public GameObject RCCCam;
    public bool isLoadLevel;
    public int levelno;
    public int playerno;
    public int bikeno;
  
    public controlHub chub;

    /// <summary>
    /// Cash earned for the level. GameComp adds 150 and credits it, and the rewarded video credits
    /// the same amount again.
    /// </summary>
    public int GameCash;
    public GameObject rewardBtn;
    public GameObject rcc; //real car controller
    public SoundController soundController;

    [Space(15)]
    [Header("Bikes")]
    public Transform BikeParent;
    public List<Transform> Bikes = new List<Transform>();


    [Space(15)]
    [Header("Levels")]
    public Transform LevelParent;
    public List<Transform> levels = new List<Transform>();

    public Material [] skybox;
    void Start()
    {
        for (int i = 0; i < BikeParent.childCount; i++)
        {
            Bikes.Add(BikeParent.GetChild(i)); 
        }

        for (int i = 0; i < LevelParent.childCount; i++)
        {
            levels.Add(LevelParent.GetChild(i));
        }

        // SelectedLevel is 1-based, so level 3 turns on levels[2].
        levels[UiController.SelectedLevel-1].gameObject.SetActive(true);

        // Uses the menu's bike index, so BikeParent's children must be in the same order as the
        // menu bikes.
        Bikes[UiController.selectedBike].gameObject.SetActive(true);
        SetCam(UiController.selectedBike);

        if (soundController == null)
        {
            soundController = FindObjectOfType<SoundController>();
        }
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to Length
        // - 1 can be chosen.
        RenderSettings.skybox = skybox[Random.Range(0, skybox.Length)];
        if (soundController != null)
        {
            soundController.IngameMusicPlay();
        }
    }

    /// <summary>
    /// Sets up the rig for the chosen vehicle. Index 0 uses the cycle camera and controls; 1 and 2
    /// use BikeCamera, following the bike and its rider; 3 to 5 use the car controls and
    /// RCC_Camera. Any other index enables none of them.
    /// </summary>
    private void SetCam(int n)
    {
        switch (UiController.selectedBike)
        {
            case 0:
                CycleControls.SetActive(true);
                cam.gameObject.SetActive(false);
                cyclecam.SetActive(true);
                cyclecam.GetComponent<camSwitcher>().cameraTarget = Bikes[UiController.selectedBike];
                break;
            case 1:
            case 2:
                cam.gameObject.SetActive(true);
                BikeControls.SetActive(true);
                cam.GetComponent<BikeCamera>().BikerMan = Bikes[UiController.selectedBike].GetComponent<PlayerController>().Cur_player;
                cam.GetComponent<BikeCamera>().target = Bikes[UiController.selectedBike];
                break;
            case 3:
            case 4:
            case 5:
                CarControls.SetActive(true);
                rcc.SetActive(true);
                RCCCam.gameObject.SetActive(true);
                RCCCam.GetComponent<RCC_Camera>().playerCar = Bikes[UiController.selectedBike].GetComponent<RCC_CarControllerV3>();
                break;
                
        }
    }

    /// <summary>
    /// Unlocks the next level only when the highest unlocked level is finished. With "level" at 4,
    /// finishing level 4 stores 5, while replaying level 2 gives cash but unlocks nothing.
    /// </summary>
    public void GameComp()
    {
        if (UiController.SelectedLevel == PlayerPrefs.GetInt("level"))
        {
            PlayerPrefs.SetInt("level", PlayerPrefs.GetInt("level") + 1);
        }

        GameCash+= 150;
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + GameCash);
        StartCoroutine(levelComplete());
    }


    public void GameFail()
    {
        StartCoroutine(levelFail());
    }

    /// <summary>
    /// Reward button visibility is set before the one-second wait, and the panel and ad follow
    /// after it.
    /// </summary>
    IEnumerator levelComplete()
    {

        
        if (AdsManager.Instance)
        {
            
                if (AdsManager.Instance.hasUnityAds_RewardedVideo())
                {
                rewardBtn.SetActive(true);
                }
                else
                {
                rewardBtn.SetActive(false);
                }
             
            }
            yield return new WaitForSeconds(1);
        CompletePanel.SetActive(true);
        if (AdsManager.Instance)
        {
            AdsManager.Instance.GameCompAd();
        }
        
    }

    IEnumerator levelFail()
    {
        yield return new WaitForSeconds(1);
        FailPanel.SetActive(true);
        if (AdsManager.Instance)
        {
            AdsManager.Instance.GameFailAd();
        }
    }

    public void GamePause()
    {
        PausePanel.SetActive(true);
        // The time scale drops near zero rather than to 0. Resume, Home and Replay each set it
        // back to 1.
        Time.timeScale = 0.001f;
        if (AdsManager.Instance)
        {
            AdsManager.Instance.GamePauseAd();
        }
    }

    public void Resume()
    {
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
        PausePanel.SetActive(false);
        Time.timeScale = 1;
        }

    public void Home()
    {
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
        Time.timeScale = 1;
        // LoadScene takes effect after the current frame, so the ad call below still runs.
        SceneManager.LoadScene("Menu");
        if (AdsManager.Instance)
        {
            AdsManager.Instance.HomeButton();
        }
    }

    public void Replay()
    {
        if (soundController != null)
        {
            soundController.ButtonSoundPlay();
        }
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ReplayButton();
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Flips chub.reverse on each press.
    /// </summary>
    public void reverse()
    {
        if (chub.reverse)
        {
            chub.reverse = false;
        }
        else
        {
            chub.reverse = true;
        }
    }

    /// <summary>
    /// Each press adds 0.85 to the current Vertical value, and ForwardUp sets it back to 0.
    /// </summary>
    public void ForwardDown()
    {
        chub.Vertical += 0.85f;
    }
    public void ForwardUp()
    {
        chub.Vertical = 0f;
    }

    public void ReverseDown()
    {
        chub.rearBrakeOn = true;
    }

    public void ReverseUp()
    {
        chub.rearBrakeOn = false;
    }

    public void RightUp()
    {
        chub.Horizontal = 0f;
    }
    /// <summary>
    /// Each press adds 0.35 to Horizontal and LefttDown subtracts 0.35; both release handlers set
    /// it back to 0.
    /// </summary>
    public void RightDown()
    {
        chub.Horizontal += 0.35f;
    }

    public void LeftUp()
    {
        chub.Horizontal = 0f;
    }
    public void LefttDown()
    {
        chub.Horizontal -= 0.35f;
    }

    public void ResetUp()
    {
        chub.restartBike = false;
    }

    public void ResetDown()
    {
        chub.restartBike = true;
    }

    /// <summary>
    /// Uses the same remove-then-add subscription as the menu, so several taps before a result
    /// still credit the reward once.
    /// </summary>
    public void Rewardedvideo()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.RewardedVideo(AdsManager.RewardType.DoubleReward, 1);
        }
    }

    /// <summary>
    /// Completed DoubleReward results credit GameCash again, for example another 150, and hide the
    /// button. The handler unsubscribes on every result.
    /// </summary>
    private void Instance_OnRewardedVideoCallBack(AdsManager.VideoResults result, AdsManager.RewardType reward, int amount)
    {
        if (result == AdsManager.VideoResults.Completed)
        {
            if (reward == AdsManager.RewardType.DoubleReward)
            {
                PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash")+GameCash);
                rewardBtn.SetActive(false);
            }
        }
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
    }
}
