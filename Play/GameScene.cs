using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part of the scene: one object per scene component the scripts expect, the tagged
/// objects they look up, the prefab templates and the inspector values that a blank placeholder
/// cannot give. Then Awake, Start and frames.
/// </summary>
public static class GameScene
{
    private static readonly Dictionary<Type, Component> sceneComponents = new Dictionary<Type, Component>();

    /// <summary>Every class whose Awake sets its static instance.</summary>
    public static IEnumerable<Type> SceneTypes()
    {
        return typeof(GlobalDic).Assembly.GetTypes()
            .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract
                && t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == t))
            .OrderBy(t => t == typeof(GlobalDic) ? 0 : 1).ThenBy(t => t.Name, StringComparer.Ordinal);
    }

    public static void Build(string dataFolder)
    {
        Engine.Reset();
        sceneComponents.Clear();
        Application.persistentDataPath = dataFolder;
        Engine.resolveField = type => sceneComponents.TryGetValue(type, out Component c) ? c : null;

        GameObject root = new GameObject("Scene");
        root.SetActive(false);
        foreach (Type type in SceneTypes())
        {
            GameObject go = new GameObject(type.Name);
            go.transform.SetParent(root.transform);
            sceneComponents[type] = go.AddComponent(type);
        }
        foreach (string tag in new[] { "UICame", "BuffLayout", "LifeBarControl" })
        {
            GameObject go = new GameObject(tag);
            go.tag = tag;
            go.transform.SetParent(root.transform);
            if (tag == "UICame")
            {
                go.AddComponent<Camera>();
            }
        }
        Templates();
        Inspector();
        root.SetActive(true);
        Engine.RunUntilIdle();
    }

    private static T Scene<T>() where T : Component
    {
        return (T)sceneComponents[typeof(T)];
    }

    /// <summary>A child object of the scene component carrying T, as the scene held it.</summary>
    private static T Child<T>(Component parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    private static List<T> Rows<T>(Component parent, string name, int count) where T : Component
    {
        return Enumerable.Range(0, count).Select(i => Child<T>(parent, name + i)).ToList();
    }

    /// <summary>What the prefabs under Resources/Prefabs were, where a blank object is not enough.</summary>
    private static void Templates()
    {
        GameObject hero = Resources.NewTemplate("herobust_zhangliang");
        hero.AddComponent<Hero>().donghuatype = 1;
        Resources.Register("Prefabs/HeroModel/herobust_zhangliang", hero);
        GameObject tile = Resources.NewTemplate("reference");
        tile.AddComponent<Item>();
        tile.AddComponent<BoxCollider>();
        Scene<ItemManager>().reference = tile;
        // The hero model's own collider (Hero.collider), which meets the tiles' triggers
        hero.GetComponent<Hero>().collider = hero.AddComponent<CapsuleCollider>();
    }

    /// <summary>The inspector values the code depends on: list sizes and fixed indexes.</summary>
    private static void Inspector()
    {
        BattelManager battel = Scene<BattelManager>();
        battel.reduceblood = Rows<BloodEffect>(battel, "reduceblood", 6);
        battel.addblood = Rows<BloodEffect>(battel, "addblood", 6);
        battel.position = Rows<Transform>(battel, "position", 4).Select(t => t.gameObject).ToList();
        Scene<BuffProShop>().list = Rows<ShopPropItem>(Scene<BuffProShop>(), "item", 8);
        Scene<CardShop>().list = Rows<ShopCard>(Scene<CardShop>(), "card", 8);
        Scene<RewardPanel>().RewardItemList = Rows<RewardItem>(Scene<RewardPanel>(), "reward", 3);
        Scene<PanelManager>().KeyWordsItemlist = Rows<KeyWordsItem>(Scene<PanelManager>(), "keyword", 10);
        Scene<CardKeyPanel>().Items = Rows<KeyWordsItem>(Scene<CardKeyPanel>(), "keyword", 10);
        PropPanelManager props = Scene<PropPanelManager>();
        props.daoju1 = Child<PropItem>(props, "daoju1");
        props.daoju2 = Child<PropItem>(props, "daoju2");
        props.daoju3 = Child<PropItem>(props, "daoju3");
        props.daoju1.index = 1;
        props.daoju2.index = 2;
        props.daoju3.index = 3;
        // AudioManager.Awake restores the sound settings through PanelManager, so it wakes after it
        Scene<AudioManager>().transform.SetParent(Scene<AudioManager>().transform.parent);
        // The monster browser's models, hidden until shown
        CreatMonster creat = Scene<CreatMonster>();
        creat.ChooseMonster = JsonIO.MonsterInformationDic(((TextAsset)Resources.Load("Config/MonsterAIConfig")).text).Values.Select(m => Child<Monster>(creat, m.MonsterCode)).ToList();
        creat.ChooseMonster.ForEach(m => m.gameObject.SetActive(false));
        // The big encounter's three offer rows inside the encounter panel; the hint button
        MainEventPanel main = Scene<MainEventPanel>();
        main.JiYuanPanel = new GameObject("JiYuanPanel");
        main.JiYuanPanel.transform.SetParent(main.transform);
        main.jiangshanglist = Rows<JiYuan_JiangShangItem>(main.JiYuanPanel.transform, "jiangshang", 3);
        Child<XiaoTiShi>(main, "XiaoTiShi");
        // The sound a played card makes
        Scene<AudioManager>().Card_Clip = new AudioClip();
    }
}
