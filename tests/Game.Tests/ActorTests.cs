/*
 * Builds a throwaway project on disk with an item table, a bone prefab and two cloth bundles,
 * starts the engine host on it, and loads a player role from an order that wears item 101. Once
 * the loader finishes, the test tries on item 202. It then checks that both items are worn, that
 * the dress's bundle is recorded and that its mesh sits under the body.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using RoleCreation;
using UnityEngine;
using Xunit;

/// <summary>
/// The xUnit collection keeps this class from running in parallel with other classes of the same
/// collection, which also use the static EngineHost.
/// </summary>
[Collection("EngineHost")]
public class ActorTests
{
    // A cloth bundle: the marker file GameFileUtil finds, and the folder holding its model prefab.
    static void WriteCloth(string resources, string name)
    {
        // The marker sits beside the folder, not inside it. For hair_1 the files are
        // Materials/hair_1.clh and Materials/hair_1/hair_1.prefab, and the prefab's one child,
        // hair_1_mesh, carries the SkinnedMeshRenderer.
        string dir = Path.Combine(resources, "AssetBundles", "Materials", name);
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + ".clh", string.Empty);
        File.WriteAllText(Path.Combine(dir, name + ".prefab"),
            "{\"name\":\"" + name + "\",\"children\":[{\"name\":\"" + name + "_mesh\",\"components\":[{\"type\":\"SkinnedMeshRenderer\"}]}]}");
    }

    /// <summary>
    /// Drives a coroutine by hand, advancing the engine 0.03 s after each step. The 200-step cap (6
    /// s of engine time) ends a coroutine that never finishes instead of hanging the test.
    /// </summary>
    static void Run(IEnumerator itor)
    {
        for (int i = 0; i < 200 && itor.MoveNext(); i++)
        {
            EngineHost.Step(0.03f);
        }
    }

    [Fact]
    public void ActorDressedWithTwoItemIdsHoldsThoseItems()
    {
        // Two items in the table, 101 of type Hair and 202 of type Dress, whose icon names match
        // the cloth bundles written below; the default equipment table is left empty.
        string root = TestProject.Init(new string[0],
            "ItemDB", TestProject.Table("ItemDB", "\"items\":[{\"id\":101,\"name\":\"Hair\",\"icoName\":\"hair_1\",\"type\":\"Hair\"},{\"id\":202,\"name\":\"Dress\",\"icoName\":\"dress_1\",\"type\":\"Dress\"}]"),
            "DefaultEquipDB", TestProject.Table("DefaultEquipDB", "\"DefaultCloths\":[]"));
        string resources = Path.Combine(root, "Assets", "Resources");
        Directory.CreateDirectory(Path.Combine(resources, "Bones"));
        File.WriteAllText(Path.Combine(resources, "Bones", "girl_bones.prefab"),
            "{\"name\":\"girl_bones\",\"components\":[{\"type\":\"ModelConfig\"}],\"children\":[{\"name\":\"Bip01\"}]}");
        WriteCloth(resources, "hair_1");
        WriteCloth(resources, "dress_1");
        // The cloth bundles are read from the storage folder, here the resources themselves.
        EngineHost.PersistentDataPath = resources;
        EngineHost.Init(root);
        RoleFactoryDB factoryDB = new GameObject("RoleFactoryDB").AddComponent<RoleFactoryDB>();
        // Registers one dressable Player config, naming the girl_bones prefab written above with
        // its ModelConfig component and Bip01 child.
        factoryDB.BoneConfigs.Add(new RoleConfig() { Type = CharacterType.Player, BoneName = "girl_bones", CanDressUp = true });

        CharacterOrder order = new CharacterOrder();
        order.RoleName = "girl";
        order.RoleType = RoleType.Assemble;
        order.Sex = SexType.Female;
        order.actorType = CharacterType.Player;
        // Only the hair is in the order; the dress comes later through TryOnCloth.
        order.TranslateCloths(new List<int>() { 101 });
        RoleLoader loader = RoleManager.Instance.CreateRole(order);
        // Same bounded stepping as Run, applied to the loader.
        for (int i = 0; i < 200 && loader.MoveNext(); i++)
        {
            EngineHost.Step(0.03f);
        }
        Actor actor = loader.GetRole as Actor;
        Assert.NotNull(actor);
        Assert.Equal("hair_1.clh", actor.DressUp.CurDressInfo[ItemType.Hair]);

        actor.InitCloths();
        Run(actor.TryOnCloth(new FittingItemInfo(202)));
        // Trying on the dress leaves the hair from the order in place.
        Assert.Equal(101, actor.GetCurCloth(ItemType.Hair).itemid);
        Assert.Equal(202, actor.GetCurCloth(ItemType.Dress).itemid);
        Assert.Equal("dress_1.clh", actor.DressUp.CurDressInfo[ItemType.Dress]);
        // The worn parts hang on the body's skeleton.
        Assert.NotNull(actor.Body.transform.FindDeepChild("dress_1_mesh"));
    }
}
