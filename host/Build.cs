/*
 * Creates scene objects and game data the way the editor would set them up: named GameObjects
 * under an optional parent, components on them, texts, images, buttons, blank sprites and clips,
 * and the case and weapon lists. Obj is the base that Add, Panel, Text, Image and Button all go
 * through. Set writes fields that have no public setter by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Helpers that build scene objects as the editor would: named objects, texts, images, buttons,
/// hidden panels, blank art and the game's data.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Object parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // The parent may be a GameObject or any component on one; anything else, null included,
        // leaves the object at the scene root.
        var holder = parent as GameObject ?? (parent as Component)?.gameObject;
        // Passing false keeps the new object's local position, rotation and scale rather than its
        // world ones.
        if (holder != null) go.transform.SetParent(holder.transform, false);
        // Panel passes false here, so a panel's Awake-time children exist but stay hidden until it
        // is shown.
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Object parent = null, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>A hidden child, as a panel is before it is shown.</summary>
    public static Transform Panel(Component owner, string name = "Panel") { return Obj(owner.name + name, owner, false).transform; }

    public static TextMeshProUGUI Text(string name, Object parent, string text = "")
    {
        var t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    public static Image Image(string name, Object parent) { return Add<Image>(name, parent); }

    public static Button Button(string name, Object parent, UnityAction action)
    {
        var b = Add<Button>(name, parent);
        if (action != null) b.onClick.AddListener(action);
        return b;
    }

    public static Sprite Sprite(string name) { return new Sprite { name = name }; }

    public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    public static SfxManager.SfxSound Sound(string name)
    {
        return new SfxManager.SfxSound { Clip = Clip(name), Description = name, RandomizePitch = true, RandomizeVolume = true };
    }

    /// <summary>Sets a serialized field that the script keeps private.</summary>
    public static void Set(object target, string field, object value)
    {
        // GetField returns null for an unknown name, so a misspelt field ends in a
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    public static readonly string[] CaseNames = { "Pistols", "SMGs", "Rifles", "Snipers", "Knives", "Premium 1", "Premium 2", "Premium 3", "Premium 4" };

    public const int WeaponsPerCase = 16;

    public static List<CaseData> Cases()
    {
        // A case's id is its index in CaseNames, and its weapons are ids id*16 to id*16+15;
        // "Rifles" (id 2) holds weapons 32 to 47.
        return CaseNames.Select((name, id) => new CaseData(id)
        {
            Name = name,
            Image = Sprite(name + " case"),
            Seconds = 10,
            Weapons = Enumerable.Range(0, WeaponsPerCase).Select(tier => id * WeaponsPerCase + tier).ToList()
        }).ToList();
    }

    public static List<WeaponData> Weapons()
    {
        // There are 9*16 = 144 weapons. Id 35 is case 35/16 = 2, tier 35%16 = 3, so it is "Rifles
        // 4" with "Skin 4". Rarity is tier*7/16 in integer division: tiers 0 to 2 give 0, tier 3
        // gives 1, and tier 15 gives 105/16 = 6.
        return Enumerable.Range(0, CaseNames.Length * WeaponsPerCase).Select(id => new WeaponData(id)
        {
            WeaponName = CaseNames[id / WeaponsPerCase] + " " + (id % WeaponsPerCase + 1),
            SkinName = "Skin " + (id % WeaponsPerCase + 1),
            Rarity = (Rarity)(id % WeaponsPerCase * 7 / WeaponsPerCase),
            Image = Sprite("Weapon " + id)
        }).ToList();
    }

    /// <summary>
    /// Builds one value per tier, 0 to 15, in order.
    /// </summary>
    public static List<T> Tiers<T>(Func<int, T> value) { return Enumerable.Range(0, WeaponsPerCase).Select(value).ToList(); }
}
