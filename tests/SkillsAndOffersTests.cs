/*
 * Checks the heroes' skills, rage mode, the HUD's item buttons and the purchase offers, mostly
 * frame by frame with PlayerLoop.Step, so cooldowns can be timed against Time.time. Zombie and
 * Prop make a zombie or a prop from the ItemPool the way the level does and place it relative to
 * the hero, so a test controls exactly what a skill or pick-up meets. Actions go through
 * Program.Execute commands such as "skill 1", "bomb" and "click BuyButtonOnClick". Results are
 * read from GameData, PlayerData and the HUD. Payment is refused unless a test turns
 * BillingService's test answer on, and each test that does turns it off again in a finally block.
 */
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

// The heroes' skills and their cooldowns, rage mode, the HUD item buttons and the purchase offers.
public class SkillsAndOffersTests
{
    static GamePlayerUIControllor Hud { get { return GamePlayerUIControllor.Instance; } }
    static GameData Data { get { return GameData.Instance; } }

    // A zombie as the waves make one (ZombieGroup's calls), dx ahead of the hero; held still unless walk.
    static ZombieObs Zombie(float dx, bool walk = false)
    {
        // Spawned from the ItemPool pool, then placed dx units to the hero's right.
        Transform t = PoolManager.Pools["ItemPool"].Spawn("Zombie01");
        t.position = PlayerController.Instance.transform.position + new Vector3(dx, 0f, 0f);
        ZombieObs z = t.GetComponent<ZombieObs>();
        // Init, SetData(1) and adding the zombie to the manager's list follow the wave code's
        // order, so the zombie counts like any other.
        z.Init();
        z.SetData(1);
        CreateSectionManager.Instance.AddZombieToList(t);
        // Idle holds the zombie at its spot. Passing walk lets it close in and strike, as the
        // shield check needs.
        if (!walk) z.SetZombieIdle();
        return z;
    }

    // A prop placed on the hero, as PropGroup places one; the hero's body picks it up.
    static ItemBase Prop(string name)
    {
        Transform t = PoolManager.Pools["ItemPool"].Spawn(name);
        // Placed on the hero, so the next physics step picks it up. The callers run 0.1 seconds
        // for that.
        t.position = PlayerController.Instance.transform.position;
        ItemBase item = t.GetComponent<ItemBase>();
        item.Init();
        return item;
    }

    static UIBoxBase OnScreen { get { return GameUIManager.Instance.CurrentModule; } }

    static void Steps(int frames, Func<bool> until)
    {
        // until is checked before each frame, so stepping stops early once it holds and never runs
        // more than the given number of frames.
        for (int f = 0; f < frames && !until(); f++) PlayerLoop.Step();
    }

    [Theory]
    [InlineData(101)]
    [InlineData(201)]
    [InlineData(301)]
    [InlineData(401)]
    [InlineData(501)]
    public void HeroSkills(int hero)
    {
        TestScene.Start(1, hero);
        // The three arrays and skills share an index, so entry i is skill i + 1's button, mask,
        // timer text and skill.
        BoxCollider[] buttons = { Hud.SkillButton1BoxCollider, Hud.SkillButton2BoxCollider, Hud.SkillButton3BoxCollider };
        tk2dClippedSprite[] masks = { Hud.skillMaskSprite1, Hud.skillMaskSprite2, Hud.skillMaskSprite3 };
        EasyFontTextMesh[] texts = { Hud.skill1CDTimeText, Hud.skill2CDTimeText, Hud.skill3CDTimeText };
        PlayerSkillBase[] skills = PlayerSkillControllor.Instance.playerSkillArr;
        float[] castAt = new float[3];
        for (int i = 0; i < 3; i++)
        {
            PlayerSkillBase skill = skills[i];
            // A fresh idle zombie 5 units ahead gives each skill something to hit.
            ZombieObs zombie = Zombie(5f);
            Program.Execute("skill " + (i + 1));
            // Each skill's cast time, used later to work out how much cooldown is left.
            castAt[i] = Time.time;
            Assert.False(buttons[i].enabled);
            Assert.True(masks[i].gameObject.activeSelf && texts[i].gameObject.activeSelf);
            // The timer text starts at the full cooldown, allowing 0.1 less. A 10 second cooldown
            // must read between 9.9 and 10.
            Assert.InRange(float.Parse(texts[i].text), skill.CDTime - 0.1f, skill.CDTime);
            Steps(60, () => Data.IsSkillActive);
            Assert.True(Data.IsSkillActive, skill.GetType().Name + " was not cast");
            // The skill becomes active delayShowTime after the cast, within 0.05 seconds.
            Assert.InRange(Time.time - castAt[i], skill.delayShowTime - 0.05f, skill.delayShowTime + 0.05f);
            bool hit = false;
            // The |= keeps hit true once the zombie has lost health, so stepping ends only when
            // the zombie has been hit and the skill has ended.
            Steps(150, () => (hit |= zombie.curHp < zombie.maxHp) && !Data.IsSkillActive);
            Assert.True(hit, skill.GetType().Name + " missed the zombie");
            Assert.False(Data.IsSkillActive);
        }
        // Each button stays disabled, its text counting down, until its own cooldown ends.
        for (int f = 0; f < 450; f++)
        {
            PlayerLoop.Step();
            for (int i = 0; i < 3; i++)
            {
                // Seconds of cooldown left. A skill with an 8 second cooldown cast at time 2 has 5
                // left at time 5, so its text must read between 4.85 and 5.05.
                float left = skills[i].CDTime - (Time.time - castAt[i]);
                // Within 0.1 seconds of the end nothing is checked, leaving room for the frame in
                // which the button turns back on.
                if (left > 0.1f)
                {
                    Assert.False(buttons[i].enabled);
                    Assert.InRange(float.Parse(texts[i].text), left - 0.15f, left + 0.05f);
                }
                else if (left < -0.1f)
                {
                    Assert.True(buttons[i].enabled && !masks[i].gameObject.activeSelf && !texts[i].gameObject.activeSelf);
                }
            }
        }
        // Every bullet of WanJinYou's gun has been recycled, those still flying at the next shot or at the end too.
        Assert.Null(GameObject.Find("FX_zidan_jiatelin(Clone)"));
    }

    [Fact]
    public void Rage()
    {
        TestScene.Start(1, 101);
        Data.critRate = 0f;
        PlayerController hero = PlayerController.Instance;
        Program.Execute("skill 1");
        // Skill 1 is cast and allowed to finish, so its cooldown is running when rage begins.
        Steps(90, () => !Data.IsSkillActive);
        Assert.False(Hud.SkillButton1BoxCollider.enabled);
        // Both zombies are idle, 5 and 12 units to the right.
        ZombieObs near = Zombie(5f), far = Zombie(12f); // after the skill: its axe reaches 20

        // A full MP bar turns rage on within a single frame.
        Data.curMp = Data.maxMp;
        PlayerLoop.Step();
        Assert.True(Data.isViolentState);
        Assert.True(AudioController.GetPlayingAudioObjectsCount(ModelData.Instance.GetAotemanSound(101) + "Show") > 0);
        DropText banner = UnityEngine.Object.FindObjectOfType<DropText>();
        Assert.True(banner != null && banner.name.StartsWith("ViolentText"));
        Assert.True(Hud.MPPS.gameObject.activeSelf);
        Transform particle = hero.transform.Find("FX_kuangbao01_hg(Clone)");
        Assert.True(particle != null && particle.gameObject.activeSelf);
        // The rage blast kills the near zombie and leaves the far one untouched.
        Assert.True(near.curHp <= 0f && far.curHp == far.maxHp, "the blast reaches zombies within 8");
        Assert.True(Hud.SkillButton1BoxCollider.enabled && !Hud.skill1CDTimeText.gameObject.activeSelf, "cooldowns cleared");

        TestScene.Run(1f);
        Assert.Equal(1.3f, hero.transform.localScale.x, 2);
        // One second into rage, the MP bar has drained to between 0.85 and 0.95.
        Assert.InRange(Hud.mpProgress.value, 0.85f, 0.95f);
        // Together with the first second, this brings rage to one second before violentTime, and
        // rage is still on.
        TestScene.Run(Data.violentTime - 2f);
        Assert.True(Data.isViolentState);
        // 1.2 seconds more passes the end: rage is off, MP is zero and its effects are hidden.
        TestScene.Run(1.2f);
        Assert.False(Data.isViolentState);
        Assert.Equal(0f, Data.curMp);
        Assert.Equal(0f, Hud.mpProgress.value, 2);
        Assert.False(Hud.MPPS.gameObject.activeSelf || particle.gameObject.activeSelf);
        TestScene.Run(0.5f);
        // Half a second later the hero's scale is back to 1.
        Assert.Equal(1f, hero.transform.localScale.x, 2);
    }

    [Fact]
    public void ItemButtonsAndOffers()
    {
        TestScene.Start(1, 101);
        PlayerData pd = PlayerData.Instance;
        PlayerSkillItemData bomb = Hud.flyBombItemData;
        // An owned shield is used: the count falls, the shield is on, the zombie's blows do nothing.
        pd.AddItemNum(PlayerData.ItemType.ProtectShield, 1);
        // A walking zombie 1 unit ahead will reach the hero and strike through the shield.
        ZombieObs zombie = Zombie(1f, true);
        Program.Execute("shield");
        Assert.Equal(0, pd.GetItemNum(PlayerData.ItemType.ProtectShield));
        Assert.True(Data.IsProtectShield && Hud.protectShieldMask.gameObject.activeSelf && !Hud.protectShieldCollider.enabled);
        // Using a prop sets the daily mission and achievement counters to 1.
        Assert.True(PlayerPrefs.GetInt("DailyMission_UseProp") == 1 && PlayerPrefs.GetInt("Achievement_Use_Prop") == 1);
        // Waits up to 90 frames for the zombie's attack sound, which marks a blow landing.
        Steps(90, () => AudioController.GetPlayingAudioObjectsCount(zombie.zombieType + "Attack") > 0);
        Assert.True(AudioController.GetPlayingAudioObjectsCount(zombie.zombieType + "Attack") > 0, "the zombie did not strike");
        Assert.Equal(Data.maxHp, Data.curHp);

        // Enough currency: the fly bomb is bought and launched.
        pd.AddItemNum(bomb.costType, bomb.costCount);
        Program.Execute("bomb");
        Assert.Equal(0, pd.GetItemNum(bomb.costType));
        Assert.True(Data.isFlyBombing && zombie.curHp <= 0f);
        // Lets the bomb run its course before the next check.
        TestScene.Run(1.5f);

        // Too little: the offer shows and the game pauses; buying is unpaid and changes nothing; closing resumes.
        zombie = Zombie(5f);
        // With no currency, the bomb button opens the gift package offer and pauses.
        Program.Execute("bomb");
        Assert.Same(GiftPackageControllor.Instance, OnScreen);
        Assert.True(Data.isPause);
        // An unpaid buy leaves the offer open and changes nothing.
        Program.Execute("click BuyButtonOnClick");
        Assert.Same(GiftPackageControllor.Instance, OnScreen);
        Assert.True(Data.isPause && !Data.isFlyBombing && zombie.curHp == zombie.maxHp);
        Assert.Equal(0, pd.GetItemNum(bomb.costType));
        Program.Execute("click CloseButtonOnClick");
        Assert.Same(Hud, OnScreen);
        Assert.False(Data.isPause);

        // Paid (set by the test only): the offer grants its currency, then the bomb is bought and launched.
        BillingService.SetAnswerForTest(true);
        int gift;
        try
        {
            Program.Execute("bomb");
            // The amount the offer shows.
            gift = int.Parse(string.Concat(GiftPackageControllor.Instance.descText.text.Where(char.IsDigit)));
            Program.Execute("click BuyButtonOnClick");
        }
        finally
        {
            // Reset in finally, so a failure here does not leave later purchases paid.
            BillingService.SetAnswerForTest(false);
        }
        Assert.Same(Hud, OnScreen);
        Assert.False(Data.isPause);
        // The offer's amount, less the bomb's price, is what is left.
        Assert.Equal(gift - bomb.costCount, pd.GetItemNum(bomb.costType));
        Assert.True(Data.isFlyBombing && zombie.curHp <= 0f);
        TestScene.Run(1.5f);

        // The free must-kill offer (level 1's gift prop) launches a fly bomb without payment.
        zombie = Zombie(5f);
        // Level 1's gift prop opens the must-kill offer, whose buy button works without payment.
        Prop("GameGiftProp");
        TestScene.Run(0.1f);
        Assert.Same(MustKillGiftControllor.Instance, OnScreen);
        Assert.True(Data.isPause);
        Program.Execute("click BuyButtonOnClick");
        Assert.False(Data.isPause);
        Assert.True(Data.isFlyBombing && zombie.curHp <= 0f);
    }

    // The rules these rest on.

    [Theory]
    [InlineData(true, false, 0.5f)]
    [InlineData(false, true, 0.5f)]
    [InlineData(true, true, 0.25f)]
    public void CooldownHalvedByForeverEnergyAndByRage(bool energy, bool rage, float factor)
    {
        TestScene.Start(1, 101);
        if (energy)
        {
            // The permanent energy offer: unpaid it stays open; paid it sets the flag, hides its button, resumes.
            Program.Execute("energy");
            // Unpaid, the energy offer stays open and the game stays paused. Paid, it records the
            // energy increase and closes.
            Assert.IsType<EnergyIncreaseControllor>(OnScreen);
            Program.Execute("click BuyButtonOnClick");
            Assert.IsType<EnergyIncreaseControllor>(OnScreen);
            Assert.True(Data.isPause);
            BillingService.SetAnswerForTest(true);
            try { Program.Execute("click BuyButtonOnClick"); }
            finally { BillingService.SetAnswerForTest(false); }
            Assert.Equal(1, PlayerData.Instance.GetForeverEnergyIncrease());
            Assert.False(Data.isPause || Hud.energyIncreaseButtonGO.activeSelf);
        }
        if (rage) Data.curMp = Data.maxMp;
        // The expected cooldown. A 10 second skill gives 5 with one halving and 2.5 with both.
        float cd = PlayerSkillControllor.Instance.playerSkillArr[0].CDTime * factor;
        Program.Execute("skill 1");
        float t0 = Time.time;
        // While a skill is active the other skill buttons are ignored.
        Program.Execute("skill 2");
        Assert.True(Hud.SkillButton2BoxCollider.enabled && !Hud.skill2CDTimeText.gameObject.activeSelf);
        Assert.InRange(float.Parse(Hud.skill1CDTimeText.text), cd - 0.1f, cd);
        // Steps up to 600 frames until skill 1's button comes back on, then checks the elapsed
        // time against the halved cooldown.
        Steps(600, () => Hud.SkillButton1BoxCollider.enabled);
        Assert.InRange(Time.time - t0, cd - 0.05f, cd + 0.1f);
    }

    [Fact]
    public void ShieldAndBulletTimeLastTheirTableTimesAndRestartByName()
    {
        TestScene.Start(1, 101);
        PlayerData.Instance.AddItemNum(PlayerData.ItemType.ProtectShield, 1);
        Program.Execute("shield");
        Prop("BulletTimeProp");
        TestScene.Run(0.1f);
        Assert.True(Data.IsProtectShield && Data.IsBulletTime);
        // Bullet time sets the game's time factor to 0.3, and it goes back to 1 when bullet time
        // ends.
        Assert.Equal(0.3f, Data.bulletTime);
        // Started again half way (as the pick-ups and purchases call them), each runs its full time anew.
        TestScene.Run(5f);
        Hud.StartProtectShield();
        Hud.StartBulletTime();
        float t0 = Time.time, shieldEnd = 0f, bulletEnd = 0f;
        // Records the first frame at which each one is off, relative to the restart.
        Steps(900, () =>
        {
            if (shieldEnd == 0f && !Data.IsProtectShield) shieldEnd = Time.time - t0;
            if (bulletEnd == 0f && !Data.IsBulletTime) bulletEnd = Time.time - t0;
            return shieldEnd > 0f && bulletEnd > 0f;
        });
        // Table entries 1 and 3 give the shield's and bullet time's lengths, to within 0.1
        // seconds.
        Assert.Equal(PlayerSkillData.Instance.GetSkillTime(1), shieldEnd, 0.1f);
        Assert.Equal(PlayerSkillData.Instance.GetSkillTime(3), bulletEnd, 0.1f);
        Assert.True(Hud.protectShieldCollider.enabled && Hud.bulletTimeCollider.enabled);
        Assert.Equal(1f, Data.bulletTime);
    }

    [Theory]
    [InlineData(2, false)]
    [InlineData(1, true)]
    public void GameGiftPropOnlyWhileTheLevelOffersAGiftAndNeverInEndless(int level, bool endless)
    {
        TestScene.Start(level, 101, endless);
        ItemBase prop = Prop("GameGiftProp");
        // A level offers the gift when either its paid or its free gift state is set.
        bool offered = LevelData.Instance.GetYizeGiftState(level) || LevelData.Instance.GetFreeYizeGiftState(level);
        bool shown = prop.gameObject.activeSelf;
        // The prop stays active only when the level offers a gift and the run is not endless.
        Assert.Equal(offered && !endless, shown);
        TestScene.Run(0.1f);
        // A hidden prop opens nothing, so the HUD stays current.
        if (!shown)
        {
            Assert.Same(Hud, OnScreen);
            return;
        }
        // Level 2 offers only the paid must-kill: unpaid, nothing happens until it is closed.
        Assert.Same(MustKillGiftControllor.Instance, OnScreen);
        Program.Execute("click BuyButtonOnClick");
        Assert.Same(MustKillGiftControllor.Instance, OnScreen);
        Assert.True(Data.isPause && !Data.isFlyBombing);
        Program.Execute("click CloseButtonOnClick");
        Assert.Same(Hud, OnScreen);
        Assert.False(Data.isPause);
    }

    [Fact]
    public void RageEndsOnDeath()
    {
        TestScene.Start(1, 101);
        Data.curMp = Data.maxMp;
        // One frame with full MP turns rage on.
        PlayerLoop.Step();
        Data.curHp = 0f;
        // Death in the next frame ends rage, hides its effect and empties MP.
        PlayerLoop.Step();
        Assert.True(PlayerController.Instance.isDead);
        Assert.False(Data.isViolentState || Hud.MPPS.gameObject.activeSelf);
        Assert.Equal(0f, Data.curMp);
    }
}
