using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class SaveTests : TestGame
{
    [Fact]
    public void CaseSaveRoundTripsThroughBytes()
    {
        var save = new SaveManager.CaseSave { Money = 12.5, Level = 3, MaxWeaponTier = 4, ShopItemLevels = new List<int> { 0, 2 } };
        save.Weapons.Add(new SaveManager.WeaponSave(4, 7));
        save.Boxes.Add(new SaveManager.BoxSave(1, 2, true));
        save.Achievements = new List<Achievement> { new Achievement("Rank", "Achieve {0} Rank", new[] { 10, 15, 20 }, new double[] { 1, 2, 3 }, AchievementType.RankLevel) { Level = 2 } };
        var manager = UnityEngine.Object.FindObjectOfType<GlobalManager>().gameObject.AddComponent<SaveManager>();

        var back = manager.CaseFromBytes(manager.CaseToBytes(save));

        Assert.Equal((12.5, 3, 4), (back.Money, back.Level, back.MaxWeaponTier));
        Assert.Equal((4, 7), (back.Weapons[0].Tier, back.Weapons[0].TileNumber));
        Assert.True(back.Boxes[0].IsMysteryBox);
        Assert.Equal(new List<int> { 0, 2 }, back.ShopItemLevels);
        Assert.Equal(2, back.Achievements[0].Level);
    }

    [Fact]
    public void SaveDataNamingAForeignTypeIsRefused()
    {
        var manager = UnityEngine.Object.FindObjectOfType<GlobalManager>().gameObject.AddComponent<SaveManager>();
        var stream = new MemoryStream();
#pragma warning disable SYSLIB0011
        new BinaryFormatter().Serialize(stream, new System.Collections.ArrayList { 1 });
#pragma warning restore SYSLIB0011

        Assert.Throws<SerializationException>(() => manager.CaseFromBytes(stream.ToArray()));
    }
}
