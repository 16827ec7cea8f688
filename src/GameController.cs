/*
 * Drives one game scene's lifecycle through a static Instance. Start initializes the scene's
 * singleton managers in a fixed order and only then sets GlobalConst.IsReady. The public methods
 * are entry points for other code to start the run, pause, die, revive, win and restart. Pause
 * state lives in GameData.IsPause, not here. Death pauses every DOTween tween and opens the reborn
 * UI, and Reborn resumes them and refills health. Winning runs a timed coroutine that ends in a
 * callback showing the score screen.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{ 
    public static GameController Instance;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        SceneParticleController.Instance.Init();      

        GameData.Instance.Init();
        PlayerController.Instance.Init ();
        PlayerSkillControllor.Instance.Init ();
        PlayerParticleControllor.Instance.Init ();
        GameUIManager.Instance.Init();
        DropItemManage.Instance.Init();
        
        CreateRoadManager.Instance.Init();
        CreateMiddleRoadManager.Instance.Init();
        CreateSectionManager.Instance.Init();         
        
        FlyBombManager.Instance.Init();


        GlobalConst.IsReady = true;
    }

    public void StartFromLoading()
    {
        if (PlayerData.Instance.IsWuJinGameMode())
        {
            CollectInfoEvent.StartLevel(0);
        }
        else
        {
            CollectInfoEvent.StartLevel(PlayerData.Instance.GetSelectedLevel());
        }
        PlayerController.Instance.Born();      
        
    }




    public void PlayerDownRoadToRun()
    {
        GameData.Instance.IsPause = false;
    }


    public void PauseGame()
    {
        GameData.Instance.IsPause = true;
    } 

    public void ResumeGame()
    {
        GameData.Instance.IsPause = false;
    } 

    public void NoHP()
    { 
		PlayerController.Instance.Dead();
    }

    // 播放玩家死亡动作
    public void Dead()
    {
        // Guards against running the death sequence twice, and also ignores a death that arrives
        // while the game is already paused.
        if (GameData.Instance.IsPause)
            return;

        AudioManger.Instance.PlaySound(AudioManger.SoundName.Dead, 0f);

        GameData.Instance.IsPause = true; 

        // Freezes every DOTween tween while the reborn choice is shown; Reborn resumes them with
        // DOTween.PlayAll.
        DOTween.PauseAll(); 

        GameUIManager.Instance.ShowModule(UISceneModuleType.GameReborn);

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Dead, new string[] { "选择关卡" , PlayerData.Instance.GetSelectedLevel().ToString() });

    }

    // 玩家在死亡时选择复活
    public void Reborn()
    { 
        DOTween.PlayAll();

        GameData.Instance.IsPause = false;

        // Assigning through the curHp setter clamps to maxHp and raises HpChangeEvent, so health
        // listeners are refreshed.
        GameData.Instance.curHp = GameData.Instance.maxHp; 

        PlayerController.Instance.Reborn();
    }

    /// <summary>
    /// 通关
    /// </summary>
    public void Win()
    {
		HitControl.Instance.Win ();
        AudioManger.Instance.StopMusic();
        MonoSingletonBase<PublicSceneObject>.Instance.IsReceiveAndroidBackKeyEvent = false;
        GameData.Instance.IsWin = true;
        // Writes the backing field, so IsPauseChangeEvent is not raised here, unlike in PauseGame.
        GameData.Instance.isPause = true;
        StartCoroutine("IEWin");
    }

    IEnumerator IEWin()
    {
        GamePlayerUIControllor.Instance.SetContentState(false);
        if (GamePlayerUIControllor.Instance.BossComing.activeSelf)
        {
            GamePlayerUIControllor.Instance.BossComing.SetActive(false);
        }
        CameraFollow.Instance.ChangeView(14f);
        
        yield return new WaitForSeconds(1.5f);

        HintInGameControllor.Instance.InitData(HintInGameControllor.HintType.Win, AfterWinEffect);
        GameUIManager.Instance.ShowModule(UISceneModuleType.HintInGame);
    }

    public void RestartGame()
    {
        // Goes to level selection in the UI scene only when the mode string equals
        // PlayerData.GameMode.Level's name, the DoubleCoin auto gift check passes and
        // iEnterLevelSelectTimes is zero. Any other case reloads the game scene.
        if (PlayerData.Instance.GetGameMode().CompareTo(PlayerData.GameMode.Level.ToString()) == 0 && AutoGiftChecker.ForeseeAutoGiftCheck(AutomaticGiftName.DoubleCoin) && AutoGiftChecker.iEnterLevelSelectTimes == 0)
        {
            GlobalConst.ShowModuleType = UISceneModuleType.LevelSelect;
            GlobalConst.SceneName = SceneType.UIScene;
            LoadingPage.Instance.LoadScene();
        }
        else
        {
            GlobalConst.SceneName = SceneType.GameScene;
            LoadingPage.Instance.LoadScene();
        }

    }

    /// <summary>
    /// Callback handed to HintInGameControllor from IEWin. After the score screen is shown, it
    /// deactivates the section and road managers' objects.
    /// </summary>
    void AfterWinEffect()
    {
        GameUIManager.Instance.ShowModule(UISceneModuleType.GameEndingScore);
        CreateSectionManager.Instance.gameObject.SetActive(false);
        CreateRoadManager.Instance.gameObject.SetActive(false);
    }
}
