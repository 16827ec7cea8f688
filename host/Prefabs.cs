using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

// The pools' prefabs (inactive GameObjects kept across scene loads, like assets), made from the data tables
// where the data names them; the names are read through the game's own table classes.
public static class Prefabs
{
    public const float RoadLength = 40f;        // every road and environment part spans 40 units
    public const string GetItemEffect = "GetItemEffect";

    public static GameObject EnvironmentPart;    // EnvironmentControl.envParts[0]

    static GameObject built;

    public static void Register()
    {
        if (built != null)
        {
            return;
        }
        var names = new HashSet<string>();

        foreach (int id in Ids("ModelData"))
        {
            Hero(names, ModelData.Instance.GetPrefabName(id));
        }
        foreach (int id in Ids("SkillData"))
        {
            Skill(names, SkillData.Instance.GetPrefabName(id));
        }

        var particles = new List<string> { "ATM3_HuDun", "FX_feidabaozha", "FX_guaiwuchuchang01", "FX_kuangbao01_hg", "FX_zidan_jiatelin", "FX_wanjinyou_jn02_02" };
        foreach (int id in Ids("ParticleData"))
        {
            foreach (string attack in new[] { ParticleData.Instance.GetAttack1(id), ParticleData.Instance.GetAttack2(id), ParticleData.Instance.GetAttack3(id) })
            {
                particles.Add(attack);
                particles.Add(attack + "_Left");
            }
        }
        foreach (string name in particles)
        {
            Particle(names, "ParticlePool", name);
        }

        foreach (int id in Ids("PropItemData"))
        {
            Item(names, PropItemData.Instance.GetPrefableName(id));
        }
        foreach (int id in Ids("ZombieItemData"))
        {
            Zombie(names, ZombieItemData.Instance.GetPrefableName(id));
        }
        foreach (int id in Ids("RoadGroupData"))
        {
            RoadGroup(names, RoadGroupData.Instance.GetContent(id).Split(':')[0]);
        }
        foreach (int id in Ids("EnvironmentItemData"))
        {
            Road(names, EnvironmentItemData.Instance.GetPrefableName(id), "RoadStart", "RoadEnd");
        }
        foreach (int id in Ids("MiddleRoadItemData"))
        {
            Road(names, MiddleRoadItemData.Instance.GetPrefableName(id), "MiddleRoadStart", "MiddleRoadEnd");
        }

        DropItems(names);
        foreach (int id in Ids("RewardData"))
        {
            string icon = RewardData.Instance.GetIconName(id);
            Make(names, "DropItemPool", icon, (w, go) => { w.Add<DropFruit>(go); w.Add<tk2dSprite>(go).SetSprite(icon); });
        }

        EnvironmentPart = Make(names, "EnvironmentPool", "Environment01", (w, go) =>
        {
            w.Child<SpriteRenderer>(go.transform, "BG", 0f, 10f, 20f).size = new Vector2(RoadLength, 30f);
            w.Obj("StartPoint", go.transform, -RoadLength / 2f);
            w.Obj("EndPoint", go.transform, RoadLength / 2f);
            w.Child<MeshRenderer>(go.transform, "Ground");
        });
        Particle(names, "ItemEffectsPool", GetItemEffect);
        built = EnvironmentPart;
    }

    // The ids of a table: the first column of its rows (the values are then read through the table class).
    static IEnumerable<int> Ids(string table)
    {
        TextAsset text = Resources.Load("Data/" + table, typeof(TextAsset)) as TextAsset;
        if (text == null)
        {
            Debug.LogError("Prefabs: no table Data/" + table);
            yield break;
        }
        string[] lines = text.text.Split('\r');
        if (lines.Length <= 1)
        {
            lines = text.text.Split('\n');
        }
        for (int i = 1; i < lines.Length; i++)
        {
            int id;
            if (int.TryParse(lines[i].Split(',')[0].Trim(), out id))
            {
                yield return id;
            }
        }
    }

    // Makes one prefab (once per name and pool), fills its remaining inspector fields and registers it.
    static GameObject Make(HashSet<string> names, string pool, string name, Action<Wiring, GameObject> parts)
    {
        if (string.IsNullOrEmpty(name) || !names.Add(pool + "/" + name))
        {
            return null;
        }
        Wiring w = new Wiring(false, true);
        GameObject go = w.Obj(name, null);
        go.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(go);
        parts(w, go);
        w.FillAll();
        PoolManager.RegisterPrefab(pool, go);
        return go;
    }

    // The component named like the prefab (the prop, trap and skill prefabs are named after their class).
    static Component AddNamed(Wiring w, GameObject go, string className, Type baseType)
    {
        Type type = Wiring.Game.GetType(className);
        if (type == null || !baseType.IsAssignableFrom(type))
        {
            Debug.LogError("Prefabs: no " + baseType.Name + " class named " + className);
            return null;
        }
        return w.Add(go, type);
    }

    static void Hero(HashSet<string> names, string name)
    {
        Make(names, "CharactersPool", name, (w, go) =>
        {
            w.Add<AnimatorManager>(go);
            w.Child<SkinnedMeshRenderer>(go.transform, "Model", 0f, 1.5f, 0f);
        });
    }

    // A skill: its class, a kinematic body (so triggers of its parts reach it, not the hero) and its hit volumes.
    static void Skill(HashSet<string> names, string name)
    {
        Make(names, "PlayerSkillPool", name, (w, go) =>
        {
            PlayerSkillBase skill = (PlayerSkillBase)AddNamed(w, go, name, typeof(PlayerSkillBase));
            w.Add<Rigidbody>(go).isKinematic = true;
            if (skill is WuZangSkill3 || skill is WanJinYouSkill3)
            {
                // Projectiles launched in turn: each has a hit box and a child effect (GetChild(0)).
                Transform[] moveObjs = new Transform[3];
                for (int i = 0; i < moveObjs.Length; i++)
                {
                    GameObject shot = w.Obj("moveObj" + i, go.transform);
                    w.Box(shot, Vector3.zero, new Vector3(3f, 6f, 4f), true);
                    w.Child<ParticleSystem>(shot.transform, "PS");
                    moveObjs[i] = shot.transform;
                }
                if (skill is WuZangSkill3)
                {
                    ((WuZangSkill3)skill).moveObjs = moveObjs;
                }
                else
                {
                    ((WanJinYouSkill3)skill).moveObjs = moveObjs;
                }
            }
            else if (skill is QiaoQiaoSkill3)
            {
                // Two waves sweeping out on each side.
                QiaoQiaoSkill3 waves = (QiaoQiaoSkill3)skill;
                waves.leftObj = w.Obj("leftObj", go.transform).transform;
                waves.rightObj = w.Obj("rightObj", go.transform).transform;
                w.Box(waves.leftObj.gameObject, Vector3.zero, new Vector3(3f, 6f, 4f), true);
                w.Box(waves.rightObj.gameObject, Vector3.zero, new Vector3(3f, 6f, 4f), true);
                waves.leftPS = w.Child<ParticleSystem>(waves.leftObj, "leftPS");
                waves.rightPS = w.Child<ParticleSystem>(waves.rightObj, "rightPS");
            }
            else if (skill is HuaXiaoLeiSkill2)
            {
                SphereCollider sphere = w.Add<SphereCollider>(go);
                sphere.radius = 8f;
                sphere.isTrigger = true;
            }
            else if (skill is BaoQiangSkill2 || skill is WuZangSkill1 || skill is WanJinYouSkill1 || skill is QiaoQiaoSkill2)
            {
                // Area skills: a wide field around (or ahead of) the skill's spot.
                w.Box(go, Vector3.zero, new Vector3(12f, 6f, 4f), true);
            }
            else if (!(skill is WanJinYouSkill2))
            {
                // Flying strikes (WanJinYouSkill2 finds its targets with a ray instead).
                w.Box(go, Vector3.zero, new Vector3(3f, 6f, 4f), true);
            }
        });
    }

    static void Particle(HashSet<string> names, string pool, string name)
    {
        Make(names, pool, name, (w, go) => w.Add<ParticleSystem>(go));
    }

    // A prop or trap: its class, and a child trigger tagged Item that the hero's body touches.
    static void Item(HashSet<string> names, string name)
    {
        Make(names, "ItemPool", name, (w, go) =>
        {
            ItemBase item = (ItemBase)AddNamed(w, go, name, typeof(ItemBase));
            GameObject touch = w.Obj("ItemCollider", go.transform);
            w.Box(touch, new Vector3(0f, 1f, 0f), new Vector3(1.5f, 2f, 2f), true, "Item");
            w.Child<MeshRenderer>(go.transform, "Model", 0f, 1f, 0f);
            if (item is PropObs)
            {
                ((PropObs)item).getEffectName = GetItemEffect;
            }
            if (item is KnifeObs)
            {
                // The knife's own trigger, which cuts the zombies that walk into it; its timing as the inspector sets it.
                w.Box(go, new Vector3(0f, 1f, 0f), new Vector3(1.5f, 2f, 2f), true);
                ((KnifeObs)item).moveDelayTime = 1f;
                ((KnifeObs)item).moveUseTime = 0.5f;
            }
            if (item is NailObs)
            {
                // The spikes and the Item trigger rise together by 2.2, from under the road into the hero's body.
                touch.transform.localPosition = new Vector3(0f, -2.2f, 0f);
                ((NailObs)item).moveCollider = touch.transform;
                ((NailObs)item).moveTrans = w.Obj("Spikes", go.transform, 0f, -2.2f).transform;
            }
        });
    }

    // A zombie: ZombieObs and the Rigidbody it is knocked back with; the hit volume is a child tagged ZombieBeAttack.
    static void Zombie(HashSet<string> names, string name)
    {
        Make(names, "ItemPool", name, (w, go) =>
        {
            w.Add<ZombieObs>(go);
            w.Add<Rigidbody>(go).drag = 5f;
            GameObject body = w.Obj("BeAttack", go.transform);
            w.Box(body, new Vector3(0f, 1.5f, 0f), new Vector3(1.5f, 3f, 2f), true, "ZombieBeAttack");
            w.Child<SkinnedMeshRenderer>(go.transform, "Model", 0f, 1.5f, 0f);
        });
    }

    // A section's road group: RoadGroup.Init places the ends and the three tagged triggers by the length.
    static void RoadGroup(HashSet<string> names, string name)
    {
        Make(names, "ItemPool", name, (w, go) =>
        {
            RoadGroup group = w.Add<RoadGroup>(go);
            group.StartPostion = w.Obj("StartPostion", go.transform).transform;
            group.EndPostion = w.Obj("EndPostion", go.transform, RoadLength).transform;
            group.EnterCollider = Gate(w, go, "EnterCollider", "RoadGroupStart");
            group.LeaveCollider = Gate(w, go, "LeaveCollider", "RoadGroupEnd");
            group.CenterCollider = Gate(w, go, "CenterCollider", "RoadGroupCenter");
        });
    }

    // A ground or middle road segment centred on its root, with its tagged trigger ends.
    static void Road(HashSet<string> names, string name, string startTag, string endTag)
    {
        Make(names, "RoadPool", name, (w, go) =>
        {
            Road road = w.Add<Road>(go);
            road.StartPostion = w.Obj("StartPostion", go.transform, -RoadLength / 2f).transform;
            road.EndPostion = w.Obj("EndPostion", go.transform, RoadLength / 2f).transform;
            road.EnterCollider = Gate(w, go, "EnterCollider", startTag);
            road.LeaveCollider = Gate(w, go, "LeaveCollider", endTag);
            road.CenterCollider = w.Obj("CenterCollider", go.transform).transform;
            w.Child<MeshRenderer>(go.transform, "Ground");
        });
    }

    // A thin upright trigger across the road that the hero walks through.
    static Transform Gate(Wiring w, GameObject road, string name, string tag)
    {
        GameObject gate = w.Obj(name, road.transform);
        w.Box(gate, new Vector3(0f, 2f, 0f), new Vector3(1f, 10f, 10f), true, tag);
        return gate.transform;
    }

    // The UI-space drop effects DropItemManage spawns by name.
    static void DropItems(HashSet<string> names)
    {
        Make(names, "DropItemPool", "PowerPS", (w, go) => { w.Add<DropPower>(go); w.Add<ParticleSystem>(go); });
        Make(names, "DropItemPool", "DropItem", (w, go) => w.Add<DropItem>(go));
        Make(names, "DropItemPool", "HurtShowItem", (w, go) => w.Add<HurtShowItem>(go));
        Make(names, "DropItemPool", "ShowLabel", (w, go) => w.Add<ShowLabel>(go).coutText = w.Add<EasyFontTextMesh>(go));
        Make(names, "DropItemPool", "MissionTextItem", (w, go) => w.Add<MissionTextItem>(go));
        Make(names, "DropItemPool", "ViolentText", (w, go) => { w.Add<DropText>(go); w.Add<tk2dSprite>(go).SetSprite("violent_text"); });
    }
}
