using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Data tables: every table answers from its CSV, and the level chain resolves through the game's own parsers.
public class DataTablesTests
{
    [Fact]
    public void EveryTableAnswersFromItsFile_LevelChainResolves()
    {
        foreach (Type t in typeof(IData).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(IData))))
        {
            IData table = (IData)t.GetProperty("Instance").GetValue(null);
            Assert.True(table.GetDataRow() > 0, t.Name);
        }

        // Level 1 and the endless list: sections → road, zombie and prop groups → the pools' prefab names.
        foreach (int levelId in new[] { 1, 10000 })
        {
            bool campaign = levelId == 1;
            Assert.Equal(campaign ? "Level" : "WuJin", LevelRoadData.Instance.GetTypeData(levelId));
            List<string> sectionIds = LevelRoadData.Instance.GetSectionIDList(levelId);
            Assert.Equal(3, sectionIds.Count);
            for (int s = 0; s < sectionIds.Count; s++)
            {
                List<SectionStru> parts = ZombieSection.ExplainSectionContentStr(SectionData.Instance.GetContent(int.Parse(sectionIds[s])));
                RoadStru road = ZombieSection.ExplainRoadContentStr(RoadGroupData.Instance.GetContent(parts.Single(p => p.prefabName == "RoadGroup").itemId));
                Assert.Equal("RoadGroup01", road.prefabName);
                int zombieGroupId = parts.Single(p => p.prefabName == "ZombieGroup").itemId;
                List<ZombieItemStru> zombies = ZombieGroup.ExplainZombieGroupContentStr(ZombieGroupData.Instance.GetContent(zombieGroupId))
                    .SelectMany(w => w.zombieDataList).ToList();
                Assert.NotEmpty(zombies);
                Assert.All(zombies, z => Assert.Equal(ZombieItemData.Instance.GetPrefableName(int.Parse(z.itemId)), z.prefabName));
                // Campaign levels end in a boss section; endless never has one.
                Assert.Equal(campaign && s == sectionIds.Count - 1, zombies.Any(z => z.prefabName.Contains("Boss")));
                foreach (SectionStru part in parts.Where(p => p.prefabName == "PropGroup"))
                {
                    foreach (PropItemStru prop in PropGroup.ExplainPropListContentStr(PropGroupData.Instance.GetContent(part.itemId)))
                    {
                        Assert.Equal(PropItemData.Instance.GetPrefableName(int.Parse(prop.itemId)), prop.prefabName);
                        Assert.InRange(prop.position.x, 0f, road.roadLength);
                    }
                }
            }
            List<string> roads = ZombieRoadData.Instance.GetRoadIdList(levelId);
            List<string> middleRoads = ZombieMiddleRoadData.Instance.GetRoadIdList(levelId);
            Assert.True(roads.Count >= 3 && middleRoads.Count >= 3);
            Assert.All(roads, r => Assert.StartsWith("Road_City", EnvironmentItemData.Instance.GetPrefableName(int.Parse(r))));
            Assert.All(middleRoads, r => Assert.StartsWith("MiddleRoad", MiddleRoadItemData.Instance.GetPrefableName(int.Parse(r))));
        }
    }

    [Fact]
    public void Rules_MissingIdEmptyCellGuideRow6HitCountsWaveDefaultsBlankLinesDecimals()
    {
        // A missing id gives "" to a raw getter and a FormatException to a parsing one; an empty cell reads as 0.
        Assert.Equal(string.Empty, ModelData.Instance.GetPrefabName(999));
        Assert.Throws<FormatException>(() => ModelData.Instance.GetHP(999));
        Assert.Equal(0f, PropConfigData.Instance.GetTime(1));
        // The guide's table ends at step 5: step 6 has no row to parse.
        Assert.Throws<ArgumentException>(() => GuideDescData.Instance.GetDirectionType(6));

        // Only an exact combo count has a sprite.
        Assert.Equal("hit_good", HitData.Instance.GetSprite(10));
        Assert.Equal(string.Empty, HitData.Instance.GetSprite(9));
        Assert.Equal(string.Empty, HitData.Instance.GetSprite(25));

        // A wave item without rotation, scale or other info gets identity, one and null.
        ZombieItemStru zombie = ZombieGroup.ExplainZombieGroupContentStr("5:1^Zombie01^40*0*0^RoadPosition^")[0].zombieDataList[0];
        Assert.Equal(Quaternion.identity, zombie.rotation);
        Assert.Equal(Vector3.one, zombie.scale);
        Assert.Null(zombie.otherInfo);

        // Blank lines in a table are skipped and not counted; the rows after them still load.
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "BlankLineTest.csv");
        File.WriteAllText(file, "Id,Name\n1,a\n\n\n2,b\n3,c\n");
        try
        {
            BlankLineData table = new BlankLineData("Data/BlankLineTest");
            Assert.Equal(3, table.GetDataRow());
            Assert.Equal("c", table.Get("Name", 3));
        }
        finally
        {
            File.Delete(file);
        }

        // Decimals in the tables use a dot whatever the device's culture.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(30.5f, ZombieSection.ExplainRoadContentStr("RoadGroup01:30.5").roadLength);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    // A table read through IData from a file the test writes beside the program.
    class BlankLineData : IData
    {
        public BlankLineData(string fileName) { InitData(fileName); }
        public string Get(string name, int id) { return GetProperty(name, id); }
    }
}
