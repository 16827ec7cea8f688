/*
 * Builds the game scene in code: Register makes the shared prefabs and hands Build to SceneManager
 * under Name. Build creates each top-level object through Root. It then adds components and
 * children and sets inspector fields through the shared Wiring w. The helpers BuildBackground,
 * Layer, BuildHud and Button use the same w, so they depend on it being set, which is true only
 * while Build runs. After w.FillAll every recorded root is switched on, and both statics are
 * cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// The "GameScene" scene file: its objects, their components and the inspector fields the scripts read.
// Roots are made inactive, wired, then activated (Awake runs after the wiring, as on a Unity scene load).
public static class GameScene
{
    public const string Name = "GameScene";

    public static void Register()
    {
        // Prefabs.Register returns at once after its first call, so calling Register once per run
        // setup does not rebuild the prefabs.
        Prefabs.Register();
        SceneManager.RegisterScene(Name, Build);
    }

    /// <summary>
    /// Set at the start of Build and set to null at its end.
    /// </summary>
    static Wiring w;
    /// <summary>
    /// Every object made through Root, in creation order; Build's last loop activates them in this
    /// order.
    /// </summary>
    static List<GameObject> roots;

    /// <summary>
    /// Makes a parentless object at the given position and deactivates it, so the components added
    /// to it afterwards wait for Build's final loop.
    /// </summary>
    static GameObject Root(string name, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = w.Obj(name, null, x, y, z);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    static void Build()
    {
        w = new Wiring(true, false);
        // Both are recreated on each call because the end of Build nulls them.
        roots = new List<GameObject>();

        // Managers
        GameObject game = Root("GameController");
        w.Add<GameController>(game);
        w.Add<GameData>(game);
        w.Child<SceneParticleController>(game.transform, "SceneParticleController");
        w.Child<ItemEffect>(game.transform, "ItemEffect");
        w.Add<CreateRoadManager>(Root("CreateRoadManager"));
        w.Add<CreateMiddleRoadManager>(Root("CreateMiddleRoadManager"));
        w.Add<CreateSectionManager>(Root("CreateSectionManager"));

        // The hero: body trigger and Rigidbody, the section/road checks, the melee box ahead, skills and effects.
        GameObject player = Root("Player", 11f, 0f, 0f);
        w.Add<Rigidbody>(player);
        // The body box is centred 1.5 up with height 3, so it spans y 0 to 3 above the hero's
        // origin.
        w.Box(player, new Vector3(0f, 1.5f, 0f), new Vector3(1f, 3f, 1f), true);
        PlayerController hero = w.Add<PlayerController>(player);
        w.Add<SectionCheck>(player);
        w.Add<RoadCheck>(player);
        // Placed 2 ahead and 1.5 up; with a 4-wide box it reaches from x 0 to x 4 relative to the
        // hero.
        GameObject melee = w.Obj("MonsterCheck", player.transform, 2f, 1.5f, 0f);
        w.Add<Rigidbody>(melee).isKinematic = true;     // its own body: its triggers are not the hero's
        w.Box(melee, Vector3.zero, new Vector3(4f, 3f, 3f), true);
        hero.monsterCheck = w.Add<MonsterCheck>(melee);
        w.Child<PlayerSkillControllor>(player.transform, "PlayerSkill");
        w.Child<PlayerParticleControllor>(player.transform, "PlayerParticle");

        // Cameras: the main one follows the hero; the guide camera and the background ride on it.
        GameObject mainCam = Root("MainCamera", 16f, 4f, -64f);
        mainCam.tag = "MainCamera";
        w.Add<Camera>(mainCam).fieldOfView = 15f;
        w.Add<CameraFollow>(mainCam);
        Camera guide = w.Child<Camera>(mainCam.transform, "GuideCamera");
        guide.fieldOfView = 15f;
        w.Add<GuideCameraControllor>(guide.gameObject);
        // Parented to the main camera, so the background moves with it.
        GameObject background = BuildBackground(mainCam.transform);

        GameObject envRoot = Root("EnvironmentControl", 0f, 0f, 20f);
        EnvironmentControl env = w.Add<EnvironmentControl>(envRoot);
        env.mainCamera = mainCam.GetComponent<Camera>();
        env.backGround = background;
        // EnvironmentPart is set by Prefabs.Register, which Register runs before this callback is
        // registered; without it the array would hold a null transform.
        env.envParts = new Transform[] { Prefabs.EnvironmentPart.transform };

        // UI: an orthographic camera (1 unit = 1 pixel) away from the world's colliders, the UI manager and its modules.
        GameObject uiCam = Root("UICamera", 0f, 0f, -1000f);
        Camera ui = w.Add<Camera>(uiCam);
        ui.orthographic = true;
        // Half the screen height makes one unit one pixel: a 720-pixel-tall screen gives size 360,
        // spanning y -360 to 360.
        ui.orthographicSize = Screen.height / 2f;
        // Masks in only the UI layer's bit; with Unity's built-in UI layer 5 the mask is 1 << 5 =
        // 32.
        w.Add<tk2dUICamera>(uiCam).FilteredMask = 1 << LayerMask.NameToLayer("UI");
        // 10 in front of the UI camera, so its world z is -990, the same depth the toast root
        // uses.
        GameObject manager = w.Obj("GameUIManager", uiCam.transform, 0f, 0f, 10f);
        w.Add<GameUIManager>(manager);
        GamePlayerUIControllor hud = BuildHud(manager.transform);
        // These module objects take the names of UISceneModuleType members, such as "GamePause";
        // GiftPackage and MustKillGift use literal names instead.
        w.Child<GamePauseControllor>(manager.transform, UISceneModuleType.GamePause.ToString());
        w.Child<GameRebornControllor>(manager.transform, UISceneModuleType.GameReborn.ToString());
        w.Child<HintInGameControllor>(manager.transform, UISceneModuleType.HintInGame.ToString());
        w.Child<GameEndingScoreControllor>(manager.transform, UISceneModuleType.GameEndingScore.ToString());
        w.Child<EnergyIncreaseControllor>(manager.transform, UISceneModuleType.EnergyIncrease.ToString());
        w.Child<GiftPackageControllor>(manager.transform, "GiftPackage");
        w.Child<MustKillGiftControllor>(manager.transform, "MustKillGift");
        // These three stay active and toggle their content.
        DialogBox dialog = w.Child<DialogBox>(manager.transform, "DialogBox");
        dialog.content = w.Obj("content", dialog.transform);
        dialog.descText = w.Child<tk2dTextMesh>(dialog.content.transform, "descText");
        // Placed at (400, 150) pixels from the screen centre; the hit sprite sits 60 above the
        // text.
        HitControl hits = w.Child<HitControl>(manager.transform, "HitControl", 400f, 150f);
        hits.content = w.Obj("content", hits.transform);
        hits.hitText = w.Child<tk2dTextMesh>(hits.content.transform, "hitText");
        hits.hitSprite = w.Child<tk2dSprite>(hits.content.transform, "hitSprite", 0f, 60f);
        UIGuideControllor guideUI = w.Child<UIGuideControllor>(manager.transform, "UIGuide");
        guideUI.bubbleTip = w.Obj("bubbleTip", guideUI.transform);
        guideUI.bubbleText = w.Child<tk2dTextMesh>(guideUI.bubbleTip.transform, "bubbleText");
        // The arrow hangs 40 pixels below the bubble.
        guideUI.bubbleArrow = w.Obj("bubbleArrow", guideUI.bubbleTip.transform, 0f, -40f).transform;
        // The guide's finger is pressable: it stands over the (hidden) right button and walks the hero on.
        guideUI.finger = w.Obj("finger", guideUI.transform);
        // The finger sits at the manager's origin, so this button lands at (-380, -280), the same
        // spot as the HUD's right button (bottom content at y -280 plus x -380). It has no click
        // handler, only the HUD's down and up handlers.
        Button(guideUI.finger.transform, "GuideRightButton", -380f, -280f, null, hud.RightButtonOnDown, hud.RightButtonOnUp);

        // The toast survives scene loads (DontDestroyOnLoad in its Awake): only the first load makes it.
        if (UnityEngine.Object.FindObjectOfType<ToastControllor>() == null)
        {
            GameObject toast = Root("Toast", 0f, 0f, -990f);
            w.Add<ToastControllor>(toast).text = w.Child<EasyFontTextMesh>(toast.transform, "text");
        }

        // Every inspector field is filled while all roots are still inactive, so no Awake sees an
        // unset field.
        w.FillAll();
        // Activation follows creation order: GameController first and the toast, when made, last.
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
        w = null;
        roots = null;
    }

    static GameObject BuildBackground(Transform mainCam)
    {
        // Sits 300 ahead of the camera; each layer adds its own depth on top of that.
        GameObject go = w.Obj("Background", mainCam, 0f, 0f, 300f);
        Background bg = w.Add<Background>(go);
        bg.skyTran = Layer(go, "Sky", 20f, 400f);
        bg.middleTran = Layer(go, "Middle", 0f, 300f);
        bg.frontTran = Layer(go, "Front", -10f, 200f);
        bg.ballTran = Layer(go, "Ball", 10f, 350f);
        // The speeds grow as the layers come nearer: sky at z 400 gets 0.2, ball at 350 gets 0.5,
        // middle at 300 gets 1 and front at 200 gets 2.
        bg.skyMoveSpeed = 0.2f;
        bg.middleMoveSpeed = 1f;
        bg.frontMoveSpeed = 2f;
        bg.ballMoveSpeed = 0.5f;

        GameObject balloons = w.Obj("Airballon", go.transform, 0f, 5f, 250f);
        Airballon air = w.Add<Airballon>(balloons);
        air.direction = Airballon.Direction.Up;
        air.width = 10f;
        air.speed = 0.5f;
        for (int i = 0; i < 3; i++)
        {
            // Balloons step 12 across and 10 up: Balloon0 at (0, 0), Balloon1 at (12, 10) and
            // Balloon2 at (24, 20).
            w.Child<SpriteRenderer>(balloons.transform, "Balloon" + i, i * 12f, i * 10f, 0f);
        }
        return go;
    }

    // One background layer sprite; all layers share the sky's width (Background spaces every layer by it).
    static Transform Layer(GameObject bg, string name, float y, float z)
    {
        SpriteRenderer sprite = w.Child<SpriteRenderer>(bg.transform, name, 0f, y, z);
        // Every layer gets the same 80 by 40 size.
        sprite.size = new Vector2(80f, 40f);
        return sprite.transform;
    }

    // The HUD (GamePlayerUI): widgets the controller reads, and tk2d buttons wired to its handlers.
    static GamePlayerUIControllor BuildHud(Transform manager)
    {
        // Named "GamePlayerUI", the module name Program compares against when it checks whether
        // the HUD is the module on screen.
        GameObject go = w.Obj(UISceneModuleType.GamePlayerUI.ToString(), manager);
        GamePlayerUIControllor hud = w.Add<GamePlayerUIControllor>(go);
        // The top bar sits 300 pixels above the HUD origin, and the bottom bar sits 280 below it.
        Transform top = w.Obj("TopContent", go.transform, 0f, 300f).transform;
        Transform bottom = w.Obj("BottomContent", go.transform, 0f, -280f).transform;
        hud.TopContent = top.gameObject;
        hud.BottomContent = bottom.gameObject;

        hud.IconSprite = w.Child<tk2dSprite>(top, "IconSprite", -590f, 0f);
        hud.hpProgress = w.Child<ProgressBarNoMask>(top, "hpProgress", -450f, 20f);
        hud.mpProgress = w.Child<ProgressBarNoMask>(top, "mpProgress", -450f, -10f);
        hud.MPPS = w.Child<ParticleSystem>(top, "MPPS", -450f, -10f);
        // The mana particle effect overlaps the mana bar and starts hidden.
        hud.MPPS.gameObject.SetActive(false);
        hud.coinText = w.Child<EasyFontTextMesh>(top, "coinText", -185f, 0f);
        hud.scoreText = w.Child<tk2dTextMesh>(top, "scoreText", 0f, 0f);
        hud.missionBox = w.Child<MissionBox>(top, "MissionBox", 200f, 0f);
        Button(top, "PauseButton", 590f, 0f, hud.PuaseButtonOnClick);
        hud.energyIncreaseButtonGO = Button(top, "EnergyIncreaseButton", 470f, 0f, hud.EnergyIncreaseOnClick).gameObject;
        GameObject mustKill = Button(top, "MustKillButton", 370f, 0f, hud.MustKillOnClick).gameObject;
        // GuangDianHideBtns takes the must-kill and energy buttons, in that order.
        hud.GuangDianHideBtns = new GameObject[] { mustKill, hud.energyIncreaseButtonGO };

        // The move buttons get only down and up handlers and no click handler.
        tk2dUIItem left = Button(bottom, "LeftButton", -540f, 0f, null, hud.LeftButtonOnDown, hud.LeftButtonOnUp);
        tk2dUIItem right = Button(bottom, "RightButton", -380f, 0f, null, hud.RightButtonOnDown, hud.RightButtonOnUp);
        hud.LeftButton = left.gameObject;
        hud.RightButton = right.gameObject;
        hud.leftBtnUIItem = left;
        hud.rightBtnUIItem = right;
        Button(bottom, "FireButton", 540f, 0f, hud.FireButtonOnClick, hud.FireButtonOnDown, hud.FireButtonOnUp);

        // The skill row is at x 300 in the bottom bar, so its buttons at -120, 0 and 120 end up at
        // x 180, 300 and 420.
        Transform skills = w.Obj("SkillContent", bottom, 300f, 0f).transform;
        hud.SkillContent = skills.gameObject;
        Transform skill1 = Button(skills, "Skill1Button", -120f, 0f, hud.Skill1ButtonOnClick).transform;
        Transform skill2 = Button(skills, "Skill2Button", 0f, 0f, hud.Skill2ButtonOnClick).transform;
        Transform skill3 = Button(skills, "Skill3Button", 120f, 0f, hud.Skill3ButtonOnClick).transform;
        // The colliders are read back from the button objects because Button returns only the
        // tk2dUIItem.
        hud.SkillButton1BoxCollider = skill1.GetComponent<BoxCollider>();
        hud.SkillButton2BoxCollider = skill2.GetComponent<BoxCollider>();
        hud.SkillButton3BoxCollider = skill3.GetComponent<BoxCollider>();
        hud.skillIconSprite1 = w.Child<tk2dSprite>(skill1, "skillIconSprite1");
        hud.skillIconSprite2 = w.Child<tk2dSprite>(skill2, "skillIconSprite2");
        hud.skillIconSprite3 = w.Child<tk2dSprite>(skill3, "skillIconSprite3");
        hud.skillMaskSprite1 = w.Child<tk2dClippedSprite>(skill1, "skillMaskSprite1");
        hud.skillMaskSprite2 = w.Child<tk2dClippedSprite>(skill2, "skillMaskSprite2");
        hud.skillMaskSprite3 = w.Child<tk2dClippedSprite>(skill3, "skillMaskSprite3");
        hud.skill1CDTimeText = w.Child<EasyFontTextMesh>(skill1, "skill1CDTimeText");
        hud.skill2CDTimeText = w.Child<EasyFontTextMesh>(skill2, "skill2CDTimeText");
        hud.skill3CDTimeText = w.Child<EasyFontTextMesh>(skill3, "skill3CDTimeText");

        // Item buttons: the shield, the fly bomb and the power bottle (which spends the bullet-time item);
        // the bullet-time icon only shows its countdown.
        Transform gifts = w.Obj("GiftContent", bottom, -100f, 120f).transform;
        hud.GiftContent = gifts.gameObject;
        Transform shield = Button(gifts, "ProtectShieldButton", -120f, 0f, hud.ProtectShieldOnClick).transform;
        hud.protectShieldCollider = shield.GetComponent<BoxCollider>();
        hud.protectShieldItemData = w.Child<PlayerSkillItemData>(shield, "protectShieldItemData");
        hud.protectShieldMask = w.Child<tk2dClippedSprite>(shield, "protectShieldMask");
        Transform bomb = Button(gifts, "FlyBombButton", 0f, 0f, hud.FlyBombOnClick).transform;
        hud.flyBombItemData = w.Child<PlayerSkillItemData>(bomb, "flyBombItemData");
        Transform bottle = Button(gifts, "PowerBottleButton", 120f, 0f, hud.PowerBottleOnClick).transform;
        hud.powerBottleCollider = bottle.GetComponent<BoxCollider>();
        hud.bulletTimeItemData = w.Child<PlayerSkillItemData>(bottle, "bulletTimeItemData");
        hud.powerBottleMask = w.Child<tk2dClippedSprite>(bottle, "powerBottleMask");
        GameObject bulletTime = w.Obj("BulletTimeIcon", gifts, 240f, 0f);
        // The bullet-time icon gets the same 100 by 100 box as a button but no tk2dUIItem, so
        // touching it calls no handler.
        hud.bulletTimeCollider = w.Box(bulletTime, Vector3.zero, new Vector3(100f, 100f, 1f), false);
        hud.bulletTimeMask = w.Child<tk2dClippedSprite>(bulletTime.transform, "bulletTimeMask");

        // Banners: the boss/wave warning (children found by name), the go-arrow, the injured flash.
        hud.BossComing = w.Obj("BossComing", go.transform, 0f, 100f);
        // Both effects stay active under the banner; Status tells boss from wave by whether BossPS
        // itself is active.
        w.Child<ParticleSystem>(hud.BossComing.transform, "BossPS");
        w.Child<ParticleSystem>(hud.BossComing.transform, "WavePS");
        hud.BossComing.SetActive(false);
        hud.ArrowSprite = w.Child<tk2dSprite>(go.transform, "ArrowSprite", 500f, 0f).gameObject;
        hud.ArrowSprite.SetActive(false);
        hud.goGetInjuredEffect = w.Obj("GetInjuredEffect", go.transform);
        // The two flash strips sit at y 330 and -330, just beyond the top bar's 300.
        hud.imageGetInjuredEffectTop = w.Child<tk2dSlicedSprite>(hud.goGetInjuredEffect.transform, "imageGetInjuredEffectTop", 0f, 330f);
        hud.imageGetInjuredEffectBottom = w.Child<tk2dSlicedSprite>(hud.goGetInjuredEffect.transform, "imageGetInjuredEffectBottom", 0f, -330f);
        hud.goGetInjuredEffect.SetActive(false);
        return hud;
    }

    // A tk2d button: a collider the touch ray hits and a tk2dUIItem whose events call the HUD's handlers.
    static tk2dUIItem Button(Transform parent, string name, float x, float y, Action click, Action down = null, Action up = null)
    {
        GameObject go = w.Obj(name, parent, x, y);
        // The box is 100 by 100 in UI units, which under the UI camera are pixels.
        w.Box(go, Vector3.zero, new Vector3(100f, 100f, 1f), false);
        tk2dUIItem item = w.Add<tk2dUIItem>(go);
        if (click != null)
        {
            item.OnClick += click;
        }
        if (down != null)
        {
            item.OnDown += down;
        }
        if (up != null)
        {
            item.OnUp += up;
        }
        return item;
    }
}
