using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using Xunit;

// Zombie waves, melee, pick-ups, traps, drop and feedback effects, and the rules they rest on,
// through the scene the host builds and the HUD handlers it calls.
public class CombatTests
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    static GameData Data { get { return GameData.Instance; } }
    static PlayerController Hero { get { return PlayerController.Instance; } }
    static GamePlayerUIControllor Hud { get { return GamePlayerUIControllor.Instance; } }

    static List<Transform> Zombies()
    {
        return (List<Transform>)typeof(CreateSectionManager).GetField("zombieList", Private).GetValue(CreateSectionManager.Instance);
    }

    static ZombieSection Section(int tableIndex)
    {
        Hashtable table = (Hashtable)typeof(CreateSectionManager).GetField("zombieSectionTable", Private).GetValue(CreateSectionManager.Instance);
        return (ZombieSection)table[tableIndex];
    }

    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, Private).GetValue(o);
    }

    // A zombie placed the way ZombieGroup places one.
    static ZombieObs SpawnZombie(int id, float x)
    {
        Transform t = PoolManager.Pools["ItemPool"].Spawn(ZombieItemData.Instance.GetPrefableName(id));
        t.position = new Vector3(x, 0f, 0f);
        ZombieObs z = t.GetComponent<ZombieObs>();
        z.Init();
        ItemOtherInfo.Instance.SetOtherInfoOfTrans(t, null);
        z.SetData(id);
        z.SetZombieLayer(0);
        CreateSectionManager.Instance.AddZombieToList(t);
        return z;
    }

    // The table rows a prop's or zombie's prefab comes from.
    static int PropId(string prefab)
    {
        int id = 1;
        while (PropItemData.Instance.GetPrefableName(id) != prefab) id++;
        return id;
    }

    static int ZombieId(ZombieObs z)
    {
        int id = 1;
        while (z.name != ZombieItemData.Instance.GetPrefableName(id) + "(Clone)") id++;
        return id;
    }

    // A prop or trap placed the way PropGroup places one, dx ahead of the hero.
    static ItemBase Place(string prefab, float dx)
    {
        int id = PropId(prefab);
        Transform t = PoolManager.Pools["ItemPool"].Spawn(prefab);
        t.position = Hero.transform.position + new Vector3(dx, 0f, 0f);
        ItemBase item = t.GetComponent<ItemBase>();
        item.Init();
        ItemOtherInfo.Instance.SetOtherInfoOfTrans(t, null);
        item.SetData(id);
        return item;
    }

    static void Walk(string side, float seconds)
    {
        Program.Execute(side);
        TestScene.Run(seconds);
        Program.Execute("stop");
    }

    static void Fire(float after = 0f)
    {
        Program.Execute("fire");
        if (after > 0f) TestScene.Run(after);
    }

    static GameObject Shown(string prefab)
    {
        return GameObject.Find(prefab + "(Clone)");
    }

    // Runs frames until the condition holds (at most the given game seconds).
    static void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0f; t < seconds && !done(); t += PlayerLoop.frameTime) PlayerLoop.Step();
        Assert.True(done(), "timed out");
    }

    [Fact]
    public void ZombieWaves_ReleasedOnePerDeltaTime_WalkAttackInjured()
    {
        TestScene.Start();
        ZombieGroup group = Section(0).zombieGroupScr;
        List<ZombieWaveStru> waves = Field<List<ZombieWaveStru>>(group, "waveList");
        float delta = Field<float>(group, "deltaTime");
        Assert.True(waves[0].zombieDataList.Count >= 2);

        // The first section is active from the start: its first wave comes after its wait, one zombie per DeltaTime.
        TestScene.Run(waves[0].waitTime - 0.1f);
        Assert.Empty(Zombies());
        RunUntil(() => Zombies().Count > 0, 0.3f);
        Assert.Single(Zombies());
        TestScene.Run(delta - 0.1f);
        Assert.Single(Zombies());
        TestScene.Run(0.2f);
        Assert.Equal(2, Zombies().Count);

        // It walks to the hero at MoveSpeed.
        ZombieObs z = Zombies()[0].GetComponent<ZombieObs>();
        float x = z.transform.position.x;
        TestScene.Run(1f);
        Assert.Equal(x - z.MoveSpeed, z.transform.position.x, 1);

        // In range it takes Damage off the hero's HP, again CoolTime later.
        float hp = Data.curHp;
        RunUntil(() => Data.curHp < hp, 30f);
        Assert.True(Mathf.Abs(z.transform.position.x - Hero.transform.position.x) <= z.AttackRange + 0.01f);
        Assert.Equal(hp - z.Damage, Data.curHp);
        float first = Time.time;
        var drops = new List<float>();
        for (hp = Data.curHp; Time.time < first + z.CoolTime + 0.1f; hp = Data.curHp)
        {
            PlayerLoop.Step();
            if (Data.curHp < hp) drops.Add(Time.time - first);
        }
        Assert.Contains(drops, t => Mathf.Abs(t - z.CoolTime) < 0.05f);

        // Under 30% HP a hit shows the injured effect.
        Assert.False(Hud.goGetInjuredEffect.activeSelf);
        Data.curHp = Data.maxHp * 0.3f + 1f;
        hp = Data.curHp;
        RunUntil(() => Data.curHp < hp, 5f);
        Assert.True(Hud.goGetInjuredEffect.activeSelf);

        // Once the section is cleared the next one's waves wait until the hero reaches its centre.
        RunUntil(() => Field<bool>(group, "recycleFlag"), 20f);
        CreateSectionManager.Instance.RecycleAllZombie();
        TestScene.Run(0.1f);
        Assert.True(Hud.ArrowSprite.activeSelf);
        ZombieSection next = Section(1);
        float centre = next.roadGroupScr.CenterCollider.position.x;
        List<ZombieWaveStru> nextWaves = Field<List<ZombieWaveStru>>(next.zombieGroupScr, "waveList");
        UnityEngine.Object.FindObjectOfType<KnifeObs>().gameObject.SetActive(false); // its knock-on of 5 would carry the hero past the centre
        Program.Execute("right");
        RunUntil(() => Hero.transform.position.x > centre - 1.5f, 20f);
        Program.Execute("stop");
        TestScene.Run(nextWaves[0].waitTime + 1f);
        Assert.Empty(Zombies());
        Walk("right", 0.5f);
        Assert.False(Hud.ArrowSprite.activeSelf);
        TestScene.Run(nextWaves[0].waitTime + 0.2f);
        Assert.NotEmpty(Zombies());
    }

    [Fact]
    public void Melee_ComboHitsHurtNumberKillRewardsListAndArrow()
    {
        TestScene.Start();
        UnityEngine.Random.InitState(3);
        Walk("right", 1.5f);
        ZombieObs z = null;
        RunUntil(() => (z = Zombies().Count > 0 ? Zombies()[0].GetComponent<ZombieObs>() : null) != null
            && z.transform.position.x - Hero.transform.position.x <= z.AttackRange + 0.01f, 20f);
        Assert.True(z.transform.position.x > Hero.transform.position.x);

        // A tap swings Attack1 and hits the zombie in front: it loses what its hurt number shows.
        float hp = z.curHp;
        Fire(0.05f);
        Assert.Equal("Attack1", Hero.animatorManager.currentState);
        Assert.True(Hero.isAttacking);
        Assert.Equal(hp - z.curHp, float.Parse(Shown("HurtShowItem").GetComponent<HurtShowItem>().showText.text));
        Assert.Equal("1", HitControl.Instance.hitText.text);
        hp = z.curHp;
        Fire(0.05f);     // refused during the swing
        Assert.Equal(hp, z.curHp);

        // Taps within the window after each swing run the combo; the third is the heavy hit, landing 0.3 s in.
        var states = new List<string> { "Attack1" };
        var dead = new List<ZombieObs>();
        float score = Data.curScore, mp = Data.curMp, kills = Data.curKillCount;
        int coins = Data.curCoin, heavy = 0;
        for (int i = 0; i < 60 && !Hud.ArrowSprite.activeSelf; i++)
        {
            TestScene.Run(0.6f);
            var alive = new List<ZombieObs>();
            foreach (Transform t in Zombies()) if (t.GetComponent<ZombieObs>().isActive) alive.Add(t.GetComponent<ZombieObs>());
            float before = alive.Count > 0 ? alive[0].curHp : 0f;
            Fire();
            states.Add(Hero.animatorManager.currentState);
            if (states[states.Count - 1] == "Attack3" && alive.Count > 0 && alive[0].transform.position.x - Hero.transform.position.x < 4.5f)
            {
                TestScene.Run(0.2f);
                Assert.Equal(before, alive[0].curHp);
                TestScene.Run(0.15f);
                Assert.True(alive[0].curHp < before);
                Assert.True(alive[0].curHp <= 0f || alive[0].transform.position.y > 0f, "the heavy hit neither killed nor knocked it flying");
                heavy++;
            }
            TestScene.Run(0.4f);
            foreach (ZombieObs a in alive)
            {
                if (a.isActive) continue;
                // A kill adds its score, MP, kill count and (at its rate) its coins; it leaves the list after its death.
                dead.Add(a);
                score += ZombieItemData.Instance.GetAddScore(ZombieId(a));
                mp += ZombieItemData.Instance.GetAddMP(ZombieId(a));
                Assert.Contains(a.transform, Zombies());
            }
            Assert.Equal(kills + dead.Count, Data.curKillCount);
            Assert.Equal(score, Data.curScore);
            Assert.Equal(mp, Data.curMp);
        }
        Assert.Equal(new[] { "Attack1", "Attack2", "Attack3", "Attack1" }, states.GetRange(0, 4));
        Assert.Equal(3, dead.Count);
        Assert.True(heavy > 0);
        var sums = new List<int> { 0 };
        foreach (ZombieObs a in dead) foreach (int sum in sums.ToArray()) sums.Add(sum + ZombieItemData.Instance.GetAddCoin(ZombieId(a)));
        Assert.Contains(Data.curCoin - coins, sums);
        Assert.True(Data.curCoin > coins);
        foreach (ZombieObs a in dead) Assert.False(a.gameObject.activeSelf || Zombies().Contains(a.transform));

        // The last kill of the activated section shows the arrow; the HUD counts up to the new totals.
        Assert.True(Hud.ArrowSprite.activeSelf);
        TestScene.Run(1.1f);
        Assert.Equal(Data.curCoin.ToString(), Hud.coinText.text);
        Assert.Equal(((int)Data.curScore).ToString(), Hud.scoreText.text);
    }

    static Tuple<string, Func<float>, Func<float, float>> P(string prop, Func<float> read, Func<float, float> after)
    {
        return Tuple.Create(prop, read, after);
    }

    [Fact]
    public void PickUps_EachGivesItsEffectAndLeaves()
    {
        // Level 2 places the weapon ahead of the start: walking onto it collects it.
        TestScene.Start(2);
        GameObject weapon = Shown("WeaponProp");
        Walk("right", 1f);
        Assert.False(weapon.activeSelf);
        Assert.Equal(1, AudioController.GetPlayingAudioObjectsCount("GetArm"));

        TestScene.Start();
        // Each prop: what it changes, and what it makes of the value before.
        var cases = new[]
        {
            P("CoinProp", () => Data.curCoin, v => v + 10f),
            P("BloodProp", () => Data.curHp, v => v + Data.maxHp * 0.3f),
            P("ShieldProp", () => Data.IsProtectShield ? 1f : 0f, v => 1f),
            P("BulletTimeProp", () => Data.bulletTime, v => 0.3f),
            P("FlyBombProp", () => Data.isFlyBombing ? 1f : 0f, v => 1f),
            P("DamageDoubleProp", () => Data.weaponDamageAddition, v => 1.3f),
            P("BadgeProp", () => Data.curBadge, v => v + 1f),
            P("ColorEggProp", () => PlayerData.Instance.GetItemNum(PlayerData.ItemType.ColorEgg), v => v + 1f),
            P("PowerBottle", () => Data.curMp, v => v + Data.maxMp),
        };
        foreach (var c in cases)
        {
            if (c.Item1 == "BloodProp") Data.curHp = Data.maxHp / 2f;
            float before = c.Item2();
            ItemBase item = Place(c.Item1, 1.5f);
            Assert.True(item.gameObject.activeSelf, c.Item1);
            Walk("right", 0.2f);
            Assert.True(Mathf.Abs(c.Item3(before) - c.Item2()) < 1e-3f, c.Item1 + ": " + before + " -> " + c.Item2());
            Assert.False(item.gameObject.activeSelf || item.isActive, c.Item1 + " stayed");
        }
        Assert.NotNull(Shown("ShowLabel"));     // the colour egg's label
        Assert.True(Data.isViolentState);       // a full MP bar from the bottle
    }

    [Fact]
    public void Traps_KnifeAndNailHurtAndPush_OilDrumExplodesOnFourthHit()
    {
        TestScene.Start();
        // The drum in front of the hero, a zombie within 8 of it behind the hero, an idle one beyond 8.
        ItemBase drum = Place("OilDrumObs", 1.5f);
        ZombieObs near = SpawnZombie(1, Hero.transform.position.x - 3f);
        ZombieObs far = SpawnZombie(1, drum.transform.position.x - 10f);
        far.SetZombieIdle();
        for (int i = 1; i <= 4; i++)
        {
            Assert.True(drum.gameObject.activeSelf);
            Assert.Equal(near.maxHp, near.curHp);
            Fire(1f);
        }
        Assert.False(drum.gameObject.activeSelf);
        Assert.True(near.curHp <= 0f);
        Assert.Equal(far.maxHp, far.curHp);

        // The knife and the nails take their ObstacleData damage off the hero and push it on 5; the nails only
        // once their spikes have risen into the hero.
        foreach (string trap in new[] { "KnifeObs", "NailObs" })
        {
            ObstacleBase obstacle = (ObstacleBase)Place(trap, 1.5f);
            float hp = Data.curHp, x = Hero.transform.position.x;
            Walk("right", 0.2f);
            if (trap == "NailObs")
            {
                Assert.Equal(hp, Data.curHp);
                RunUntil(() => Data.curHp < hp, 2f);
            }
            Assert.Equal(hp - ObstacleData.Instance.GetDamage(PropId(trap)), Data.curHp);
            TestScene.Run(0.4f);
            Assert.True(Hero.transform.position.x - x > 5f, trap + " did not push");
            Assert.True(obstacle.gameObject.activeSelf);
        }
    }

    [Fact]
    public void DropAndFeedbackEffects_AppearThenGoBackAfterTheirTime()
    {
        TestScene.Start();
        TestScene.Run(1.5f); // the mission text of the run's start has gone back; MissionBox.Init pops it again
        DropItemManage drops = DropItemManage.Instance;
        Vector3 pos = Hero.transform.position + new Vector3(3f, 2f, 0f);
        drops.DropFruit(pos, "1", "1");
        drops.DropPower(pos);
        drops.DropText("ViolentText");
        drops.DropItem(PlayerData.ItemType.Coin, pos, 5);
        drops.DropHurtValue(pos, 42);
        drops.ShowLabel("label");
        GamePlayerUIControllor.Instance.missionBox.Init();
        ToastControllor.Instance.ShowText("toast");
        ItemEffect.Instance.PlayItemEffect(pos, "GetItemEffect");
        var shown = new[]
        {
            Tuple.Create(Shown("HurtShowItem"), 0.5f), Tuple.Create(Shown("MissionTextItem"), 1.3f),
            Tuple.Create(Shown(RewardData.Instance.GetIconName(1)), 1.5f), Tuple.Create(Shown("PowerPS"), 1.5f),
            Tuple.Create(Shown("DropItem"), 1.5f), Tuple.Create(Shown("ShowLabel"), 1.6f),
            Tuple.Create(Shown("ViolentText"), 2f), Tuple.Create(ToastControllor.Instance.text.gameObject, 2f),
            Tuple.Create(Shown("GetItemEffect"), 6f),
        };
        Assert.Equal("42", shown[0].Item1.GetComponent<HurtShowItem>().showText.text);
        Assert.Equal("x5", shown[4].Item1.GetComponent<DropItem>().countText.text);
        Assert.Equal("toast", ToastControllor.Instance.text.text);
        // Each is still up just before its time and back in its pool (inactive) just after.
        var checks = new List<Tuple<float, GameObject, bool>>();
        foreach (var e in shown)
        {
            Assert.True(e.Item1 != null && e.Item1.activeSelf, "not shown: " + Array.IndexOf(shown, e));
            checks.Add(Tuple.Create(e.Item2 - 0.1f, e.Item1, true));
            checks.Add(Tuple.Create(e.Item2 + 0.1f, e.Item1, false));
        }
        checks.Sort((a, b) => a.Item1.CompareTo(b.Item1));
        float start = Time.time;
        foreach (var c in checks)
        {
            TestScene.Run(start + c.Item1 - Time.time);
            Assert.True(c.Item2.activeSelf == c.Item3, c.Item2.name + (c.Item3 ? " went early" : " stayed"));
        }
    }

    // Rules the combat rests on.

    [Fact]
    public void DropIndex_RollsOfOneToHundredAgainstSummedRates()
    {
        TestScene.Start();
        // Rates "0.2|0.5": rolls 1-20 pick the first id, 21-70 the second, 71-100 none (the third id has no rate).
        var expect = new Dictionary<int, int> { { 1, 0 }, { 20, 0 }, { 21, 1 }, { 70, 1 }, { 71, -1 }, { 100, -1 } };
        var types = new[] { PlayerData.ItemType.Apple, PlayerData.ItemType.Banana, PlayerData.ItemType.Pear };
        foreach (var e in expect)
        {
            int seed = 0;
            do UnityEngine.Random.InitState(++seed); while (UnityEngine.Random.Range(1, 101) != e.Key);
            UnityEngine.Random.InitState(seed);
            var before = new Dictionary<PlayerData.ItemType, int>(Data.RewardDictionary);
            DropItemManage.Instance.DropFruit(Hero.transform.position, "1|2|3", "0.2|0.5");
            for (int i = 0; i < types.Length; i++)
                Assert.True(Data.RewardDictionary[types[i]] - before[types[i]] == (i == e.Value ? 1 : 0), "roll " + e.Key + ": " + types[i]);
        }
    }

    [Fact]
    public void Damage_CritAndRageDouble_WeaponAdditionMultiplies()
    {
        TestScene.Start();
        ZombieObs z = SpawnZombie(2, Hero.transform.position.x + 2.5f);
        float d = Data.playerAttackDamage;
        // critRate, rage, weapon addition -> the damage and whether it shows as a crit.
        var cases = new[] { Tuple.Create(0f, false, 1f, d, false), Tuple.Create(1f, false, 1f, 2f * d, true),
            Tuple.Create(0f, true, 1f, 2f * d, true), Tuple.Create(0f, false, 1.3f, 1.3f * d, false) };
        foreach (var c in cases)
        {
            Data.critRate = c.Item1;
            Data.isViolentState = c.Item2;
            if (c.Item3 != 1f) Data.WeaponDamageAdd(c.Item3, 5f);
            z.curHp = z.maxHp;
            Fire(0.1f);
            Assert.Equal(z.maxHp - c.Item4, z.curHp, 3);
            HurtShowItem hurt = Shown("HurtShowItem").GetComponent<HurtShowItem>();
            Assert.Equal(c.Item5, hurt.showText.transform.localScale.x > 1f);
            TestScene.Run(1.5f);
        }
    }

    [Fact]
    public void BulletTime_SlowsZombiesAlreadyThereAndNewOnes_UntilItEnds()
    {
        TestScene.Start();
        ZombieObs old = SpawnZombie(1, Hero.transform.position.x + 20f);
        Func<ZombieObs, float> step = zb => { float x = zb.transform.position.x; TestScene.Run(1f); return x - zb.transform.position.x; };
        Assert.Equal(old.MoveSpeed, step(old), 1);
        Hud.StartBulletTime();
        PlayerLoop.Step();
        ZombieObs young = SpawnZombie(1, Hero.transform.position.x + 25f);
        Assert.Equal(old.MoveSpeed * 0.3f, step(old), 1);
        Assert.Equal(young.MoveSpeed * 0.3f, step(young), 1);
        RunUntil(() => !Data.IsBulletTime, Data.bulletTimeValue);
        Assert.Equal(young.MoveSpeed, step(young), 1);
    }

    [Fact]
    public void Zombies_CappedAtTwenty_RecycleAllReachesEveryOneInTheList_BossKept()
    {
        TestScene.Start();
        // Twenty in the list hold the first wave back.
        var mine = new List<ZombieObs>();
        for (int i = 0; i < 20; i++) mine.Add(SpawnZombie(1, 200f + i));
        TestScene.Run(Field<List<ZombieWaveStru>>(Section(0).zombieGroupScr, "waveList")[0].waitTime + 1f);
        Assert.Equal(20, Zombies().Count);
        // Dead() keeps each in the list until the loop is over, so none is skipped.
        CreateSectionManager.Instance.RecycleAllZombie();
        Assert.Equal(20, Zombies().Count);
        TestScene.Run(0.2f);
        Assert.DoesNotContain(mine, zb => zb.gameObject.activeSelf || Zombies().Contains(zb.transform));
        RunUntil(() => Zombies().Count > 0, 10f);

        ZombieObs boss = SpawnZombie(3, 300f);
        Assert.False(boss.isCanBeAttacke);
        var others = Zombies().FindAll(t => t != boss.transform);
        CreateSectionManager.Instance.RecycleAllZombieWithoutBoss();
        TestScene.Run(0.2f);
        Assert.Contains(boss.transform, Zombies());
        Assert.DoesNotContain(others, t => Zombies().Contains(t));
    }
}
