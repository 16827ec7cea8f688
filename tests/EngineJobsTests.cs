using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 3: the jobs that run on the engine alone (background and balloons, editor tools) on scenes the tests build,
// and the engine rules the game's classes rest on (coroutines, WaitForSeconds, tweens, triggers, pooled clones).
public class EngineJobsTests
{
    // An empty scene: every earlier scene object goes (as a scene load does), the kept ones stay.
    static void EmptyScene()
    {
        SceneManager.RegisterScene("EngineJobsTests", () => { });
        SceneManager.LoadScene("EngineJobsTests");
        Time.timeScale = 1f;
    }

    static Transform Child(Transform parent, string name, float x, float y)
    {
        Transform t = new GameObject(name).transform;
        t.SetParent(parent, false);
        t.localPosition = new Vector3(x, y, 0f);
        return t;
    }

    static Transform Layer(Transform bg, string name, float width)
    {
        Transform t = Child(bg, name, 0f, 0f);
        t.gameObject.AddComponent<SpriteRenderer>().size = new Vector2(width, 10f);
        return t;
    }

    // The local x of a layer's three copies, in Background's order (the original, then its two clones).
    static void AssertXs(Transform bg, string layer, params float[] xs)
    {
        var got = new List<float>();
        foreach (Transform t in bg)
            if (t.name.StartsWith(layer, StringComparison.Ordinal)) got.Add(t.localPosition.x);
        Assert.Equal(xs.Length, got.Count);
        for (int i = 0; i < xs.Length; i++) Assert.True(Math.Abs(xs[i] - got[i]) < 1e-3f, layer + " copy " + i + ": " + got[i] + " != " + xs[i]);
    }

    [Fact]
    public void BackgroundAndBalloons()
    {
        EmptyScene();
        GameData data = new GameObject("GameController").AddComponent<GameData>();
        PlayerController hero = new GameObject("Player").AddComponent<PlayerController>();
        hero.enabled = false;   // only its walking flags are read
        Background bg = new GameObject("Background").AddComponent<Background>();
        bg.skyTran = Layer(bg.transform, "Sky", 20f);
        bg.frontTran = Layer(bg.transform, "Front", 50f);
        bg.middleTran = Layer(bg.transform, "Middle", 50f);
        bg.ballTran = Layer(bg.transform, "Ball", 50f);
        bg.skyMoveSpeed = 1f;
        bg.frontMoveSpeed = 2f;
        bg.middleMoveSpeed = 3f;
        bg.ballMoveSpeed = 4f;
        float dt = PlayerLoop.frameTime, d = 20f - 0.02f;

        // Start: three copies of each layer, spaced by the sky's width; paused, then won: nothing moves.
        data.IsPause = true;
        PlayerLoop.Run(0.5f);
        data.IsPause = false;
        data.IsWin = true;
        PlayerLoop.Run(0.5f);
        foreach (string layer in new[] { "Sky", "Front", "Middle", "Ball" }) AssertXs(bg.transform, layer, -d, 0f, d);

        // Standing, then walking while touching left: only the sky scrolls; the copy past -10 wraps to the right.
        data.IsWin = false;
        PlayerLoop.Step();
        hero.isWalking = true;
        hero.isTouchLeft = true;
        PlayerLoop.Step();
        AssertXs(bg.transform, "Sky", 2f * d - 2f * dt, -2f * dt, d - 2f * dt);
        AssertXs(bg.transform, "Front", -d, 0f, d);

        // Walking: every layer scrolls at its own speed.
        hero.isTouchLeft = false;
        PlayerLoop.Step();
        AssertXs(bg.transform, "Sky", 2f * d - 3f * dt, -3f * dt, d - 3f * dt);
        AssertXs(bg.transform, "Front", 2f * d - 2f * dt, -2f * dt, d - 2f * dt);
        AssertXs(bg.transform, "Middle", 2f * d - 3f * dt, -3f * dt, d - 3f * dt);
        AssertXs(bg.transform, "Ball", 2f * d - 4f * dt, -4f * dt, d - 4f * dt);

        // Balloons going up 0.4 a frame: each time the group passes another width (10) one child, from the last
        // down, is carried width * count (30) further up.
        Airballon air = new GameObject("Airballon").AddComponent<Airballon>();
        air.direction = Airballon.Direction.Up;
        air.width = 10f;
        air.speed = 12f;
        Transform[] kids = { Child(air.transform, "B0", 0f, 0f), Child(air.transform, "B1", 1f, 10f), Child(air.transform, "B2", 2f, 20f) };
        PlayerLoop.Run(0.9f);
        Assert.Equal(10.8f, air.transform.localPosition.y, 3);
        Assert.Equal(new[] { 0f, 10f, 50f }, Array.ConvertAll(kids, k => k.localPosition.y));
        PlayerLoop.Run(0.9f);
        Assert.Equal(21.6f, air.transform.localPosition.y, 3);
        Assert.Equal(new[] { 0f, 40f, 50f }, Array.ConvertAll(kids, k => k.localPosition.y));
        Assert.Equal(new[] { 0f, 1f, 2f }, Array.ConvertAll(kids, k => k.localPosition.x));
    }

    static Transform Prefab(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        Child(go.transform, "Part", 0f, 0f);
        return go.transform;
    }

    [Fact]
    public void EditorTools()
    {
        EmptyScene();
        // RoadRankTool: setting rank places the children on the spiral at the next Update, once.
        RoadRankTool tool = new GameObject("Roads").AddComponent<RoadRankTool>();
        Transform[] kids = { Child(tool.transform, "R0", 0f, 0f), Child(tool.transform, "R1", 0f, 0f), Child(tool.transform, "R2", 0f, 0f) };
        tool.rankMode = RankMode.Spiral;
        tool.R = 10f;
        tool.angleDelta = 180f;     // a quarter turn per child
        tool.spiralPosCenter = new Vector3(5f, 0f, 0f);
        tool.spiralPosDelta = new Vector3(0f, 0f, 1f);
        PlayerLoop.Step();
        Assert.Equal(Vector3.zero, kids[0].localPosition);
        tool.rank = true;
        PlayerLoop.Step();
        Assert.False(tool.rank);
        Vector3[] want = { new Vector3(15f, 0f, 0f), new Vector3(5f, 0f, 11f), new Vector3(-5f, 0f, 2f) };
        for (int i = 0; i < 3; i++) Assert.True((kids[i].localPosition - want[i]).magnitude < 1e-4f, "child " + i + " at " + kids[i].localPosition);
        kids[0].localPosition = Vector3.one;
        PlayerLoop.Step();
        Assert.Equal(Vector3.one, kids[0].localPosition);

        // PrefabsCollection: each get...ByName clones the named prefab (with its children); an unknown name gives null.
        PrefabsCollection pc = new GameObject("PrefabsCollection").AddComponent<PrefabsCollection>();
        pc.zombiePrefabArr = new[] { Prefab("Zombie01"), Prefab("Boss01") };
        pc.propPrefabArr = new[] { Prefab("CoinProp"), Prefab("ShieldProp") };
        pc.roadPrefabArr = new[] { Prefab("Road01"), Prefab("Road02") };
        pc.environmentPrefabArr = new[] { Prefab("Environment01"), Prefab("Environment02") };
        var getters = new List<KeyValuePair<Func<string, Transform>, Transform[]>>
        {
            new KeyValuePair<Func<string, Transform>, Transform[]>(pc.getZombieTranByName, pc.zombiePrefabArr),
            new KeyValuePair<Func<string, Transform>, Transform[]>(pc.getPropTranByName, pc.propPrefabArr),
            new KeyValuePair<Func<string, Transform>, Transform[]>(pc.getRoadTranByName, pc.roadPrefabArr),
            new KeyValuePair<Func<string, Transform>, Transform[]>(pc.getEnvironmentTranByName, pc.environmentPrefabArr),
        };
        foreach (var g in getters)
        {
            Transform prefab = g.Value[1], clone = g.Key(prefab.name);
            Assert.NotNull(clone);
            Assert.NotSame(prefab, clone);
            Assert.Equal(prefab.name + "(Clone)", clone.name);
            Assert.Equal(1, clone.childCount);
            Assert.NotSame(prefab.GetChild(0), clone.GetChild(0));
            Assert.Null(g.Key("Zombie99"));
        }
    }

    [Fact]
    public void CoroutinesByNameAndScaledWaits()
    {
        EmptyScene();
        // WeaponDamageAdd stops the running countdown by name before starting a new one.
        GameData data = new GameObject("GameController").AddComponent<GameData>();
        data.WeaponDamageAdd(2f, 1f);
        PlayerLoop.Run(0.5f);
        data.WeaponDamageAdd(3f, 1f);
        PlayerLoop.Run(0.7f);       // the first countdown would have ended the bonus at 1 s
        Assert.Equal(3f, data.weaponDamageAddition);
        PlayerLoop.Run(0.5f);
        Assert.Equal(1f, data.weaponDamageAddition);

        // A particle recycled after WaitForSeconds(1) waits 1 s of game time: 2 s of frames at timeScale 0.5.
        SceneParticleController spc = new GameObject("SceneParticleController").AddComponent<SceneParticleController>();
        spc.Init();
        GameObject spark = new GameObject("EngineJobsSpark");
        spark.SetActive(false);
        spark.AddComponent<ParticleSystem>();
        PoolManager.RegisterPrefab("ParticlePool", spark);
        try
        {
            Time.timeScale = 0.5f;
            Transform p = spc.PlayParticle("EngineJobsSpark", new Vector3(1f, 2f, 3f), 1f);
            Assert.True(p.gameObject.activeSelf && p.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(new Vector3(1f, 2f, 3f), p.position);
            PlayerLoop.Run(1.8f);
            Assert.True(p.gameObject.activeSelf);
            PlayerLoop.Run(0.4f);
            Assert.False(p.gameObject.activeSelf);
        }
        finally
        {
            Time.timeScale = 1f;
        }
    }

    [Fact]
    public void TweensKilledByIdAndTargetAndYoyo()
    {
        TestScene.Start();
        // Both injury-flash tweens share an id; a second flash kills them, so the first one's end (1.2 s) hides nothing.
        GamePlayerUIControllor hud = GamePlayerUIControllor.Instance;
        hud.ShowGetInjuredEffect();
        TestScene.Run(1f);
        hud.ShowGetInjuredEffect();
        TestScene.Run(0.5f);
        Assert.True(hud.goGetInjuredEffect.activeSelf);
        TestScene.Run(0.8f);
        Assert.False(hud.goGetInjuredEffect.activeSelf);

        // The axe flies out 20 and back (Yoyo, 2 loops of 1 s), then hides; a new throw kills the running one by target.
        BaoQiangSkill1 axe = PoolManager.Pools["PlayerSkillPool"].Spawn("BaoQiangSkill1").GetComponent<BaoQiangSkill1>();
        axe.Init(1101);
        axe.Show();
        TestScene.Run(1f);
        Assert.True(axe.transform.localPosition.x > 19f, "out: " + axe.transform.localPosition);
        TestScene.Run(0.5f);
        axe.Show();
        TestScene.Run(0.6f);        // the first throw would have ended (and hidden the axe) 0.5 s after this Show
        Assert.True(axe.gameObject.activeSelf);
        Assert.True(axe.transform.localPosition.x > 10f, "second throw: " + axe.transform.localPosition);
        TestScene.Run(1.5f);
        Assert.False(axe.gameObject.activeSelf);
        Assert.Equal(new Vector3(0f, 3f, 0f), axe.transform.localPosition);
    }

    [Fact]
    public void SkillTriggerEnterExitAndPooledHurtText()
    {
        TestScene.Start();
        // A zombie standing (paused) inside WuZangSkill1's field behind the hero.
        Transform zt = PoolManager.Pools["ItemPool"].Spawn("Zombie01");
        ZombieObs zombie = zt.GetComponent<ZombieObs>();
        zombie.Init();
        zombie.SetData(1);
        zombie.curHp = 10000f;
        zombie.Pause(true);
        zt.position = Vector3.zero;
        WuZangSkill1 skill = PoolManager.Pools["PlayerSkillPool"].Spawn("WuZangSkill1").GetComponent<WuZangSkill1>();
        skill.Init(2101);
        skill.Show();

        // Entered: hit every interval; each hit shows a pooled hurt text whose text mesh is its own child (re-pointed).
        TestScene.Run(0.4f);
        float hp = zombie.curHp;
        Assert.True(hp < 10000f);
        HurtShowItem hurt = UnityEngine.Object.FindObjectOfType<HurtShowItem>();
        Assert.Same(hurt.transform, hurt.showText.transform.parent);
        Assert.Equal("30", hurt.showText.text);

        // Left: no more hits; back in: hit again.
        zt.position = new Vector3(-50f, 0f, 0f);
        PlayerLoop.Step();
        hp = zombie.curHp;
        TestScene.Run(0.7f);
        Assert.Equal(hp, zombie.curHp);
        zt.position = Vector3.zero;
        TestScene.Run(0.5f);
        Assert.True(zombie.curHp < hp);
    }
}
