/*
 * Drives the in-game HUD: it mirrors HP, MP, coin and score changes from GameData into progress
 * bars and animated counters, shows cooldown masks for skills and items, and routes touch buttons
 * to PlayerController. Init must run first. It sets the static Instance, finds the UI camera and
 * subscribes handlers to GameData and PlayerSkillControllor events, which then push new values in.
 * Timed effects run as coroutines started by name, so each restart stops the previous run, and
 * their countdown loops wait while the game is paused. The boss intro passes from IEBossComing to
 * FixedUpdate to IEShowDialog, and ResumeGame ends it. LateUpdate lets a held touch slide between
 * the left and right buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// HUD box for a running level. Most members react to events or button callbacks rather than being
/// called in sequence, so per-frame state lives in the fields below.
/// </summary>
public class GamePlayerUIControllor : UIBoxBase
{
    /// <summary>
    /// Assigned in Init, not Awake, so it is only usable after the UI manager has initialised this
    /// box.
    /// </summary>
    public static GamePlayerUIControllor Instance;

    public tk2dSprite IconSprite;
    public EasyFontTextMesh coinText;
    public tk2dTextMesh scoreText;
    public ProgressBarNoMask hpProgress;
    public ProgressBarNoMask mpProgress;
    public GameObject energyIncreaseButtonGO;
    public GameObject goGetInjuredEffect;
    public tk2dSlicedSprite imageGetInjuredEffectTop;
    public tk2dSlicedSprite imageGetInjuredEffectBottom;
    public GameObject ArrowSprite;
    public MissionBox missionBox;
    public PlayerSkillItemData protectShieldItemData;
    public PlayerSkillItemData flyBombItemData;
    public PlayerSkillItemData bulletTimeItemData;
    public tk2dClippedSprite protectShieldMask;
    public tk2dClippedSprite bulletTimeMask;
    public tk2dClippedSprite powerBottleMask;
    public BoxCollider protectShieldCollider;
    public BoxCollider bulletTimeCollider;
    public BoxCollider powerBottleCollider;
    public GameObject LeftButton;
    public GameObject RightButton;
    public GameObject GiftContent;
    public GameObject SkillContent;
    public GameObject BossComing;
    public ParticleSystem MPPS;
    public GameObject TopContent;
    public GameObject BottomContent;
    public tk2dSprite skillIconSprite1;
    public tk2dSprite skillIconSprite2;
    public tk2dSprite skillIconSprite3;
    public tk2dClippedSprite skillMaskSprite1;
    public tk2dClippedSprite skillMaskSprite2;
    public tk2dClippedSprite skillMaskSprite3;
    public EasyFontTextMesh skill1CDTimeText;
    public EasyFontTextMesh skill2CDTimeText;
    public EasyFontTextMesh skill3CDTimeText;
    public BoxCollider SkillButton1BoxCollider;
    public BoxCollider SkillButton2BoxCollider;
    public BoxCollider SkillButton3BoxCollider;

    public tk2dUIItem leftBtnUIItem;
    public tk2dUIItem rightBtnUIItem;

	/// <summary>
	/// Handed to PlatformSetting at the end of Init, which decides what to do with these objects.
	/// </summary>
	public GameObject[] GuangDianHideBtns;
    
    //private
    private float showEffectTime = 0.4f;
    /// <summary>
    /// Used by LateUpdate to turn the mouse or touch position into a ray against button colliders.
    /// </summary>
    private Camera uicamera;
    /// <summary>
    /// Its FilteredMask is checked each LateUpdate to decide whether manual button sliding is
    /// allowed this frame.
    /// </summary>
    private tk2dUICamera tk2duicamera;
    
    //public
    [HideInInspector]
    public int coinCount = 0;
    [HideInInspector]
    public int scoreCount = 0;
    [HideInInspector]
    public bool disableKeyControl = false;

    //private
    float skill1CDTime;
    float skill2CDTime;
    float skill3CDTime;
    /// <summary>
    /// Seconds left on the active item timers, counted down by their coroutines and divided by the
    /// GameData totals to size the masks.
    /// </summary>
    float protectShieldValue;
    float bulletTimeValue;
    float powerBottleValue;

    /// <summary>
    /// Reset to 3 seconds on every ShowBossComing call, so a second warning during the first one
    /// extends the display rather than stacking.
    /// </summary>
    float bossComingShowTime = 3f;

    /// <summary>
    /// True for the "BossComing" tip and false for any other tip; IEBossComing reads it to decide
    /// whether to run the boss approach sequence.
    /// </summary>
    bool bossComingFlag;
    /// <summary>
    /// Raised by IEBossComing and lowered by FixedUpdate once the player is close to the boss, so
    /// the distance check runs only during the approach.
    /// </summary>
    bool fixedUpdateFlag;

    /// <summary>
    /// Found lazily by FixedUpdate and later used by IEShowDialog and IEResumeGame, which both
    /// assume it is set.
    /// </summary>
    Transform bossTran;

    /// <summary>
    /// Name of the collider last hit under a held touch. It is non-empty while a left or right
    /// press is being simulated and cleared when the touch ends.
    /// </summary>
    string btnName;

    public override void Init()
    {
        Instance = this;
        disableKeyControl = false;

        // Both camera components come from the same scene object named "UICamera", so that object
        // must exist with both attached.
        uicamera = GameObject.Find("UICamera").GetComponent<Camera>();
        tk2duicamera = GameObject.Find("UICamera").GetComponent<tk2dUICamera>();

        // Indexes 0 to 2 are read below, one per skill button, so the array for the selected model
        // needs at least three entries.
        int[] skillIdArray = PlayerData.Instance.GetSkillStateByModel(GameData.Instance.selectedModelId);

        //Skill1
        PlayerSkillControllor.Instance.Skill1ShowEvent += UpdateSkill1CD;
        SkillButton1BoxCollider.enabled = true;
        skillMaskSprite1.gameObject.SetActive(false);
        skill1CDTimeText.gameObject.SetActive(false);

        //Skill2
        PlayerSkillControllor.Instance.Skill2ShowEvent += UpdateSkill2CD;
        SkillButton2BoxCollider.enabled = true;
        skillMaskSprite2.gameObject.SetActive(false);
        skill2CDTimeText.gameObject.SetActive(false);

        //Skill3
        PlayerSkillControllor.Instance.Skill3ShowEvent += UpdateSkill3CD;
        SkillButton3BoxCollider.enabled = true;
        skillMaskSprite3.gameObject.SetActive(false);
        skill3CDTimeText.gameObject.SetActive(false);

        //设置UI
        IconSprite.SetSprite(ModelData.Instance.GetPlayerIcon(GameData.Instance.selectedModelId));
        skillIconSprite1.SetSprite(SkillData.Instance.GetSkillIcon(skillIdArray[0]));
        skillIconSprite2.SetSprite(SkillData.Instance.GetSkillIcon(skillIdArray[1]));
        skillIconSprite3.SetSprite(SkillData.Instance.GetSkillIcon(skillIdArray[2]));
        skillMaskSprite1.SetSprite(SkillData.Instance.GetSkillIcon(skillIdArray[0]));
        skillMaskSprite2.SetSprite(SkillData.Instance.GetSkillIcon(skillIdArray[1]));
        skillMaskSprite3.SetSprite(SkillData.Instance.GetSkillIcon(skillIdArray[2]));
        coinText.text = GameData.Instance.curCoin.ToString();
        scoreText.text = GameData.Instance.curScore.ToString();
        // Called directly so the bars show the current values before any change event fires. If
        // curMp already equals maxMp, UpdateMP starts the violent state here.
        UpdateHP(GameData.Instance.curHp);
        UpdateMP(GameData.Instance.curMp);
				
		// Hides the energy increase button when GetForeverEnergyIncrease returns 1.
		if (PlayerData.Instance.GetForeverEnergyIncrease() == 1)
        {
            energyIncreaseButtonGO.gameObject.SetActive(false);
        }

        // In the mode checked by IsWuJinGameMode the mission box is hidden and never initialised.
        if (PlayerData.Instance.IsWuJinGameMode())
            missionBox.gameObject.SetActive(false);
        else
        {
            missionBox.gameObject.SetActive(true);
            missionBox.Init();
        }

        protectShieldItemData.InitData(PlayerSkillItemType.ProtectShield);
        flyBombItemData.InitData(PlayerSkillItemType.FlyBomb);
        bulletTimeItemData.InitData(PlayerSkillItemType.BulletTime);
        protectShieldMask.gameObject.SetActive(false);
        bulletTimeMask.gameObject.SetActive(false);
        protectShieldCollider.enabled = true;
        bulletTimeCollider.enabled = true;

        //Event
        GameData.Instance.HpChangeEvent += UpdateHP;
        GameData.Instance.MpChangeEvent += UpdateMP;
        GameData.Instance.CoinChangeEvnet += UpdateCoin;
        GameData.Instance.ScoreChangeEvnet += UpdateScore;
        GameData.Instance.IsPauseChangeEvent += ChangePauseState;

        // For a new player on challenge level 1, movement buttons, gifts and skills are hidden.
        // Any other case shows all four.
        if (PlayerData.Instance.GetNewPlayerState() && PlayerData.Instance.GetCurrentChallengeLevel() == 1)
        {
            LeftButton.SetActive(false);
            RightButton.SetActive(false);
            GiftContent.SetActive(false);
            SkillContent.SetActive(false);
        }
        else
        {
            LeftButton.SetActive(true);
            RightButton.SetActive(true);
            GiftContent.SetActive(true);
            SkillContent.SetActive(true);
        }

		PlatformSetting.Instance.SetGuangDianHideBtns(GuangDianHideBtns);
    }

    /// <summary>
    /// Applies one pause flag to music, player and zombies together, so all three always freeze and
    /// resume in step.
    /// </summary>
    private void ChangePauseState(bool state)
    {
        if (state)
        {
            AudioManger.Instance.PauseMusic();
            PlayerController.Instance.PauseGame();
        }
        else
        {
            AudioManger.Instance.UnPauseMusic();
            PlayerController.Instance.ResumeGame();
        }
        
        CreateSectionManager.Instance.SetZombiePause(state);
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// Deactivates itself first and then lets GameUIManager record the module as hidden.
    /// </summary>
    public override void Hide()
    {
        gameObject.SetActive(false);
        GameUIManager.Instance.HideModule(UISceneModuleType.GamePlayerUI);
    }

    /// <summary>
    /// Same result as the pause button but without its dead, win or already-paused checks.
    /// </summary>
    public override void Back()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        GameUIManager.Instance.ShowModule(UISceneModuleType.GamePause);
    }

    /// <summary>
    /// The bar gets value over maxHp, e.g. 50 of 200 gives 0.25. Any value at or below zero calls
    /// NoHP on every such update, not just the first.
    /// </summary>
    private void UpdateHP(float value)
    {
        float userHPRate = value / GameData.Instance.maxHp;
        hpProgress.SetProgress(userHPRate);

        if (value <= 0f)
        {
            GameController.Instance.NoHP();
        }
    }

    private void UpdateMP(float value)
    {
        // While the violent state runs, the MP bar shows the violent countdown instead, so MP
        // updates must not overwrite it.
        if (GameData.Instance.isViolentState)
            return;

        float userMPRate = value / GameData.Instance.maxMp;
        mpProgress.SetProgress(userMPRate);

        // Reaching maxMp starts the violent state: a model-specific sound whose name is the
        // model's sound prefix plus "Show", a drop text, the player state change and a fresh
        // countdown.
        if (value >= GameData.Instance.maxMp)
        {
            AudioManger.Instance.PlaySoundByName(ModelData.Instance.GetAotemanSound(GameData.Instance.selectedModelId) + "Show");

            SingletonBase<DropItemManage>.Instance.DropText("ViolentText");

            PlayerController.Instance.StartViolentState();
            StopCoroutine("ViolentCountDown");
            StartCoroutine("ViolentCountDown");
        }
    }

    /// <summary>
    /// Drains the MP bar from full to empty over violentTime of unpaused time. With violentTime 10,
    /// after 2.5 seconds the bar shows 0.75. Then it ends the violent state.
    /// </summary>
    private IEnumerator ViolentCountDown()    
    {
        MPPS.gameObject.SetActive(true);
        MPPS.Play();
        float count = GameData.Instance.violentTime;

        while (count > 0)
        {
            while (GameData.Instance.isPause)
                yield return null;

            count -= Time.deltaTime;
            mpProgress.SetProgress(count / GameData.Instance.violentTime);

            yield return null;
        }

        StopViolentState();
    }

    /// <summary>
    /// Public, so the violent state can also be ended before the countdown finishes. MP is zeroed
    /// so the next fill starts from empty.
    /// </summary>
    public void StopViolentState()
    {        
        PlayerController.Instance.StopViolentState();
        GameData.Instance.curMp = 0;
        MPPS.Stop();
        MPPS.gameObject.SetActive(false);
        StopCoroutine("ViolentCountDown");
    }

    /// <summary>
    /// The tween starts from the number currently shown, so a change during a running tween
    /// continues smoothly from there. E.g. showing 120 with new value 150 counts up over 1 second.
    /// int.Parse needs coinText to hold a plain integer, which Init and ChangeCoinAnim keep.
    /// </summary>
    private void UpdateCoin(int value)
    {
        coinCount = int.Parse(coinText.text);
        // Kills the earlier coin tween by id so two tweens never write coinCount at once.
        DOTween.Kill("ChangeCoinId");
        DOTween.To(() => coinCount, (x) => coinCount = x, value, 1f).SetId("ChangeCoinId").OnUpdate(ChangeCoinAnim);
    }

    private void ChangeCoinAnim()
    {
        coinText.text = coinCount.ToString();
    }

    /// <summary>
    /// Same scheme as UpdateCoin. The float score is truncated to an int target, e.g. 99.9 tweens
    /// to 99.
    /// </summary>
    private void UpdateScore(float value)
    {
        scoreCount = int.Parse(scoreText.text);
        DOTween.Kill("ChangeScoreId");
        DOTween.To(() => scoreCount, (x) => scoreCount = x, (int)value, 1f).SetId("ChangeScoreId").OnUpdate(ChangeScoreAnim);
    }

    private void ChangeScoreAnim()
    {
        scoreText.text = scoreCount.ToString();
    }

    //Skill1
    private void UpdateSkill1CD(float time)
    {
        skill1CDTime = time;

        SkillButton1BoxCollider.enabled = false;
        skillMaskSprite1.gameObject.SetActive(true);
        skill1CDTimeText.gameObject.SetActive(true);
        skill1CDTimeText.text = skill1CDTime.ToString("F1");

        StopCoroutine("Skill1CountDown");
        StartCoroutine("Skill1CountDown");
    }

    /// <summary>
    /// Runs until the remaining time drops below zero. The mask's top clip moves from 0.82 at full
    /// cooldown to 0.2 when done, e.g. half remaining gives 0.5 × 0.82 + 0.5 × 0.2 = 0.51. Then the
    /// button is unlocked.
    /// </summary>
    private IEnumerator Skill1CountDown()
    {
        float count = skill1CDTime;

        while (count >= 0)
        {
            while (GameData.Instance.isPause)
                yield return null;

            count -= Time.deltaTime;
            float percent = count / skill1CDTime;
            skillMaskSprite1.clipTopRight = new Vector2(1, percent * 0.82f + (1 - percent) * 0.2f);

            skill1CDTimeText.text = count.ToString("F1");

            yield return null;
        }

        SkillButton1BoxCollider.enabled = true;
        skillMaskSprite1.gameObject.SetActive(false);
        skill1CDTimeText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts skill button 1, its mask and its text back in the ready state at once.
    /// </summary>
    public void StopSkill1CD()
    {
        SkillButton1BoxCollider.enabled = true;
        skillMaskSprite1.gameObject.SetActive(false);
        skill1CDTimeText.gameObject.SetActive(false);
    }

    //Skill2
    private void UpdateSkill2CD(float time)
    {
        skill2CDTime = time;

        SkillButton2BoxCollider.enabled = false;
        skillMaskSprite2.gameObject.SetActive(true);
        skill2CDTimeText.gameObject.SetActive(true);
        skill2CDTimeText.text = skill2CDTime.ToString("F1");

        StopCoroutine("Skill2CountDown");
        StartCoroutine("Skill2CountDown");
    }

    /// <summary>
    /// Same countdown and 0.82 to 0.2 mask mapping as Skill1CountDown, for button 2.
    /// </summary>
    private IEnumerator Skill2CountDown()
    {
        float count = skill2CDTime;

        while (count >= 0)
        {
            while (GameData.Instance.isPause)
                yield return null;

            count -= Time.deltaTime;
            float percent = count / skill2CDTime;
            skillMaskSprite2.clipTopRight = new Vector2(1, percent * 0.82f + (1 - percent) * 0.2f);

            skill2CDTimeText.text = count.ToString("F1");

            yield return null;
        }

        SkillButton2BoxCollider.enabled = true;
        skillMaskSprite2.gameObject.SetActive(false);
        skill2CDTimeText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts skill button 2, its mask and its text back in the ready state at once.
    /// </summary>
    public void StopSkill2CD()
    {
        SkillButton2BoxCollider.enabled = true;
        skillMaskSprite2.gameObject.SetActive(false);
        skill2CDTimeText.gameObject.SetActive(false);
    }

    //Skill3
    private void UpdateSkill3CD(float time)
    {
        skill3CDTime = time;

        SkillButton3BoxCollider.enabled = false;
        skillMaskSprite3.gameObject.SetActive(true);
        skill3CDTimeText.gameObject.SetActive(true);
        skill3CDTimeText.text = skill3CDTime.ToString("F1");

        StopCoroutine("Skill3CountDown");
        StartCoroutine("Skill3CountDown");
    }

    /// <summary>
    /// Same countdown and 0.82 to 0.2 mask mapping as Skill1CountDown, for button 3.
    /// </summary>
    private IEnumerator Skill3CountDown()
    {
        float count = skill3CDTime;

        while (count >= 0)
        {
            while (GameData.Instance.isPause)
                yield return null;

            count -= Time.deltaTime;
            float percent = count / skill3CDTime;
            skillMaskSprite3.clipTopRight = new Vector2(1, percent * 0.82f + (1 - percent) * 0.2f);

            skill3CDTimeText.text = count.ToString("F1");

            yield return null;
        }

        SkillButton3BoxCollider.enabled = true;
        skillMaskSprite3.gameObject.SetActive(false);
        skill3CDTimeText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts skill button 3, its mask and its text back in the ready state at once.
    /// </summary>
    public void StopSkill3CD()
    {
        SkillButton3BoxCollider.enabled = true;
        skillMaskSprite3.gameObject.SetActive(false);
        skill3CDTimeText.gameObject.SetActive(false);
    }

    public void ShowArrow()
    {
        ArrowSprite.SetActive(true);
    }

    public void HideArrow()
    {
        ArrowSprite.SetActive(false);
    }

    /// <summary>
    /// Both edge images fade from transparent to opaque over 0.4 seconds, restarting 3 times (about
    /// 1.2 seconds). Only the bottom tween's completion hides the effect. Both tweens share one id,
    /// so a new hit kills both and starts over.
    /// </summary>
    public void ShowGetInjuredEffect()
    {
        goGetInjuredEffect.SetActive(true);
        imageGetInjuredEffectTop.color = new Color(1f, 1f, 1f, 0f);
        imageGetInjuredEffectBottom.color = new Color(1f, 1f, 1f, 0f);
        DOTween.Kill("ShowGetInjuredEffect");
        DOTween.To(() => imageGetInjuredEffectTop.color, (x) => imageGetInjuredEffectTop.color = x, new Color(1f, 1f, 1f, 1f), showEffectTime).SetLoops(3, LoopType.Restart).SetId("ShowGetInjuredEffect");
        DOTween.To(() => imageGetInjuredEffectBottom.color, (x) => imageGetInjuredEffectBottom.color = x, new Color(1f, 1f, 1f, 1f), showEffectTime).SetLoops(3, LoopType.Restart).SetId("ShowGetInjuredEffect").OnComplete(HideGetInjuredEffect);
    }

    /// <summary>
    /// Kills the tweens before resetting the colours so a running tween cannot write the alpha
    /// back.
    /// </summary>
    private void HideGetInjuredEffect()
    {
        DOTween.Kill("ShowGetInjuredEffect");
        goGetInjuredEffect.SetActive(false);
        imageGetInjuredEffectTop.color = new Color(1f, 1f, 1f, 0f);
        imageGetInjuredEffectBottom.color = new Color(1f, 1f, 1f, 0f);
    }

    /// <summary>
    /// Turns the shield on, then drains its mask as remaining over total, e.g. 4 of 10 seconds left
    /// gives 0.4. The loop stops once less than one frame's time is left, so the ratio never goes
    /// below zero.
    /// </summary>
    private IEnumerator ProtectShieldCountDownIE()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ProtectShield);
        protectShieldMask.gameObject.SetActive(true);
        protectShieldCollider.enabled = false;
        GameData.Instance.IsProtectShield = true;
        PlayerParticleControllor.Instance.Show(PlayerParticleType.ProtectShield);

        protectShieldValue = GameData.Instance.protectShieldValue;

        while (protectShieldValue > Time.deltaTime)
        {
            while (GameData.Instance.isPause)
                yield return null;

            protectShieldValue -= Time.deltaTime;
            protectShieldMask.clipTopRight = new Vector2(1, protectShieldValue / GameData.Instance.protectShieldValue);
            yield return null;
        }

        GameData.Instance.IsProtectShield = false;
        PlayerParticleControllor.Instance.Hide(PlayerParticleType.ProtectShield);
        protectShieldMask.gameObject.SetActive(false);
        protectShieldCollider.enabled = true;
    }

    /// <summary>
    /// Same countdown shape as the shield. GameData.bulletTime is set to 0.3 and the camera view to
    /// 14 for the duration, then restored to 1 and 15.
    /// </summary>
    private IEnumerator BulletTimeCountDownIE()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.BulletTime);
        CameraFollow.Instance.ChangeView(14);
        bulletTimeMask.gameObject.SetActive(true);
        bulletTimeCollider.enabled = false;
        GameData.Instance.IsBulletTime = true;
        GameData.Instance.bulletTime = 0.3f;
        CreateSectionManager.Instance.SetZombieBulletTime();

        bulletTimeValue = GameData.Instance.bulletTimeValue;

        while (bulletTimeValue > Time.deltaTime)
        {
            while (GameData.Instance.isPause)
                yield return null;

            bulletTimeValue -= Time.deltaTime;
            bulletTimeMask.clipTopRight = new Vector2(1, bulletTimeValue / GameData.Instance.bulletTimeValue);
            yield return null;
        }

        GameData.Instance.IsBulletTime = false;
        GameData.Instance.bulletTime = 1f;
        CreateSectionManager.Instance.StopZombieBulletTime();
        CameraFollow.Instance.ChangeView(15);
        bulletTimeMask.gameObject.SetActive(false);
        bulletTimeCollider.enabled = true;
    }

    /// <summary>
    /// Stopping first makes a repeat start reset the shield timer to full instead of running two
    /// countdowns.
    /// </summary>
    public void StartProtectShield()
    {
        StopCoroutine("ProtectShieldCountDownIE");
        StartCoroutine("ProtectShieldCountDownIE");
    }

    /// <summary>
    /// Does the same cleanup as the end of ProtectShieldCountDownIE, so the shield can be cut
    /// short.
    /// </summary>
    public void StopProtectShield()
    {
        StopCoroutine("ProtectShieldCountDownIE");
        GameData.Instance.IsProtectShield = false;
        PlayerParticleControllor.Instance.Hide(PlayerParticleType.ProtectShield);
        protectShieldMask.gameObject.SetActive(false);
        protectShieldCollider.enabled = true;
    }

    public void StartBulletTime()
    {
        StopCoroutine("BulletTimeCountDownIE");
        StartCoroutine("BulletTimeCountDownIE");
    }

    /// <summary>
    /// Handles only the button mask and lock. The MP fill itself is done by the callers adding
    /// maxMp to curMp.
    /// </summary>
    private IEnumerator PowerBottleCountDownIE()
    {
        powerBottleMask.gameObject.SetActive(true);
        powerBottleCollider.enabled = false;

        powerBottleValue = GameData.Instance.powerBottleValue;

        while (powerBottleValue > Time.deltaTime)
        {
            while (GameData.Instance.isPause)
                yield return null;

            powerBottleValue -= Time.deltaTime;
            powerBottleMask.clipTopRight = new Vector2(1, powerBottleValue / GameData.Instance.powerBottleValue);
            yield return null;
        }

        powerBottleMask.gameObject.SetActive(false);
        powerBottleCollider.enabled = true;
    }

    public void StartPowerBottle()
    {
        StopCoroutine("PowerBottleCountDownIE");
        StartCoroutine("PowerBottleCountDownIE");
    }

    /// <summary>
    /// Plays a warning and shows one of two effects. Only the exact string "BossComing" counts as a
    /// boss. That case also locks input, hides the HUD and clears touch flags so the player is not
    /// left moving.
    /// </summary>
    public void ShowBossComing(string tipType)
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.Warning);

        if (tipType.CompareTo("BossComing") == 0)
        {
            bossComingFlag = true;
            BossComing.transform.Find("BossPS").gameObject.SetActive(true);
            BossComing.transform.Find("WavePS").gameObject.SetActive(false);
            disableKeyControl = true;
            SetContentState(false);
            PlayerController.Instance.isTouchLeft = false;
            PlayerController.Instance.isTouchRight = false;
        }
        else
        {
            bossComingFlag = false;
            BossComing.transform.Find("BossPS").gameObject.SetActive(false);
            BossComing.transform.Find("WavePS").gameObject.SetActive(true);
        }

        BossComing.SetActive(true);
        bossComingShowTime = 3f;
        StopCoroutine("IEBossComing");
        StartCoroutine("IEBossComing");
    }

    /// <summary>
    /// Keeps the banner up for 3 seconds of unpaused time. For a boss it then waits 2 more seconds,
    /// stops spawning, clears the other zombies and turns on FixedUpdate's distance check.
    /// </summary>
    IEnumerator IEBossComing()
    {
        while (bossComingShowTime > 0f)
        {
            while (GameData.Instance.IsPause)
                yield return null;
            
            bossComingShowTime -= Time.deltaTime;
            yield return null;
        }

        BossComing.SetActive(false);

        if (bossComingFlag)
        {
            yield return new WaitForSeconds(2f);
            
            CreateSectionManager.Instance.stopCreateZombie = true;
            CreateSectionManager.Instance.RecycleAllZombieWithoutBoss();
            fixedUpdateFlag = true;
            // Back-key handling stays off until IEResumeGame turns it on again.
            MonoSingletonBase<PublicSceneObject>.Instance.IsReceiveAndroidBackKeyEvent = false;

            CameraFollow.Instance.ChangeView(14f);
            // If the player faces left, right is held for 0.1 seconds and then released.
            if (PlayerController.Instance.curFaceDirection == FaceDirection.Left)
            {
                PlayerController.Instance.isTouchRight = true;
                yield return new WaitForSeconds(0.1f);
                PlayerController.Instance.isTouchRight = false;
            }
        }
    }

    public void SetContentState(bool state)
    {
        TopContent.SetActive(state);
        BottomContent.SetActive(state);
    }

    /// <summary>
    /// Runs only during the boss approach. It polls until a boss transform exists, then waits for
    /// the player to come within 16 units on x, e.g. boss at 30 and player at 20 gives 10 and
    /// triggers it. Clearing the flag makes this fire once.
    /// </summary>
    void FixedUpdate()
    {
        if (GameData.Instance.IsPause)
            return;
        
        if (!fixedUpdateFlag)
            return;

        if (bossTran == null)
        {
            bossTran = CreateSectionManager.Instance.GetBossTran();
            return;
        }

        if (Mathf.Abs(bossTran.position.x - PlayerController.Instance.transform.position.x) < 16f)
        {
            bossTran.GetComponent<ZombieObs>().SetZombieIdle();
            bossTran.GetComponent<ZombieObs>().isCanBeAttacke = true;
            fixedUpdateFlag = false;
            StartCoroutine("IEShowDialog");
        }
    }

    /// <summary>
    /// Waits half a second, then shows the boss description chosen by the boss's zombieType cast to
    /// int.
    /// </summary>
    IEnumerator IEShowDialog()
    {
        yield return new WaitForSeconds(0.5f);
        DialogBox.Instance.ShowBoss(BossDescData.Instance.GetDescStr((int) bossTran.GetComponent<ZombieObs>().zombieType));
    }

    /// <summary>
    /// Ends the boss intro: the camera goes back to view 15, and after 1 second the boss walks and
    /// input, HUD and back key return. It relies on bossTran already being found by FixedUpdate.
    /// </summary>
    public void ResumeGame()
    {
        CameraFollow.Instance.ChangeView(15f);
        StartCoroutine("IEResumeGame");
    }

    IEnumerator IEResumeGame()
    {
        yield return new WaitForSeconds(1f);
        bossTran.GetComponent<ZombieObs>().SetZombieWalk();
        disableKeyControl = false;
        SetContentState(true);
        MonoSingletonBase<PublicSceneObject>.Instance.IsReceiveAndroidBackKeyEvent = true;
    }

    /// <summary>
    /// Ignored when the player is dead, the level is won or the game is already paused, so the
    /// pause module cannot open twice.
    /// </summary>
    public void PuaseButtonOnClick()
    {
        if (PlayerController.Instance.isDead || GameData.Instance.IsWin)
            return;

        if (GameData.Instance.IsPause)
            return;

        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        GameUIManager.Instance.ShowModule(UISceneModuleType.GamePause);
    }

    /// <summary>
    /// These press and release handlers only forward button state. LateUpdate also calls them
    /// through SimulateOnDown and SimulateOnUp when a touch slides.
    /// </summary>
    public void RightButtonOnDown()
    {
        PlayerController.Instance.SetRightButtonPressState(true);
    }

    public void LeftButtonOnDown()
    {
        PlayerController.Instance.SetLeftButtonPressState(true);
    }

    public void RightButtonOnUp()
    {
        PlayerController.Instance.SetRightButtonPressState(false);
    }

    public void LeftButtonOnUp()
    {
        PlayerController.Instance.SetLeftButtonPressState(false);
    }

    public void FireButtonOnDown()
    {
        PlayerController.Instance.SetFireButtonPressState(true);
    }

    public void FireButtonOnUp()
    {
        PlayerController.Instance.SetFireButtonPressState(false);
    }

    public void FireButtonOnClick()
    {
        PlayerController.Instance.SetFireButtonOnClick();
    }

    /// <summary>
    /// Skill clicks are ignored while any skill is active. The cooldown itself starts only when
    /// PlayerSkillControllor fires its event.
    /// </summary>
    public void Skill1ButtonOnClick()
    {
        if (GameData.Instance.IsSkillActive)
            return;

        PlayerController.Instance.Skill1BtnOnClick();
    }

    public void Skill2ButtonOnClick()
    {
        if (GameData.Instance.IsSkillActive)
            return;

        PlayerController.Instance.Skill2BtnOnClick();
    }

    public void Skill3ButtonOnClick()
    {
        if (GameData.Instance.IsSkillActive)
            return;

        PlayerController.Instance.Skill3BtnOnClick();
    }

    /// <summary>
    /// Three paths. An owned shield is used directly. If the player can afford one, it is bought
    /// and used. Otherwise the game pauses and a coin or jewel gift pack opens with
    /// BuyProtectShield as its callback. The click sound plays even when a shield is already up.
    /// </summary>
    public void ProtectShieldOnClick()
    {
        if (PlayerController.Instance.isDead || GameData.Instance.IsWin)
            return;

        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);

        if (GameData.Instance.IsProtectShield)
            return;

        if (protectShieldItemData.itemCount > 0)
        {
            PlayerData.Instance.ReduceItemNum(PlayerData.ItemType.ProtectShield, 1);
            StartProtectShield();

            MonoSingletonBase<DailyMissionCheckManager>.Instance.Check(DailyMissionType.UseProp, 1);
            MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.Use_Prop, 1);
        }
        else if (PlayerData.Instance.GetItemNum(protectShieldItemData.costType) >= protectShieldItemData.costCount)
        {
            BuyProtectShield();
        }
        else
        {
            GameController.Instance.PauseGame();
            if (protectShieldItemData.costType == PlayerData.ItemType.Coin)
                GiftPackageControllor.Instance.Show(PayType.CoinGift, new GiftPackageControllor.GiftBuyEventHandler(BuyProtectShield));
            else
                GiftPackageControllor.Instance.Show(PayType.JewelGift, new GiftPackageControllor.GiftBuyEventHandler(BuyProtectShield));
        }
    }

    /// <summary>
    /// Re-checks the balance because it also runs as the gift pack callback after a purchase. Then
    /// it pays, starts the shield, counts mission and achievement progress, and logs the game mode
    /// and "Level_" plus the selected level.
    /// </summary>
    void BuyProtectShield()
    {
        if (PlayerData.Instance.GetItemNum(protectShieldItemData.costType) < protectShieldItemData.costCount)
            return;

        PlayerData.Instance.ReduceItemNum(protectShieldItemData.costType, protectShieldItemData.costCount);
        StartProtectShield();

        MonoSingletonBase<DailyMissionCheckManager>.Instance.Check(DailyMissionType.UseProp, 1);
        MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.Use_Prop, 1);

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ProtectShield_Buy, 
            new string[]{
                "关卡模式", PlayerData.Instance.GetGameMode(), 
                "选择关卡", "Level_" + PlayerData.Instance.GetSelectedLevel()
            });
    }

    /// <summary>
    /// Same own, buy or gift-pack choice as the shield, but with no already-active check, so bombs
    /// can be launched back to back.
    /// </summary>
    public void FlyBombOnClick()
    {
        if (PlayerController.Instance.isDead || GameData.Instance.IsWin)
            return;

        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);

        if (flyBombItemData.itemCount > 0)
        {
            PlayerData.Instance.ReduceItemNum(PlayerData.ItemType.FlyBomb, 1);
            FlyBombManager.Instance.Launch();
            
            MonoSingletonBase<DailyMissionCheckManager>.Instance.Check(DailyMissionType.UseProp, 1);
            MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.Use_Prop, 1);
        }
        else if (PlayerData.Instance.GetItemNum(flyBombItemData.costType) >= flyBombItemData.costCount)
        {
            BuyFlyBomb();
        }
        else
        {
            GameController.Instance.PauseGame();
            if (flyBombItemData.costType == PlayerData.ItemType.Coin)
                GiftPackageControllor.Instance.Show(PayType.CoinGift, new GiftPackageControllor.GiftBuyEventHandler(BuyFlyBomb));
            else
                GiftPackageControllor.Instance.Show(PayType.JewelGift, new GiftPackageControllor.GiftBuyEventHandler(BuyFlyBomb));
        }
    }

    /// <summary>
    /// Balance re-check, payment, launch and the same progress and logging steps as
    /// BuyProtectShield, under the FlyBomb_Buy event.
    /// </summary>
    private void BuyFlyBomb()
    {
        if (PlayerData.Instance.GetItemNum(flyBombItemData.costType) < flyBombItemData.costCount)
            return;

        PlayerData.Instance.ReduceItemNum(flyBombItemData.costType, flyBombItemData.costCount);
        FlyBombManager.Instance.Launch();
        
        MonoSingletonBase<DailyMissionCheckManager>.Instance.Check(DailyMissionType.UseProp, 1);
        MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.Use_Prop, 1);

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.FlyBomb_Buy, 
            new string[]{
                "关卡模式", PlayerData.Instance.GetGameMode(), 
                "选择关卡", "Level_" + PlayerData.Instance.GetSelectedLevel()
            });
    }

    /// <summary>
    /// Uses the bullet-time item's stock, type and cost. Adding maxMp puts curMp at or above maxMp,
    /// the threshold UpdateMP uses to start the violent state.
    /// </summary>
    public void PowerBottleOnClick()
    {
        if (PlayerController.Instance.isDead || GameData.Instance.IsWin)
            return;

        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);

        if (bulletTimeItemData.itemCount > 0)
        {
            PlayerData.Instance.ReduceItemNum(PlayerData.ItemType.BulletTime, 1);
            StartPowerBottle();
            GameData.Instance.curMp += GameData.Instance.maxMp;

            MonoSingletonBase<DailyMissionCheckManager>.Instance.Check(DailyMissionType.UseProp, 1);
            MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.Use_Prop, 1);
        }
        else if (PlayerData.Instance.GetItemNum(bulletTimeItemData.costType) >= bulletTimeItemData.costCount)
        {
            BuyPowerBottle();
        }
        else
        {
            GameController.Instance.PauseGame();
            if (bulletTimeItemData.costType == PlayerData.ItemType.Coin)
                GiftPackageControllor.Instance.Show(PayType.CoinGift, new GiftPackageControllor.GiftBuyEventHandler(BuyPowerBottle));
            else
                GiftPackageControllor.Instance.Show(PayType.JewelGift, new GiftPackageControllor.GiftBuyEventHandler(BuyPowerBottle));
        }
    }

    /// <summary>
    /// Balance re-check and payment from the bullet-time cost, then the same MP fill as a direct
    /// use. The purchase is logged as BulletTime_Buy.
    /// </summary>
    void BuyPowerBottle()
    {
        if (PlayerData.Instance.GetItemNum(bulletTimeItemData.costType) < bulletTimeItemData.costCount)
            return;

        PlayerData.Instance.ReduceItemNum(bulletTimeItemData.costType, bulletTimeItemData.costCount);
        StartPowerBottle();
        GameData.Instance.curMp += GameData.Instance.maxMp;

        MonoSingletonBase<DailyMissionCheckManager>.Instance.Check(DailyMissionType.UseProp, 1);
        MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.Use_Prop, 1);

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.BulletTime_Buy, 
            new string[]{
                "关卡模式", PlayerData.Instance.GetGameMode(), 
                "选择关卡", "Level_" + PlayerData.Instance.GetSelectedLevel()
            });
    }

    /// <summary>
    /// Always goes through the gift screen. A fly bomb is launched only if that screen calls
    /// MustKillCallBack.
    /// </summary>
    public void MustKillOnClick()
    {
        if (PlayerController.Instance.isDead || GameData.Instance.IsWin)
            return;

        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_MustKill, GiftEventType.Activate);

        GameController.Instance.PauseGame();
        MustKillGiftControllor.Instance.Show(PayType.MustKill, new MustKillGiftControllor.GiftBuyEventHandler(MustKillCallBack), false);
    }

    private void MustKillCallBack()
    {
        FlyBombManager.Instance.Launch();
    }

    /// <summary>
    /// Pauses the game before opening the energy increase module, so play stays frozen while it is
    /// shown.
    /// </summary>
    public void EnergyIncreaseOnClick()
    {
        if (PlayerController.Instance.isDead || GameData.Instance.IsWin)
            return;

        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_EnergyIncrease, GiftEventType.Activate);

        GameController.Instance.PauseGame();
        GameUIManager.Instance.ShowModule(UISceneModuleType.EnergyIncrease);
    }

    /// <summary>
    /// Lets a held touch slide between the movement buttons, which the tk2d items would not do on
    /// their own. It runs only when the UI camera's filter mask is exactly the "UI" layer bit.
    /// </summary>
    void LateUpdate()
    {
        if (tk2duicamera.FilteredMask.value != 1 << LayerMask.NameToLayer("UI"))
            return; 
        
        if (Input.GetMouseButton(0))
        {
            Ray ray = uicamera.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                // Sliding from LeftButton onto RightButton releases left and presses right, and
                // the reverse also works. The IsPressed checks stop repeat presses on every frame
                // the finger stays on one button.
                btnName = hit.collider.name;
                if (btnName.CompareTo("LeftButton") == 0 && !leftBtnUIItem.IsPressed)
                {
                    rightBtnUIItem.SimulateOnUp();
                    leftBtnUIItem.SimulateOnDown();
                }
                else if (btnName.CompareTo("RightButton") == 0 && !rightBtnUIItem.IsPressed)
                {
                    leftBtnUIItem.SimulateOnUp();
                    rightBtnUIItem.SimulateOnDown();
                }
            }
            else if (!leftBtnUIItem.IsPressed && !rightBtnUIItem.IsPressed)
                btnName = string.Empty;
        }
        else if (!string.IsNullOrEmpty(btnName))
        {
            btnName = string.Empty;
            leftBtnUIItem.SimulateOnUp();
            rightBtnUIItem.SimulateOnUp();
        }
    }
}
