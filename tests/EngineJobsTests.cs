using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Background and balloons (through the scene the host builds) and editor tools (on a scene the test
// builds), and the engine rules the game's classes rest on (coroutines by name, tweens by id, trigger enter and exit).
public class EngineJobsTests
{
    // An empty scene: every earlier scene object goes (as a scene load does), the kept ones stay.
    static void EmptyScene()
    {
        SceneManager.RegisterScene("EngineJobsTests", () => { });
        SceneManager.LoadScene("EngineJobsTests");
    }

    static Transform Child(Transform parent, string name, float x, float y)
    {
        Transform t = new GameObject(name).transform;
        t.SetParent(parent, false);
        t.localPosition = new Vector3(x, y, 0f);
        return t;
    }

    // The local x of a layer's three copies, in Background's order (the original, then its two clones).
    static float[] Xs(Transform bg, string layer)
    {
        var got = new List<float>();
        foreach (Transform t in bg)
            if (t.name.StartsWith(layer, StringComparison.Ordinal)) got.Add(t.localPosition.x);
        Assert.Equal(3, got.Count);
        return got.ToArray();
    }

    [Fact]
    public void BackgroundAndBalloons()
    {
        TestScene.Start();
        Transform bg = UnityEngine.Object.FindObjectOfType<Background>().transform;
        float len = bg.Find("Sky").GetComponent<SpriteRenderer>().bounds.size.x - 0.02f;

        // Standing: only the sky scrolls.
        float[] sky = Xs(bg, "Sky"), front = Xs(bg, "Front");
        TestScene.Run(1f);
        Assert.True(Xs(bg, "Sky")[1] < sky[1]);
        Assert.Equal(front, Xs(bg, "Front"));

        // Holding right: the front layer scrolls too, and its copy past the left edge wraps to the right of the others.
        Program.Execute("right");
        TestScene.Run(1f);
        Program.Execute("stop");
        float[] moved = Xs(bg, "Front");
        Assert.True(moved[1] < front[1] - 1f);
        Assert.Equal(moved[1] - front[1], moved[2] - front[2], 3);
        Assert.Equal(moved[2] + len, moved[0], 3);

        // The balloons rise; once the group has passed a width (10), the last child is carried 3 widths up.
        Transform air = UnityEngine.Object.FindObjectOfType<Airballon>().transform;
        float[] ys = Array.ConvertAll(new[] { 0, 1, 2 }, i => air.GetChild(i).localPosition.y);
        float rise = air.localPosition.y;
        TestScene.Run(12f);
        Assert.True(air.localPosition.y > rise + 5f);
        Assert.Equal(new[] { ys[0], ys[1], ys[2] + 30f }, Array.ConvertAll(new[] { 0, 1, 2 }, i => air.GetChild(i).localPosition.y));

        // At its default direction (right), once the group has passed a width, the last child is carried 3 widths left.
        Airballon right = new GameObject("RightBalloons").AddComponent<Airballon>();
        for (int i = 0; i < 3; i++) Child(right.transform, "Balloon" + i, i * 10f, 0f);
        right.width = 10f;
        right.speed = 5f;
        TestScene.Run(2.5f);
        Assert.Equal(new[] { 0f, 10f, -10f }, Array.ConvertAll(new[] { 0, 1, 2 }, i => right.transform.GetChild(i).localPosition.x));
    }

    static Transform Prefab(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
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

        // PrefabsCollection: each get...ByName clones the named prefab; an unknown name gives null.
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
            Assert.Equal(prefab.name + "(Clone)", clone.name);
            Assert.Null(g.Key("Zombie99"));
        }
    }

    [Fact]
    public void CoroutinesByName()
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
    }

    [Fact]
    public void TweensKilledById()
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
    }

    [Fact]
    public void SkillTriggerEnterExit()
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

        // Entered, then left: no more hits; back in: hit again.
        TestScene.Run(0.4f);
        zt.position = new Vector3(-50f, 0f, 0f);
        PlayerLoop.Step();
        float hp = zombie.curHp;
        TestScene.Run(0.7f);
        Assert.Equal(hp, zombie.curHp);
        zt.position = Vector3.zero;
        TestScene.Run(0.5f);
        Assert.True(zombie.curHp < hp);
    }
}
