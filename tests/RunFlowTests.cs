/*
 * Drives whole runs through the test scene host and checks how play moves between screens: pause
 * and the back key, the hero's death and revive, the boss's arrival and dialog, winning, the score
 * screen and restart, endless sections and the first-run guide. Each test starts a run with
 * TestScene.Start, advances simulated time or presses HUD buttons directly, then reads state back
 * from the shared singletons such as GameData, GamePlayerUIControllor and GameUIManager. RunUntil
 * advances time in 0.1 second slices until a condition holds or a time limit fails the test.
 * WalkUntil builds on it and keeps the hero walking by clearing small zombies and closing pop-ups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using Xunit;

// Pause and back key, death and revive, boss, win and score screen, restart, endless mode, new-player guide.
public class RunFlowTests
{
    /// <summary>
    /// These properties look up the current instance on every access, so they follow whatever
    /// instances exist after a scene reload such as the restart in WinAndRestart.
    /// </summary>
    static GamePlayerUIControllor Hud { get { return GamePlayerUIControllor.Instance; } }
    static GameData Data { get { return GameData.Instance; } }
    /// <summary>
    /// The hero's world x position. A fresh run puts the hero at 11, as the restart check expects.
    /// </summary>
    static float X { get { return PlayerController.Instance.transform.position.x; } }
    /// <summary>
    /// The UI box GameUIManager reports as current. The tests compare it with Hud to tell whether
    /// the HUD or some pop-up is on screen.
    /// </summary>
    static UIBoxBase Module { get { return GameUIManager.Instance.CurrentModule; } }

    static List<Transform> Zombies()
    {
        // Reads CreateSectionManager's private zombieList by reflection. If the field is renamed,
        // GetField returns null and the next line throws.
        FieldInfo f = typeof(CreateSectionManager).GetField("zombieList", BindingFlags.Instance | BindingFlags.NonPublic);
        // Returns a copy, so a caller can keep the snapshot while the game adds and recycles
        // zombies. The boss test compares it element for element.
        return new List<Transform>((List<Transform>)f.GetValue(CreateSectionManager.Instance));
    }

    // Runs frames until the condition holds; fails after maxSeconds.
    static void RunUntil(Func<bool> done, float maxSeconds, string what)
    {
        // The condition is checked before each slice, so one that already holds costs no time. t
        // counts simulated seconds, so a limit of 5 allows about 50 slices.
        for (float t = 0f; !done(); t += 0.1f)
        {
            // Fails inside the loop as soon as the limit is reached, naming what was awaited.
            Assert.True(t < maxSeconds, "timed out waiting for " + what);
            TestScene.Run(0.1f);
        }
    }

    static void BackKey()
    {
        // Escape is the key the game reads as the Android back key. The 0.1 second run gives a
        // frame the chance to see the press.
        Input.PressKey(KeyCode.Escape);
        TestScene.Run(0.1f);
    }

    // Walks right until the condition holds, clearing the small zombies the way a revive does and closing the
    // gift offers that props pop up.
    static void WalkUntil(Func<bool> done, float maxSeconds, string what)
    {
        // Pressed before the loop so walking starts at once, and pressed again every slice (below)
        // so the hero keeps walking whatever the slice did.
        Hud.RightButtonOnDown();
        RunUntil(() =>
        {
            if (done()) return true;
            // Leaves the boss alone, so callers waiting for the boss still find it.
            CreateSectionManager.Instance.RecycleAllZombieWithoutBoss();
            // Any module other than the HUD is taken to be an offer and closed through its
            // CloseButtonOnClick.
            if (Module != Hud) Program.Execute("click CloseButtonOnClick");
            Hud.RightButtonOnDown();
            return false;
        }, maxSeconds, what);
        // Released once the condition holds, so the hero stands for the checks that follow.
        Hud.RightButtonOnUp();
    }

    [Fact]
    public void Pause_StopsHeroZombiesTweensAndMusic_ResumeRestartsThem_BackKeyOnlyWhenAllowed()
    {
        TestScene.Start(1, 101);
        Hud.RightButtonOnDown();
        // Walks until at least one zombie exists, so a zombie's position can be compared across
        // the pause.
        RunUntil(() => Zombies().Count > 0, 10f, "the first wave");
        Transform probe = new GameObject("probe").transform;
        // A DOTween probe heading to x 100 over 10 seconds shows whether pausing also freezes
        // tweens.
        probe.DOMove(new Vector3(100f, 0f, 0f), 10f);
        TestScene.Run(0.1f);
        Hud.PuaseButtonOnClick();
        Assert.IsType<GamePauseControllor>(Module);
        float x = X, probeX = probe.position.x;
        Transform zombie = Zombies()[0];
        float zombieX = zombie.position.x;
        TestScene.Run(2f);
        // After 2 seconds paused, the hero, the probe and the zombie have not moved, and the
        // background music is not playing.
        Assert.Equal(new[] { x, probeX, zombieX }, new[] { X, probe.position.x, zombie.position.x });
        Assert.Equal(0, AudioController.GetPlayingAudioObjectsCount("GameBackground"));

        GamePauseControllor.Instance.ResumeButtonOnClick();
        TestScene.Run(0.5f);
        Assert.Same(Hud, Module);
        // The right button is still held, so the hero advances, while the zombie closes in from
        // the right and its x falls.
        Assert.True(X > x && probe.position.x > probeX && zombie.position.x < zombieX);
        Assert.Equal(1, AudioController.GetPlayingAudioObjectsCount("GameBackground"));

        // The first back press opens the pause screen and the second closes it, with isPause
        // following each time.
        BackKey();
        Assert.IsType<GamePauseControllor>(Module);
        Assert.True(Data.isPause);
        BackKey();
        Assert.Same(Hud, Module);
        Assert.False(Data.isPause);
        // The guide and the boss approach turn the back key off.
        PublicSceneObject.Instance.IsReceiveAndroidBackKeyEvent = false;
        // With the flag off, the back key neither pauses nor changes the module.
        BackKey();
        Assert.Same(Hud, Module);
        Assert.False(Data.isPause);
    }

    [Fact]
    public void DeathAndRevive_ZombiesKillTheHero_ReviveRefillsAndClears_GiveUpShowsTheScore()
    {
        TestScene.Start(1, 101);
        Hud.RightButtonOnDown();
        // Three seconds of walking right brings the hero among the first zombies.
        TestScene.Run(3f);
        Hud.RightButtonOnUp();
        // Low health lets the zombies kill the hero well inside the 30 second limit.
        Data.curHp = 30f;
        RunUntil(() => Module is GameRebornControllor, 30f, "GameReborn");
        Assert.True(PlayerController.Instance.isDead && Data.isPause);
        Assert.True(Data.curHp <= 0f);
        Assert.NotEmpty(Zombies());

        // Reviving refills health to maxHp, clears every zombie, returns to the HUD and unpauses.
        GameRebornControllor.Instance.RebornButtonOnClick();
        TestScene.Run(0.1f);
        Assert.Equal(Data.maxHp, Data.curHp);
        Assert.Empty(Zombies());
        Assert.Same(Hud, Module);
        Assert.False(PlayerController.Instance.isDead || Data.isPause);

        // Setting health to zero directly is enough to bring the revive screen back within 5
        // seconds.
        Data.curHp = 0f;
        RunUntil(() => Module is GameRebornControllor, 5f, "GameReborn");
        // Giving up goes straight to the score screen with the failure result text.
        GameRebornControllor.Instance.GiveUpButtonOnClick();
        Assert.IsType<GameEndingScoreControllor>(Module);
        Assert.Equal("挑战失败", GameEndingScoreControllor.Instance.resultText.text);
    }

    [Fact]
    public void Boss_WarningStopsSpawningClearsAllButTheBoss_BossAttackableNear_DescriptionThenResume()
    {
        TestScene.Start(1, 101);
        WalkUntil(() => Hud.BossComing.activeSelf, 90f, "BossComing");
        Assert.True(Hud.BossComing.transform.Find("BossPS").gameObject.activeSelf);
        // While the warning shows, the HUD's top and bottom bars are hidden.
        Assert.False(HudBarsShown());
        // Small zombies still appear after the warning. The check at the dialog shows they have
        // all been cleared by then.
        RunUntil(() => Zombies().Exists(z => !z.name.Contains("Boss")), 5f, "a small zombie");
        RunUntil(() => CreateSectionManager.Instance.GetBossTran() != null, 5f, "the boss");
        // The boss arrives unattackable and becomes attackable by the time its dialog opens.
        Assert.False(CreateSectionManager.Instance.GetBossTran().GetComponent<ZombieObs>().isCanBeAttacke);

        RunUntil(() => DialogBox.Instance.content.activeSelf, 15f, "the boss dialog");
        Assert.True(CreateSectionManager.Instance.stopCreateZombie);
        List<Transform> left = Zombies();
        Transform boss = CreateSectionManager.Instance.GetBossTran();
        // Only the boss is left in the zombie list, within 16 units of the hero.
        Assert.Equal(new[] { boss }, left.ToArray());
        Assert.True(Mathf.Abs(boss.position.x - X) < 16f);
        ZombieObs bossObs = boss.GetComponent<ZombieObs>();
        Assert.True(bossObs.isCanBeAttacke);
        Assert.Equal(BossDescData.Instance.GetDescStr((int)bossObs.zombieType), DialogBox.Instance.descText.text);
        // The back key stays off while the boss dialog is up and comes back once it is closed.
        Assert.False(PublicSceneObject.Instance.IsReceiveAndroidBackKeyEvent);

        // The boss holds while its dialog is up, and comes on (or strikes) once it is closed.
        float bossX = boss.position.x, hp = Data.curHp;
        TestScene.Run(1f);
        Assert.Equal(bossX, boss.position.x);
        DialogBox.Instance.CloseButtonOnClick();
        TestScene.Run(1.2f);
        // Either movement or lost health counts, since a boss already next to the hero may strike
        // instead of walking.
        Assert.True(boss.position.x != bossX || Data.curHp < hp, "the boss held");
        Assert.False(DialogBox.Instance.content.activeSelf);
        Assert.True(HudBarsShown());
        Assert.True(PublicSceneObject.Instance.IsReceiveAndroidBackKeyEvent);
    }

    static bool HudBarsShown()
    {
        return Hud.TopContent.activeSelf && Hud.BottomContent.activeSelf;
    }

    [Fact]
    public void WinAndRestart_BossKillShowsTheWinHintThenThisRunsScore_RestartReloadsFresh()
    {
        TestScene.Start(1, 101);
        WalkUntil(() => Hud.BossComing.activeSelf, 90f, "BossComing");
        RunUntil(() => DialogBox.Instance.content.activeSelf, 15f, "the boss dialog");
        DialogBox.Instance.CloseButtonOnClick();
        // Fires every 0.1 second slice until GameData reports a win, for up to 60 seconds.
        RunUntil(() =>
        {
            Hud.FireButtonOnClick();
            return Data.IsWin;
        }, 60f, "the boss's death");
        // Winning pauses the game. The win hint follows, then the score screen, each within 3
        // seconds.
        Assert.True(Data.isPause);
        RunUntil(() => Module is HintInGameControllor, 3f, "the Win hint");
        Assert.Equal("通关成功！", HintInGameControllor.Instance.hintText.text);
        RunUntil(() => Module is GameEndingScoreControllor, 3f, "the score screen");
        GameEndingScoreControllor score = GameEndingScoreControllor.Instance;
        Assert.Equal("通关成功", score.resultText.text);
        Assert.True(Data.curScore >= 2000f && Data.curKillCount >= 1);
        // The score, coin and kill texts show this run's values, with the score and kills cut to
        // integers.
        Assert.Equal(new[] { ((int)Data.curScore).ToString(), Data.curCoin.ToString(), ((int)Data.curKillCount).ToString() },
            new[] { score.scoreText.text, score.coinText.text, score.killText.text });
        // The fruit this run collected.
        Assert.True(Data.RewardDictionary.Values.Sum() > 0);
        // Each collected reward appears on the score screen as its key, " x" and its count.
        foreach (var pair in Data.RewardDictionary) Assert.Contains(pair.Key + " x" + pair.Value, score.rewardText.text);

        GameController old = GameController.Instance;
        score.RestartButtonOnClick();
        Assert.True(Program.RunUntilStarted());
        // The old controller compares equal to null because Unity's == treats a destroyed object
        // as null. A new one exists after the reload.
        Assert.True(old == null && GameController.Instance != null);
        // The reloaded run starts clean: no score, no kills, hero back at x 11.
        Assert.Equal(new[] { 0f, 0f, 11f }, new[] { Data.curScore, Data.curKillCount, X });
        Assert.False(Data.IsWin);
        Assert.Same(Hud, Module);

        // A pending auto gift sends a level-mode restart to the UI scene's level select, which is not in this build.
        PlayerPrefs.SetInt("AutoGift_DoubleCoin", 1);
        old = GameController.Instance;
        GameController.Instance.RestartGame();
        Assert.Equal(SceneType.UIScene, GlobalConst.SceneName);
        Assert.Equal(UISceneModuleType.LevelSelect, GlobalConst.ShowModuleType);
        // No reload happens, so the same controller is still current.
        Assert.True(old != null && old == GameController.Instance);
        // Sets the global scene name back, so this test does not leave it pointing at the UI
        // scene.
        GlobalConst.SceneName = SceneType.GameScene;
    }

    [Fact]
    public void Endless_SectionsLoopPastLevel10000sList_NoBossWarning()
    {
        TestScene.Start(1, 101, endless: true);
        // The number of section ids listed for level 10000, the list endless mode draws from.
        int listLength = LevelRoadData.Instance.GetSectionIDList(10000).Count;
        var seen = new HashSet<ZombieSection>();
        WalkUntil(() =>
        {
            // Checked on every slice: endless mode never shows the boss warning.
            Assert.False(Hud.BossComing.activeSelf);
            seen.UnionWith(CreateSectionManager.Instance.GetComponentsInChildren<ZombieSection>());
            // Seeing more distinct section objects than the list holds, plus one, means the chain
            // has gone past the end of the list. A list of 5 needs 7.
            return seen.Count > listLength + 1;
        }, 90f, "the looped sections");
        Assert.False(PlayerController.Instance.isDead);
    }

    [Fact]
    public void NewPlayerGuide_Level1WalksSteps1To6InOrder_ThenTheHudIsBack()
    {
        TestScene.Start(1, 101, newPlayer: true);
        GuideDescData guide = GuideDescData.Instance;
        UIGuideControllor ui = UIGuideControllor.Instance;
        Camera guideCamera = GuideCameraControllor.Instance.GetComponent<Camera>();
        Transform model = PlayerController.Instance.ActorModelTrans;
        // The guide starts with the right move button hidden.
        Assert.False(Hud.RightButton.activeSelf);
        for (int step = 1; step <= 5; step++)
        {
            // During each guided step the zombies are held and the back key is off.
            Assert.False(ui.IsZombieMove || PublicSceneObject.Instance.IsReceiveAndroidBackKeyEvent);
            // The guide table decides each step's kind. Dialog steps only need their text checked
            // and the box closed.
            if (guide.GetBoxType(step) == "Dialog")
            {
                Assert.True(DialogBox.Instance.content.activeSelf, "step " + step);
                Assert.Equal(guide.GetDesc(step), DialogBox.Instance.descText.text);
                DialogBox.Instance.CloseButtonOnClick();
                continue;
            }
            Assert.Equal(UIGuideType.GamePlayerUIRightGuide, ui.GetGuideType());
            // A finger step shows the finger, turns on the guide camera and puts the hero model on
            // layer 9.
            Assert.True(ui.finger.activeSelf && guideCamera.enabled && model.gameObject.layer == 9, "step " + step);
            Assert.Equal(guide.GetDesc(step), ui.bubbleText.text);
            // The finger's button walks the hero on; the zombies, frozen ahead at the walk limit, are fought down.
            Hud.RightButtonOnDown();
            RunUntil(() =>
            {
                // The hero fires only once past x 40 with zombies present, where the frozen
                // zombies wait.
                if (X > 40f && Zombies().Count > 0) Hud.FireButtonOnClick();
                // A step ends when the guide type returns to None, and each such step leaves a
                // dialog open.
                return ui.GetGuideType() == UIGuideType.None;
            }, 40f, "the end of step " + step);
            Hud.RightButtonOnUp();
            Assert.True(DialogBox.Instance.content.activeSelf, "step " + step);
        }
        // Once steps 1 to 5 are done, zombies move, the back key works and the guide camera and
        // layer are undone.
        Assert.True(ui.IsZombieMove && PublicSceneObject.Instance.IsReceiveAndroidBackKeyEvent);
        Assert.False(guideCamera.enabled || model.gameObject.layer == 9);
        Assert.True(X >= 43f);
        // Step 6 gives the HUD back: the hero walks on by its own right button.
        Assert.True(Hud.LeftButton.activeSelf && Hud.GiftContent.activeSelf && Hud.SkillContent.activeSelf);
        Program.Execute("right");
        TestScene.Run(2f);
        Assert.True(X > 50f);
    }

    [Fact]
    public void Rules_DeadIgnoredWhilePaused_BackKeyWhileDyingDoesNotPause()
    {
        TestScene.Start(1, 101);
        // Dead is called while the game is paused, and the revive screen stays hidden.
        Hud.PuaseButtonOnClick();
        GameController.Instance.Dead();
        TestScene.Run(0.5f);
        Assert.False(GameRebornControllor.Instance.gameObject.activeSelf);
        GamePauseControllor.Instance.ResumeButtonOnClick();

        Data.curHp = 0f;
        // Setting health to zero marks the hero dead at once, without a frame passing.
        Assert.True(PlayerController.Instance.isDead);
        // The back key pressed while the hero is dying does not pause, and the revive screen still
        // comes.
        BackKey();
        Assert.False(Data.isPause);
        RunUntil(() => Module is GameRebornControllor, 3f, "GameReborn");
    }

    [Fact]
    public void Rules_IsPauseReachesItsListeners_WinWritesTheFieldOnly()
    {
        TestScene.Start(1, 101);
        var heard = new List<bool>();
        // Every change to isPause through the event is recorded in order.
        Data.IsPauseChangeEvent += heard.Add;
        GameController.Instance.PauseGame();
        GameController.Instance.ResumeGame();
        // PauseGame and ResumeGame each raise exactly one event.
        Assert.Equal(new[] { true, false }, heard.ToArray());
        // Win sets isPause and IsWin without raising the event, so the count stays at two, and the
        // background music stops.
        GameController.Instance.Win();
        Assert.True(Data.isPause && Data.IsWin);
        Assert.Equal(2, heard.Count);
        Assert.Equal(0, AudioController.GetPlayingAudioObjectsCount("GameBackground", true));
    }
}
