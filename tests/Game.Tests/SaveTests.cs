using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Saving from the settings in the game and loading from there and from the main menu (SaveWindowClass).</summary>
public class SaveTests
{
	/// <summary>The settings of the game: the hero's unit window, then its settings button.</summary>
	static void OpenSettings()
	{
		Driver.Do("click PlayerUnitPanelClass/队员 -0");
		Driver.Do("click UnitWindow/Ptr_Settings_Btn");
	}

	/// <summary>Frames until the loading events are over and the map is back.</summary>
	static void WaitForMap(MapEngine me)
	{
		for (int i = 0; i < 200 && (me.ThereAreEvents() || !me.Window_Map.activeSelf); i++) Driver.Do("wait 0.05");
	}

	static (int, int, int) At(MapEngine me)
	{
		Coords p = me.SaveData.PlayerParty.GetMapPos();
		return (me.SaveData.currentmap, p.x, p.y);
	}

	/// <summary>Every field under o, public or not, serialized or not, as path=value lines; a Unity object by its name and
	/// whether it is shown.</summary>
	static void Describe(object o, string path, List<string> lines, HashSet<object> seen)
	{
		Type t = o?.GetType();
		if (o == null || t.IsPrimitive || t.IsEnum || o is string) { lines.Add(path + "=" + (o ?? "null")); return; }
		if (o is UnityEngine.Object u) { lines.Add(path + "=" + u.name + (u is GameObject g && g.activeSelf ? " shown" : "")); return; }
		if (!t.IsValueType && !seen.Add(o)) { lines.Add(path + "=seen"); return; }
		if (o is IEnumerable e)
		{
			int i = 0;
			foreach (object x in e) Describe(x, path + "[" + i++ + "]", lines, seen);
			lines.Add(path + ".Count=" + i);
			return;
		}
		for (; t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				Describe(f.GetValue(o), path + "." + f.Name, lines, seen);
	}

	/// <summary>The whole save data as lines, but for the animation clocks, which run on with the frames.</summary>
	static List<string> Describe(MapEngine me)
	{
		var lines = new List<string>();
		Describe(me.SaveData, "SaveData", lines, new HashSet<object>(ReferenceEqualityComparer.Instance));
		lines.RemoveAll(l => l.Contains("Timer="));
		return lines;
	}

	[Fact]
	public void SavedFromTheSettingsTheGameGoesOnFromThereWhenLoadedFromTheSettingsOrTheMainMenu()
	{
		MapEngine me = Driver.NewGame();
		// Off their defaults: gold, a finished quest, a locked shop, a hurt hero, a step from the arrival tile.
		me.SaveData.Gold.Give(1234, 0);
		me.SaveData.Quests.Table[1].completed = true;
		me.SaveData.Shops.ShopList[4].doorislocked = true;
		me.SaveData.PlayerParty.members[0].Damage(0, 0, 3, true, false, false);
		Driver.Do("RightArrow");
		Driver.Do("wait 1");
		var saved = At(me);
		OpenSettings();
		Driver.Do("click SettingsWindow/Ptr_SaveBtn");
		Assert.Contains("Save 1", Driver.Do("click SaveWindowClass/Slot1"));
		Driver.Do("Backspace");
		Driver.Do("A");
		List<string> fields = Describe(me);
		Driver.Do("Return");
		string screen = Driver.Do("wait 0.1");
		Assert.Contains("保存成功", screen);
		Assert.Contains("Save A", screen);
		byte[] file = File.ReadAllBytes(Path.Combine(Driver.DataPath, "Saves", "MQSave1.sav"));
		Assert.Equal(127, BitConverter.ToInt32(file, 0));

		// Saves window, settings, unit window: back on the map, which goes on (north to map 6).
		foreach (string key in new[] { "Escape", "Escape", "Escape", "LeftArrow", "wait 1", "UpArrow", "wait 1" }) Driver.Do(key);
		Assert.Equal(6, me.SaveData.currentmap);
		me.SaveData.PlayerParty.members[0].name = "Other";

		OpenSettings();
		Driver.Do("L");
		Assert.Contains("载入失败！", Driver.Do("Alpha2"));
		Driver.Do("Alpha1");
		WaitForMap(me);
		Assert.Equal(saved, At(me));
		// Every field of the save data comes back, and the map graphics with it.
		List<string> loaded = Describe(me);
		for (int i = 0; i < Math.Min(fields.Count, loaded.Count); i++) Assert.Equal(fields[i], loaded[i]);
		Assert.Equal(fields.Count, loaded.Count);
		Driver.Do("RightArrow");
		Driver.Do("wait 1");
		Assert.NotEqual(saved, At(me));

		// The next run of the game, from its main menu.
		Program.Start();
		me = Scene.Get<MapEngine>();
		Driver.Do("L");
		Driver.Do("Alpha1");
		WaitForMap(me);
		Assert.Equal(saved, At(me));
		Assert.Equal(2, me.SaveData.PlayerParty.members.Count);
		Assert.True(me.SaveData.PlayerParty.Ptr_MapGraphic.activeSelf);
	}

	[Fact]
	public void ASaveThatCannotBeWrittenOrASlotOfAnotherVersionOrOfOtherDataFailsAndTheGameStaysAsItWas()
	{
		MapEngine me = Driver.NewGame();
		var at = At(me);
		Directory.CreateDirectory(Path.Combine(Driver.DataPath, "Saves", "MQSave1.sav"));
		byte[] header = new byte[74];
		BitConverter.GetBytes(126).CopyTo(header, 0);
		File.WriteAllBytes(Path.Combine(Driver.DataPath, "Saves", "MQSave2.sav"), header);
		// Slot 3: this version's header, then something other than a game's save data.
		var other = new MemoryStream();
		BitConverter.GetBytes(127).CopyTo(header, 0);
		other.Write(header);
		new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(other, new Version(1, 0));
		File.WriteAllBytes(Path.Combine(Driver.DataPath, "Saves", "MQSave3.sav"), other.ToArray());

		OpenSettings();
		Driver.Do("S");
		Driver.Do("Alpha1");
		Driver.Do("Return");
		Assert.Contains("保存失败！", Driver.Do("wait 0.1"));
		Driver.Do("Escape");
		Driver.Do("L");
		Driver.Do("Alpha2");
		Assert.Contains("载入失败！Incompatable Save File Versions: v126 VS v127", Driver.Do("wait 0.1"));
		Driver.Do("Alpha3");
		Assert.Contains("载入失败！System.Runtime.Serialization.SerializationException: Not a save data type: System.Version", Driver.Do("wait 0.1"));
		Driver.Do("Escape");
		Assert.Equal(at, At(me));
		Assert.True(me.SaveData.PlayerParty.Ptr_MapGraphic.activeSelf);
	}
}
