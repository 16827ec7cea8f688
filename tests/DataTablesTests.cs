using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 18 "data tables": every table answers from its CSV, and the level chain resolves through the game's own parsers.
public class DataTablesTests
{
    static readonly string[] HeroNames = { "BaoQiang", "WuZang", "WanJinYou", "QiaoQiao", "HuaXiaoLei" };
    static readonly string[] Fruits = { "Apple", "Banana", "Pear", "Grape", "Ginseng", "Ganoderma" };
    static readonly string[] HeroSounds = { "AotemanChudai", "AotemanAisi", "AotemanSaiwen", "AotemanTailuo", "AotemanMother" };

    static Type GameType(string name)
    {
        return typeof(IData).Assembly.GetType(name);
    }

    [Fact]
    public void HeroTables_ModelsSkillsParticles()
    {
        for (int type = 1; type <= 5; type++)
        {
            int modelId = type * 100 + 1;
            ModelData model = ModelData.Instance;
            Assert.Equal(HeroNames[type - 1], model.GetPrefabName(modelId));
            Assert.InRange(model.GetHP(modelId), 800f, 1200f);
            Assert.InRange(model.GetSpeed(modelId), 4f, 6f);
            Assert.True(model.GetViolentTime(modelId) > 0f);
            Assert.InRange(model.GetCritRate(modelId), 0f, 1f);
            Assert.InRange(model.GetAttack(modelId), 40f, 60f);
            Assert.True(model.GetAttackSpeed(modelId) > 0f);
            Assert.True(model.GetAttack1AddDamage(modelId) <= model.GetAttack2AddDamage(modelId));
            Assert.True(model.GetAttack2AddDamage(modelId) <= model.GetAttack3AddDamage(modelId));
            Assert.Equal("icon_" + HeroNames[type - 1], model.GetPlayerIcon(modelId));
            // The HUD and the hero build "<sound>Show" / "<sound>Hurt" and parse them as SoundName.
            Assert.Equal(HeroSounds[type - 1], model.GetAotemanSound(modelId));
            Enum.Parse(typeof(AudioManger.SoundName), model.GetAotemanSound(modelId) + "Show");
            Enum.Parse(typeof(AudioManger.SoundName), model.GetAotemanSound(modelId) + "Hurt");

            for (int slot = 1; slot <= 3; slot++)
            {
                int skillId = (type * 10 + slot) * 100 + 1;
                SkillData skill = SkillData.Instance;
                string prefab = skill.GetPrefabName(skillId);
                Assert.Equal(HeroNames[type - 1] + "Skill" + slot, prefab);
                Assert.True(GameType(prefab).IsSubclassOf(typeof(PlayerSkillBase)));
                Assert.True(skill.GetDamage(skillId) > 0f && skill.GetLastTime(skillId) > 0f && skill.GetCDTime(skillId) > 0f);
                Assert.True(skill.GetInterval(skillId) >= 0f);
                Assert.Contains(skill.GetUpgradeCostType(skillId), new[] { "Coin", "Jewel" });
                Assert.True(skill.GetUpgradeCostCount(skillId) > 0);
                Assert.NotEqual(string.Empty, skill.GetSkillName(skillId));
                Assert.Equal("skill_" + HeroNames[type - 1] + slot, skill.GetSkillIcon(skillId));
                Assert.NotEqual(string.Empty, skill.GetSkillDesc(skillId));
                // MaxLevel 1 keeps the trial-role id (type*100 + MaxLevel) equal to the skill id.
                Assert.Equal(1, skill.GetMaxLevel(skillId));
                Assert.Equal(skillId, IDTool.GetModelType(skillId) * 100 + skill.GetMaxLevel(skillId));
                skill.GetCanAttackZombieFly(skillId);
                skill.GetCanAttackZombieBack(skillId);
                Assert.True(skill.GetAttackZombieBackForce(skillId) > 0f);
                Assert.True(skill.GetDelayTime(skillId) >= 0f && skill.GetShakeTime(skillId) >= 0f && skill.GetShakeDelayTime(skillId) >= 0f);
            }

            Assert.Equal("FX_Attack1", ParticleData.Instance.GetAttack1(type));
            Assert.Equal("FX_Attack2", ParticleData.Instance.GetAttack2(type));
            Assert.Equal("FX_Attack3", ParticleData.Instance.GetAttack3(type));
            Assert.Equal("ATM3_HuDun", ParticleData.Instance.GetShield(type));
        }
        // Bool columns: "True"/"False" only.
        Assert.True(SkillData.Instance.GetCanAttackZombieFly(1101));
        Assert.False(SkillData.Instance.GetCanAttackZombieBack(1101));
        Assert.Equal(0.3f, SkillData.Instance.GetInterval(1201));
        // A missing id gives "" to a raw getter and a FormatException to a parsing one.
        Assert.Equal(string.Empty, ModelData.Instance.GetPrefabName(999));
        Assert.Throws<FormatException>(() => ModelData.Instance.GetHP(999));
        Assert.Equal(1, IDTool.GetModelType(199));
        Assert.Equal(99, IDTool.GetModelLevel(199));
    }

    [Fact]
    public void ItemTables_SkillItemsGuideLevelActivity()
    {
        PlayerSkillData items = PlayerSkillData.Instance;
        Assert.Equal(15f, items.GetSkillTime((int)PlayerSkillItemType.ProtectShield));
        Assert.Equal(15f, items.GetSkillTime((int)PlayerSkillItemType.BulletTime));
        Assert.Equal(PlayerData.ItemType.Coin, items.GetCostType(1));
        Assert.Equal(200, items.GetCostCount(1));
        Assert.Equal(PlayerData.ItemType.Jewel, items.GetCostType((int)PlayerSkillItemType.FlyBomb));
        Assert.Equal(10, items.GetCostCount(2));
        Assert.Equal(PlayerData.ItemType.Coin, items.GetCostType(3));
        Assert.Equal(300, items.GetCostCount(3));

        GuideDescData guide = GuideDescData.Instance;
        for (int step = 1; step <= 5; step++)
        {
            bool finger = step == 2 || step == 4;
            Assert.Equal(DirectionType.Down, guide.GetDirectionType(step));
            Assert.NotEqual(string.Empty, guide.GetDesc(step));
            Assert.Equal(finger ? UIGuideType.GamePlayerUIRightGuide : UIGuideType.None, guide.GetUIGuideType(step));
            Assert.Equal(finger, guide.IsUse(step));
            Assert.Equal(finger ? "Finger" : "Dialog", guide.GetBoxType(step));
        }
        Assert.Equal(new Vector3(0f, 1.5f, 0f), guide.GetPosition(2));
        Assert.Equal(Vector3.zero, guide.GetPosition(1));
        Assert.Throws<ArgumentException>(() => guide.GetDirectionType(6));

        Assert.True(LevelData.Instance.GetYizeGiftState(1) && LevelData.Instance.GetFreeYizeGiftState(1));
        Assert.True(LevelData.Instance.GetYizeGiftState(2) && !LevelData.Instance.GetFreeYizeGiftState(2));
        Assert.False(LevelData.Instance.GetYizeGiftState(10000) || LevelData.Instance.GetFreeYizeGiftState(10000));

        Assert.True(ExchangeActivityData.Instance.GetActivityEnable());
        Assert.Equal(1f, ExchangeActivityData.Instance.GetProbability());
    }

    [Fact]
    public void PropAndRewardTables_PrefabsClassesAndValues()
    {
        string[] props = { "CoinProp", "BloodProp", "ShieldProp", "PowerBottle", "BulletTimeProp", "FlyBombProp", "DamageDoubleProp", "WeaponProp", "BadgeProp", "GameGiftProp", "ColorEggProp" };
        string[] traps = { "KnifeObs", "NailObs", "OilDrumObs" };
        string[] all = props.Concat(traps).ToArray();
        for (int id = 1; id <= all.Length; id++)
        {
            Assert.Equal(id.ToString(), PropItemData.Instance.GetItemId(id));
            Assert.NotEqual(string.Empty, PropItemData.Instance.GetEditName(id));
            Assert.Equal(all[id - 1], PropItemData.Instance.GetPrefableName(id));
            Assert.True(GameType(all[id - 1]).IsSubclassOf(id <= props.Length ? typeof(PropObs) : typeof(ObstacleBase)));
        }
        // Traps read ObstacleData with their PropItemData id.
        Assert.Equal(30f, ObstacleData.Instance.GetDamage(12));
        Assert.Equal(20f, ObstacleData.Instance.GetDamage(13));
        Assert.Equal(50f, ObstacleData.Instance.GetDamage(14));

        Assert.Equal(10, PropData.Instance.GetGold(1));
        Assert.Equal(10, PropData.Instance.GetScore(1));
        Assert.Equal(300, PropData.Instance.GetHp(2));
        Assert.Equal(0, PropData.Instance.GetMp(2));
        Assert.Equal(15f, PropData.Instance.GetTime(3));
        Assert.Equal("金币", PropConfigData.Instance.GetName(1));
        Assert.Equal("Coin", PropConfigData.Instance.GetType(1));
        Assert.Equal(10f, PropConfigData.Instance.GetAddScore(1));
        Assert.Equal(10f, PropConfigData.Instance.GetAddCoin(1));
        Assert.Equal(300f, PropConfigData.Instance.GetAddHp(2));
        Assert.Equal(15f, PropConfigData.Instance.GetTime(3));
        // Empty cells read as 0 through TryParse.
        Assert.Equal(0f, PropConfigData.Instance.GetTime(1));
        Assert.Equal(0f, PropConfigData.Instance.GetAddKillScore(1));
        Assert.Equal(0f, PropConfigData.Instance.GetAddMp(2));

        for (int id = 1; id <= Fruits.Length; id++)
        {
            Assert.NotEqual(string.Empty, RewardData.Instance.GetName(id));
            Assert.Equal(Fruits[id - 1], RewardData.Instance.GetItemType(id).ToString());
            Assert.Equal("fruit_" + Fruits[id - 1].ToLower(), RewardData.Instance.GetIconName(id));
        }
        Assert.Equal(1, ExchangeCodeRewardData.Instance.GetRewardId(1));
        Assert.Equal(5, ExchangeCodeRewardData.Instance.GetRewardCount(1));
        Assert.Equal("一个人参", ExchangeCodeRewardData.Instance.GetNote(2));
    }

    [Fact]
    public void ZombieTables_RowsDropsAndBoss()
    {
        ZombieItemData z = ZombieItemData.Instance;
        for (int id = 1; id <= 3; id++)
        {
            bool boss = id == 3;
            Assert.Equal(id.ToString(), z.GetItemId(id));
            Assert.NotEqual(string.Empty, z.GetEditName(id));
            Assert.Equal(boss, z.GetPrefableName(id).Contains("Boss"));
            Assert.True(z.GetEMonLv(id) >= 1);
            ZombieType type = (ZombieType)Enum.Parse(typeof(ZombieType), z.GetMonType(id));
            Assert.InRange((int)type, 1, 11);
            Assert.InRange(z.GetHP(id), boss ? 2000f : 100f, boss ? 2000f : 300f);
            Assert.InRange(z.GetDamage(id), 20f, 50f);
            Assert.True(z.GetCoolTime(id) > 0f && z.GetMoveSpeed(id) > 0f && z.GetAttackRange(id) > 0f);
            Assert.True(z.GetAddMP(id) > 0 && z.GetAddCoin(id) > 0 && z.GetAddJewel(id) > 0 && z.GetAddScore(id) > 0);
            Assert.InRange(z.GetAddCoinRate(id), 0f, 1f);
            Assert.InRange(z.GetAddJewelRate(id), 0f, 1f);
            Assert.InRange(z.GetFlyBombDamagePercent(id), 0.01f, 1f);
            Assert.True(z.GetAttackFlyDistance(id) >= 0f && z.GetAttackFlyLayDownTime(id) >= 0f);
            // Fruit drops must be fruit ItemTypes; prop drops must be pick-ups (PropObs), not traps.
            int[] fruitIds = ConvertTool.StringToAnyTypeArray<int>(z.GetDropFruitArr(id), '|');
            float[] fruitRates = ConvertTool.StringToAnyTypeArray<float>(z.GetDropFruitRateArr(id), '|');
            Assert.Equal(fruitIds.Length, fruitRates.Length);
            Assert.True(fruitRates.Sum() <= 1.0001f);
            Assert.All(fruitIds, f => Assert.Contains(RewardData.Instance.GetItemType(f).ToString(), Fruits));
            int[] propIds = ConvertTool.StringToAnyTypeArray<int>(z.GetDropPropArr(id), '|');
            float[] propRates = ConvertTool.StringToAnyTypeArray<float>(z.GetDropPropRateArr(id), '|');
            Assert.Equal(propIds.Length, propRates.Length);
            Assert.True(propRates.Sum() <= 1.0001f);
            Assert.All(propIds, p => Assert.True(GameType(PropItemData.Instance.GetPrefableName(p)).IsSubclassOf(typeof(PropObs))));

            Assert.NotEqual(string.Empty, MonsterData.Instance.GetMonsterName(id));
            Assert.Equal((int)z.GetHP(id), MonsterData.Instance.GetHp(id));
            Assert.Equal((int)z.GetDamage(id), MonsterData.Instance.GetHurt(id));
            Assert.True(MonsterData.Instance.GetCutterHurt(id) > 0);
            Assert.Equal(z.GetAddMP(id), MonsterData.Instance.GetAddMp(id));
        }
        // The boss's MonType is its BossDescData id; other ids have no description.
        Assert.Equal(ZombieType.Zombie11, (ZombieType)Enum.Parse(typeof(ZombieType), z.GetMonType(3)));
        Assert.NotEqual(string.Empty, BossDescData.Instance.GetDescStr(11));
        Assert.Equal(string.Empty, BossDescData.Instance.GetDescStr(1));

        Assert.Null(ConvertTool.StringToAnyTypeArray<int>(string.Empty, '|'));
        Assert.Null(ConvertTool.StringToAnyTypeArray<float>("0.2|x", '|'));
        Vector3 drop = ToolController.GetDropPosition(new Vector3(1f, 2f, 3f), 2f, 90f);
        Assert.True(Math.Abs(drop.x - 1f) < 1e-4f && Math.Abs(drop.y - 4f) < 1e-4f && drop.z == 3f);
    }

    [Fact]
    public void UiOnlyTables_AndHitData()
    {
        Assert.Equal("客服电话", ComplainData.Instance.GetDesc(ComplainData.ComplainType.Phone));
        Assert.Equal("400-800-1234", ComplainData.Instance.GetContent(ComplainData.ComplainType.Phone));
        Assert.Equal("客服邮箱", ComplainData.Instance.GetDesc(ComplainData.ComplainType.Email));
        Assert.Contains("@", ComplainData.Instance.GetContent(ComplainData.ComplainType.Email));
        Assert.Equal("138****1024", RandomPhoneNumData.Instance.GetPhoneNumber(1));
        Assert.Equal("186****7788", RandomPhoneNumData.Instance.GetPhoneNumber(3));
        Assert.Equal(3, RandomPhoneNumData.Instance.GetDataRow());

        RandomBoxData box = RandomBoxData.Instance;
        Assert.Equal("减少受到的伤害", box.GetDesc(1));
        Assert.Equal(10, box.GetHurtReduce(1));
        Assert.Equal(1, box.GetUseShield(2));
        Assert.Equal(2, box.GetMultiCoin(3));
        Assert.Equal(0, box.GetSliverToCoin(1) + box.GetMagnetDelay(1) + box.GetAddHP(1) + box.GetUseMagnet(1) + box.GetBloodAdd(1) + box.GetScoreAdd(1));

        // Only an exact combo count has a sprite; ids run 1..3 with ascending counts.
        HitData hit = HitData.Instance;
        Assert.Equal(3, hit.GetDataRow());
        Assert.Equal(20, hit.GetCount(2));
        Assert.Equal("hit_good", hit.GetUseSpriteName(1));
        Assert.Equal("hit_good", hit.GetSprite(10));
        Assert.Equal("hit_great", hit.GetSprite(20));
        Assert.Equal("hit_perfect", hit.GetSprite(50));
        Assert.Equal(string.Empty, hit.GetSprite(9));
        Assert.Equal(string.Empty, hit.GetSprite(25));
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, true)]
    [InlineData(10000, false)]
    public void LevelChain_ResolvesThroughTheGameParsers(int levelId, bool campaign)
    {
        List<string> sectionIds = LevelRoadData.Instance.GetSectionIDList(levelId);
        Assert.Equal(3, sectionIds.Count);
        Assert.Equal(campaign ? "Level" : "WuJin", LevelRoadData.Instance.GetTypeData(levelId));
        var placed = new HashSet<string>();
        for (int s = 0; s < sectionIds.Count; s++)
        {
            int sectionId = int.Parse(sectionIds[s]);
            Assert.NotEqual(string.Empty, SectionData.Instance.GetNote(sectionId));
            List<SectionStru> parts = ZombieSection.ExplainSectionContentStr(SectionData.Instance.GetContent(sectionId));
            Assert.Single(parts, p => p.prefabName == "RoadGroup");
            Assert.Single(parts, p => p.prefabName == "ZombieGroup");
            Assert.True(parts.Count(p => p.prefabName == "PropGroup") <= 1);
            Assert.All(parts, p => Assert.Contains(p.prefabName, new[] { "RoadGroup", "ZombieGroup", "PropGroup" }));

            int roadId = parts.First(p => p.prefabName == "RoadGroup").itemId;
            RoadStru road = ZombieSection.ExplainRoadContentStr(RoadGroupData.Instance.GetContent(roadId));
            Assert.Equal("RoadGroup01", road.prefabName);
            Assert.InRange(road.roadLength, 30f, 60f);
            Assert.NotEqual(string.Empty, RoadGroupData.Instance.GetNote(roadId));

            int zombieGroupId = parts.First(p => p.prefabName == "ZombieGroup").itemId;
            List<ZombieWaveStru> waves = ZombieGroup.ExplainZombieGroupContentStr(ZombieGroupData.Instance.GetContent(zombieGroupId));
            Assert.InRange(ZombieGroupData.Instance.GetDeltaTime(zombieGroupId), 0.1f, 2f);
            bool hasBoss = false;
            foreach (ZombieWaveStru wave in waves)
            {
                Assert.InRange(wave.waitTime, 0f, 5f);
                Assert.NotEmpty(wave.zombieDataList);
                foreach (ZombieItemStru zombie in wave.zombieDataList)
                {
                    Assert.Equal(ZombieItemData.Instance.GetPrefableName(int.Parse(zombie.itemId)), zombie.prefabName);
                    Assert.NotEqual(string.Empty, zombie.prefabName);
                    // Empty rotation cells mean identity; absent scale means one.
                    Assert.Equal(Quaternion.identity, zombie.rotation);
                    Assert.Null(zombie.otherInfo);
                    if (zombie.prefabName.Contains("Boss"))
                    {
                        hasBoss = true;
                        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), zombie.scale);
                    }
                    else
                    {
                        Assert.Equal(Vector3.one, zombie.scale);
                    }
                }
            }
            // Campaign levels end in a boss section; endless never has one.
            Assert.Equal(campaign && s == sectionIds.Count - 1, hasBoss);

            foreach (SectionStru part in parts.Where(p => p.prefabName == "PropGroup"))
            {
                Assert.NotEqual(string.Empty, PropGroupData.Instance.GetNode(part.itemId));
                foreach (PropItemStru prop in PropGroup.ExplainPropListContentStr(PropGroupData.Instance.GetContent(part.itemId)))
                {
                    Assert.Equal(PropItemData.Instance.GetPrefableName(int.Parse(prop.itemId)), prop.prefabName);
                    Assert.InRange(prop.position.x, 0f, road.roadLength);
                    Assert.Equal(Quaternion.identity, prop.rotation);
                    Assert.Equal(Vector3.one, prop.scale);
                    placed.Add(prop.prefabName);
                }
            }
        }
        Assert.NotEmpty(placed);

        // Ground and middle roads: at least three ids, each naming a road prefab.
        List<string> roads = ZombieRoadData.Instance.GetRoadIdList(levelId);
        List<string> middleRoads = ZombieMiddleRoadData.Instance.GetRoadIdList(levelId);
        Assert.True(roads.Count >= 3 && middleRoads.Count >= 3);
        Assert.All(roads, r => Assert.StartsWith("Road_City", EnvironmentItemData.Instance.GetPrefableName(int.Parse(r))));
        Assert.All(middleRoads, r => Assert.StartsWith("MiddleRoad", MiddleRoadItemData.Instance.GetPrefableName(int.Parse(r))));
        Assert.Equal("1", EnvironmentItemData.Instance.GetItemId(1));
        Assert.NotEqual(string.Empty, EnvironmentItemData.Instance.GetEditName(1));
        Assert.Equal("2", MiddleRoadItemData.Instance.GetItemId(2));
        Assert.NotEqual(string.Empty, MiddleRoadItemData.Instance.GetEditName(2));
        Assert.Empty(ZombieRoadData.Instance.GetRoadIdList(3));
    }

    [Fact]
    public void LevelChain_PlacesEveryPickUpAndTrapSomewhere()
    {
        var placed = new HashSet<string>();
        foreach (int levelId in new[] { 1, 2, 10000 })
        {
            foreach (string sectionId in LevelRoadData.Instance.GetSectionIDList(levelId))
            {
                foreach (SectionStru part in ZombieSection.ExplainSectionContentStr(SectionData.Instance.GetContent(int.Parse(sectionId))))
                {
                    if (part.prefabName == "PropGroup")
                    {
                        placed.UnionWith(PropGroup.ExplainPropListContentStr(PropGroupData.Instance.GetContent(part.itemId)).Select(p => p.prefabName));
                    }
                }
            }
        }
        for (int id = 1; id <= 14; id++)
        {
            Assert.Contains(PropItemData.Instance.GetPrefableName(id), placed);
        }
    }
}
