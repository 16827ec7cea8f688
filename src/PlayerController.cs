/*
 * Runs the player character in a side-scrolling level. Init spawns the chosen model from the
 * "CharactersPool" pool and places the root at x = 11. In one game mode it also spawns a second,
 * inactive model. Born starts the music, the intro animation and the first new-player guide step.
 * UI buttons set touch flags, and FixedUpdate reads them each physics step to walk, stand or start
 * an attack, whose damage MonsterCheck applies. Hit points, pause, violent state, speed and the
 * best distance are kept in GameData.Instance. Death waits 1.2 s of unpaused time before
 * GameController is told.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Overwritten in every Awake, so if more than one controller wakes, the last one is the one
    /// other scripts reach.
    /// </summary>
    public static PlayerController Instance = null;                                             //设置为单例，方便其他脚本调用
    public bool isTouchLeft = false;                                                            //点击向左键
    public bool isTouchRight = false;                                                           //点击向右键
    /// <summary>
    /// One-shot flag: SetFireButtonOnClick sets it, and FixedUpdate clears it before calling
    /// Attack, so each click gives at most one attack attempt.
    /// </summary>
    public bool isTouchFire = false;                                                            //点击开火键
    public bool isWalking = false;                                                              //是否走动
    public bool isDead = false;                                                                 //是否死亡
    /// <summary>
    /// While true, FixedUpdate calls Stand after applying velocity, which zeroes the velocity again
    /// and stops the player for that step.
    /// </summary>
    public bool isAttacking = false;                                                            //是否攻击
    [HideInInspector]
    public int selectedModelId = 0;                                                             //默认主角ID
    [HideInInspector]
    public int relayModelId = 0;
    [HideInInspector]
    public int selectedModelType = 0;                                                           //默认主角类型
    [HideInInspector]
    public int relayModelType = 0;
    [HideInInspector]
    public AnimatorManager animatorManager = null;                                              //动作状态机
    [HideInInspector]
    public Rigidbody rb = null;                                                                 //刚体

    [HideInInspector]
    public Transform ActorModelTrans = null;                                                    //角色模型本身的Transform
    [HideInInspector]
    public Transform skinTrans = null;                                                          //蒙皮模型的Transform
    [HideInInspector]
    public Transform relayModelTrans = null;                                                   //隐身后的模型
    [HideInInspector]
    public Transform playerLeftHandTrans = null;
    [HideInInspector]
    public Transform playerRightHandTrans = null;

    public GameObject shieldCheck = null;
    public MonsterCheck monsterCheck = null;

    /// <summary>
    /// Whole units walked right of InitPosX, truncated toward zero; used only to raise
    /// GameData.curDistance.
    /// </summary>
    private int distance = 0;
    public bool isCanHandlePlayer = true;                                                       //是否可以控制玩家
    public RunDirection curRunDirection = RunDirection.Right;
    public FaceDirection curFaceDirection = FaceDirection.Right;

    /// <summary>
    /// Spawn x, set to 11 in Init, and the origin that distance is measured from.
    /// </summary>
    private float InitPosX = 0f;
    /// <summary>
    /// Rebuilt from zero on every FixedUpdate; GoLeft or GoRight set its x, and it is then written
    /// to rb.velocity.
    /// </summary>
    private Vector3 moveDelta = Vector3.zero;
    /// <summary>
    /// Current guide step, starting at 1. ShowNewPlayerGuide raises it after each step it shows,
    /// and GoRight watches for steps 3 and 5.
    /// </summary>
    private int newPlayerGuideIndex = 1;

    /// <summary>
    /// Scratch fields reused by the trigger and overlap lookups below.
    /// </summary>
    private ItemBase item = null;
    private Transform violentParticle = null;
    private ZombieObs zombie = null;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Does nothing unless PlayerData still reports the new-player state. Otherwise it reads the
    /// current step's direction, text, offset, UI type and box type from GuideDescData, logs the
    /// step, then moves to the next. For example, Born calls it at index 1, so step 1 is shown and
    /// the index becomes 2; the next call also turns on the guide camera.
    /// </summary>
    public void ShowNewPlayerGuide()
    {
        if (!PlayerData.Instance.GetNewPlayerState())
        {
            return;
        }
        // Blocks the Android back key while a step is shown; only the step 6 branch turns it back
        // on.
        PublicSceneObject.Instance.IsReceiveAndroidBackKeyEvent = false;
        // Step 6 ends the guide and restores the back key, the camera, layer 0 and the buttons hidden for
        // the guide. The index is not raised here, so later calls repeat this branch.
        if (newPlayerGuideIndex == 6)
        {
            PublicSceneObject.Instance.IsReceiveAndroidBackKeyEvent = true;
            GamePlayerUIControllor.Instance.LeftButton.SetActive(true);
            GamePlayerUIControllor.Instance.RightButton.SetActive(true);
            GamePlayerUIControllor.Instance.GiftContent.SetActive(true);
            GamePlayerUIControllor.Instance.SkillContent.SetActive(true);
            UIGuideControllor.Instance.IsZombieMove = true;
            GuideCameraControllor.Instance.Hide();
            Instance.SetPlayerLayer(0);
            CreateSectionManager.Instance.SetAllZombieLayer(0);
            return;
        }
        // The guide camera is shown and the model moved to layer 9; step 6 reverses this with
        // layer 0.
        if(newPlayerGuideIndex == 2)
        {
            GuideCameraControllor.Instance.Show();
            Instance.SetPlayerLayer(9);
        }

        DirectionType direction = GuideDescData.Instance.GetDirectionType(newPlayerGuideIndex);
        string desc = GuideDescData.Instance.GetDesc(newPlayerGuideIndex);
        Vector3 tipOffset = GuideDescData.Instance.GetPosition(newPlayerGuideIndex);
        UIGuideType type = GuideDescData.Instance.GetUIGuideType(newPlayerGuideIndex);
        bool isUse = GuideDescData.Instance.IsUse(newPlayerGuideIndex);
        // Box type "Finger" shows a pointing guide UI, plus a bubble tip when the step is marked
        // in use. Any other box type shows its text in a dialog.
        if (GuideDescData.Instance.GetBoxType(newPlayerGuideIndex).CompareTo("Finger") == 0)
        {
            if (isUse)
            {
                UIGuideControllor.Instance.ShowBubbleTip(direction, desc, tipOffset);
            }
            UIGuideControllor.Instance.Show(type);
        }
        else
        {
            DialogBox.Instance.Show(desc);
        }
        // Reports the step number before it is raised, so the event matches the step just shown.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Guide,
            new string[]{"Step",newPlayerGuideIndex.ToString()});
        newPlayerGuideIndex++;
    }

    /// <summary>
    /// Changes the layer starting from the model transform, not this root object.
    /// </summary>
    public void SetPlayerLayer(int layer)
    {
        LayerTool.ChangeGameObjLayer(ActorModelTrans,layer,true);
    }
    
    /// <summary>
    /// Item pickups are skipped while paused. An "Item"-tagged collider must have a parent
    /// transform, since ItemBase is looked up there.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if(GameData.Instance.isPause)
        {
            return;
        }
        if (col.CompareTag("Item"))
        {
            if ((item = col.transform.parent.GetComponent<ItemBase>()) != null)
            {
                item.GetItem();
            }
        }
    }

    void OnTriggerExit(Collider col)
    {

    }

    /// <summary>
    /// Must run before Born and before FixedUpdate does any work, since animatorManager,
    /// ActorModelTrans, rb and monsterCheck's users depend on it.
    /// </summary>
    public void Init()
    {
		//获取主角模型ID
        selectedModelId = PlayerData.Instance.GetSelectedModel();
		//获取主角模型类型
        selectedModelType = IDTool.GetModelType(selectedModelId);
        //从模型池里得到主角模型
        SpawnPool characterPool = PoolManager.Pools["CharactersPool"];
        string prefabName = ModelData.Instance.GetPrefabName(selectedModelId);
        Transform modelTrans = characterPool.Spawn(prefabName);
        modelTrans.SetParent(transform);
        modelTrans.localScale = new Vector3(1f, 1f, 1f);
        modelTrans.localRotation = Quaternion.Euler(0f, 0f, 0f);
        modelTrans.position = Vector3.zero;
        animatorManager = modelTrans.GetComponent<AnimatorManager>();
        animatorManager.Init();
        animatorManager.IsMoveForward = false;
        ActorModelTrans = modelTrans;
        // Takes the first SkinnedMeshRenderer found under the model, so the model needs at least
        // one.
        skinTrans = ActorModelTrans.GetComponentInChildren<SkinnedMeshRenderer>().transform;
        Material material = skinTrans.GetComponent<SkinnedMeshRenderer>().material;

        rb = GetComponent<Rigidbody>();
        					//是否吾晋模式，是否开启隐身技能
        if(PlayerData.Instance.IsWuJinGameMode() && PlayerData.Instance.GetRoleRelaySkill())
        {//随机生成一个隐身模型类型（和玩家模型不同）
            // Random.Range with ints excludes the upper bound, so types 1 to 5 are drawn, and
            // draws repeat until one differs from the player's. For example, selected type 3
            // leaves 1, 2, 4 or 5.
            relayModelType = Random.Range(1,6);
            while(relayModelType == selectedModelType)
            {
                relayModelType = Random.Range(1,6);
            }//隐身模型id
            // Builds the id from the type, so type 4 gives 401.
            relayModelId = relayModelType * 100 + 1;
            relayModelTrans = characterPool.Spawn(ModelData.Instance.GetPrefabName(relayModelId));
            relayModelTrans.SetParent(transform);
            relayModelTrans.localScale = new Vector3(1f, 1f, 1f);
            relayModelTrans.localRotation = Quaternion.Euler(0f, 0f, 0f);
            relayModelTrans.position = Vector3.zero;
            relayModelTrans.GetComponent<AnimatorManager>().Init();
            // Spawned and initialised but left inactive; nothing in this class activates it.
            relayModelTrans.gameObject.SetActive(false);
        }
        
        InitPosX = 11f;
        //主角放到指定拉你
        transform.position = new Vector3(InitPosX, 0, 0f);
    }

    public void Born()
    {
        // Plays the background music, the start sound and the opening animation, clears the pause
        // flag, then shows the first guide step.
        AudioManger.Instance.PlayMusic(AudioManger.MusicName.GameBackground);
        AudioManger.Instance.PlaySound(AudioManger.SoundName.BeginGame, 0);
        GameData.Instance.IsPause = false;
        animatorManager.OpenScene();
        ShowNewPlayerGuide();
    }

    /// <summary>
    /// Guarded by isDead, so repeated calls while dead do nothing. It ends violent state through
    /// the UI controller, stops movement and plays the death animation.
    /// </summary>
    public void Dead()
    {
        if (isDead)
        {
            return;
        }
        if (GameData.Instance.isViolentState)
        {
            GamePlayerUIControllor.Instance.StopViolentState();
        }
        Stay();
        animatorManager.IsDead = true;
        isDead = true;

        // Stopping by name before starting keeps only one countdown running; StopCoroutine with a
        // string only stops coroutines started with a string.
        StopCoroutine("AfterDead");
        StartCoroutine("AfterDead");
    }

    /// <summary>
    /// Counts 1.2 s of unpaused time. The inner loop holds while paused, so paused frames are not
    /// subtracted. It then hands death to GameController.
    /// </summary>
    private IEnumerator AfterDead()
    {
        float countTime = 1.2f;
        while (countTime > 0)
        {
            while (GameData.Instance.isPause)
            {
                yield return null;
            }
            countTime -= Time.deltaTime;
            yield return null;
        }
        GameController.Instance.Dead();
    }

    public void Reborn()
    {
        // Clears both death flags so FixedUpdate and Dead work again, then launches a fly bomb.
        animatorManager.IsDead = false;
        isDead = false;

        FlyBombManager.Instance.Launch();
    }

    public void Stay()
    {
        moveDelta = Vector3.zero;
        rb.velocity = Vector3.zero;
    }

    /// <summary>
    /// Hits are ignored under a shield, while dead, during a fly bomb or while paused. The hurt
    /// sound name is the model's sound prefix plus "Hurt".
    /// </summary>
    public void BeAttack(float damage)
    {
        if(GameData.Instance.IsProtectShield || isDead || GameData.Instance.isFlyBombing
            || GameData.Instance.isPause)
        {
            return;
        }
        string soundName = ModelData.Instance.GetAotemanSound(GameData.Instance.selectedModelId) + "Hurt";
        AudioManger.Instance.PlaySoundByName(soundName);
        GameData.Instance.curHp -= damage;
        animatorManager.BeAttack();
        // Shows the injured effect only while still alive and below 30% of max. For example, max
        // 100 and 25 left gives 0.25, so it shows; 0 left does not.
        if (GameData.Instance.curHp > 0 && GameData.Instance.curHp / GameData.Instance.maxHp < 0.3f)
        {
            GamePlayerUIControllor.Instance.ShowGetInjuredEffect();
        }
    }

    /// <summary>
    /// Does nothing if already violent. Otherwise it stops the shield and all three skill
    /// cooldowns, attaches a particle to the player and grows the root to 1.3 scale over 0.5 s.
    /// Every "ZombieBeAttack" collider within 8 units whose parent has a ZombieObs takes fly-bomb
    /// damage once.
    /// </summary>
    public void StartViolentState()
    {
        if (GameData.Instance.isViolentState)
        {
            return;
        }
        GameData.Instance.isViolentState = true;
        GamePlayerUIControllor.Instance.StopProtectShield();
        GamePlayerUIControllor.Instance.StopSkill1CD();
        GamePlayerUIControllor.Instance.StopSkill2CD();
        GamePlayerUIControllor.Instance.StopSkill3CD();
        violentParticle = SceneParticleController.Instance.PlayParticle("FX_kuangbao01_hg",
                transform.position, -1, transform);
        transform.DOScale(Vector3.one * 1.3f, 0.5f).SetEase(Ease.OutBounce);
        Collider[] cols = Physics.OverlapSphere(transform.position, 8f);
        for (int i = 0; i < cols.Length; ++i)
        {
            if (cols[i].CompareTag("ZombieBeAttack"))
            {
                if ((zombie = cols[i].transform.parent.GetComponent<ZombieObs>()) != null)
                {
                    zombie.BeFlyBombDamage();
                }
            }
        }
    }

    /// <summary>
    /// Has no guard, so it can run when not violent. It scales back to 1 and recycles the particle
    /// only if one is held, clearing the reference so it is not recycled twice.
    /// </summary>
    public void StopViolentState()
    {
        GameData.Instance.isViolentState = false;
        transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce);
        if (violentParticle != null)
        {
            SceneParticleController.Instance.Recycle(violentParticle);
            violentParticle = null;
        }
    }

    /// <summary>
    /// Order matters. Left takes priority over right when both are held, and with neither held
    /// Stand runs. A queued fire is consumed, then velocity is applied. Last, an active attack
    /// calls Stand, which zeroes velocity again.
    /// </summary>
    void FixedUpdate()
    {
        if (isDead)
        {
            return;
        }
        moveDelta = Vector3.zero;
		// 设置每帧的移动量
        if (isTouchLeft)
        {
            GoLeft();
        }
        else if (isTouchRight)
        {
            GoRight();
        }
        else
        {
            Stand();
        }
        if (isTouchFire)
        {
            isTouchFire = false;
            Attack();
        }
        rb.velocity = moveDelta;
        if (isAttacking)
        {
            Stand();
        }
    }
    void LateUpdate()
    {

    }

    /// <summary>
    /// Called by the UI with the press state, so movement lasts as long as the button is held.
    /// </summary>
    public void SetLeftButtonPressState(bool isDown)
    {
        isTouchLeft = isDown;
    }

    public void SetRightButtonPressState(bool isDown)
    {
        isTouchRight = isDown;
    }
    public void SetFireButtonPressState(bool isDown)
    {
    }

    public void SetFireButtonOnClick()
    {
        isTouchFire = true;
    }
    /// <summary>
    /// Each skill button shows its skill effect and plays the matching skill animation, indexed 0
    /// to 2.
    /// </summary>
    public void Skill1BtnOnClick()
    {
        PlayerSkillControllor.Instance.ShowSkill(PlayerSkillType.Skill1);
        animatorManager.Skill(0);
    }

    public void Skill2BtnOnClick()
    {
        PlayerSkillControllor.Instance.ShowSkill(PlayerSkillType.Skill2);
        animatorManager.Skill(1);
    }

    public void Skill3BtnOnClick()
    {
        PlayerSkillControllor.Instance.ShowSkill(PlayerSkillType.Skill3);
        animatorManager.Skill(2);
    }

    /// <summary>
    /// Ignored when control is disabled. MonsterCheck is told only when the facing actually
    /// changes. The walk animation plays even at the left edge, where velocity stays zero, so the
    /// player walks in place against xMin.
    /// </summary>
    void GoLeft()
    {
        if (!isCanHandlePlayer)
        {
            return;
        }
        if (curFaceDirection != FaceDirection.Left)
        {
            monsterCheck.ChangeFace(FaceDirection.Left);
        }
        isWalking = true;
        curRunDirection = RunDirection.Left;
        curFaceDirection = FaceDirection.Left;
        ActorModelTrans.eulerAngles = new Vector3(0.0f, -90f, 0f);
		// 设置角色的size？
        ActorModelTrans.localScale = new Vector3(1f, 1f, 1f);

        animatorManager.IsMoveForward = true;

        if (transform.position.x <= CameraFollow.Instance.xMin)
        {
            return;
        }
        moveDelta.x = Vector3.left.x * GameData.Instance.walkSpeed;
    }

    /// <summary>
    /// Same steps as GoLeft, mirrored, plus distance and guide tracking. These run only when not
    /// blocked by xMax.
    /// </summary>
    void GoRight()
    {
        if (!isCanHandlePlayer)
        {
            return;
        }
        if (curFaceDirection != FaceDirection.Right)
        {
            monsterCheck.ChangeFace(FaceDirection.Right);
        }
        isWalking = true;
        curRunDirection = RunDirection.Right;
        curFaceDirection = FaceDirection.Right;
        ActorModelTrans.transform.eulerAngles = new Vector3(0.0f, 90f, 0f);
        ActorModelTrans.localScale = new Vector3(1f, 1f, 1f);
        //运用动画状态机
        animatorManager.IsMoveForward = true;
		//如果抵达场景边界，则有边界的抵抗即不能在向前走，两个坐标变量记录了边界横坐标
        if (transform.position.x >= CameraFollow.Instance.xMax)
        {
            return;
        }
        moveDelta.x = Vector3.right.x * GameData.Instance.walkSpeed;
        //主角当前移动距离
        distance = (int)(transform.position.x - InitPosX);
        if (GameData.Instance.curDistance < distance)
        {
            GameData.Instance.curDistance = distance;
        }
        //如果是新手引导模式且开启新手引导
        if (UIGuideControllor.Instance.GetGuideType() == UIGuideType.GamePlayerUIRightGuide)
        {
            //第三部且人物x坐标大于33.0指示开火的状态提示、所有僵尸layer成为9
            if (newPlayerGuideIndex == 3)
            {
                if (transform.position.x >= 33.0f)
                {
                    //隐藏指向开火的状态提示
                    UIGuideControllor.Instance.Hide(UIGuideType.GamePlayerUIRightGuide);
                    //设置所有僵尸的layer为9
                    CreateSectionManager.Instance.SetAllZombieLayer(9);
                }
            }

            if (newPlayerGuideIndex == 5)
            {
                if (transform.position.x >= 43.0f)
                {
                    UIGuideControllor.Instance.Hide(UIGuideType.GamePlayerUIRightGuide);
                    CreateSectionManager.Instance.SetAllZombieLayer(9);
                }
            }
        }
    }
    //停止移动
    void Stand()
    {
        // Faces the model in the last run direction, then clears the direction to None. A second
        // Stand in the same step, as when attacking, leaves the facing unchanged.
        if (curRunDirection == RunDirection.Left)
        {//面向左或者右
            ActorModelTrans.transform.eulerAngles = new Vector3(0.0f, -90f, 0f);
            ActorModelTrans.localScale = new Vector3(1f, 1f, 1f);
            curFaceDirection = FaceDirection.Left;
        }
        if (curRunDirection == RunDirection.Right)
        {
            ActorModelTrans.transform.eulerAngles = new Vector3(0.0f, 90f, 0f);
            ActorModelTrans.localScale = new Vector3(1f, 1f, 1f);
            curFaceDirection = FaceDirection.Right;
        }
        curRunDirection = RunDirection.None;
        Stay();
        animatorManager.IsMoveForward = false;
        isWalking = false;
    }
    /// <summary>
    /// Ignored when control is disabled or when the animator refuses to start an attack. The
    /// animator also reports which combo state it chose.
    /// </summary>
    void Attack()
    {
        if (!isCanHandlePlayer)
        {
            return;
        }
        //记录攻击类型
        AnimatorManager.AttackState curAttackState;
        if (!animatorManager.Attack(out curAttackState))
        {
            return;
        }
        // Base damage times the bonus multiplier, doubled on a crit roll or always in violent
        // state. For example, 10 × 1.5 = 15, or 30 on a crit.
        float damage = GameData.Instance.playerAttackDamage * GameData.Instance.playerAttackAddDamage;
        bool isCrit = false;
        if (Random.value < GameData.Instance.critRate || GameData.Instance.isViolentState)
        {//有暴击
            damage *= 2;
            isCrit = true;
        }

        float delayTime = 0f;
        BeAttackType attackType = BeAttackType.LightAttack;
			//第三种攻击
        if (curAttackState == AnimatorManager.AttackState.Attack3)
        {
            delayTime = 0.3f;
            attackType = BeAttackType.HardAttack;
        }
        StartCoroutine(DealWithAttack(damage, isCrit, attackType, delayTime));
    }
    /// <summary>
    /// Waits the delay in scaled time, then applies the damage through MonsterCheck and stores
    /// whether any zombie was hit.
    /// </summary>
    private IEnumerator DealWithAttack(float realDamge, bool iscriti, BeAttackType beattacktype, float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        animatorManager.hasZombieBeAttack = monsterCheck.AttackZombie(realDamge, iscriti, beattacktype);
    }

    /// <summary>
    /// Pausing and resuming only set the animation speed to 0 or 1.
    /// </summary>
    public void PauseGame()
    {
        animatorManager.SetSpeed(0);
    }

    public void ResumeGame()
    {
        animatorManager.SetSpeed(1);
    }
}
