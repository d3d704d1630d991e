/*
 * Xunit tests that drive the game's start screens through Driver, each from a fresh temporary data
 * folder. They cover the main menu, options written to Settings.cfg and read back by a later
 * Program.Start, the class, name and difficulty steps into a new game, quitting from the input
 * loop of Program.Main, and a broken settings file. A second Program.Start in a test restarts on
 * the same data folder, so files written earlier are read again.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start: main menu, settings, a new game up to MapEngine.NewGame, and quit.</summary>
public class StartTests
{
	[Fact]
	public void MainMenuShowsTheVersionAndItsButtons()
	{
		Driver.Start();
		string screen = Driver.Do("show");
		Assert.Contains("版本1.27", screen);
		foreach (string b in new[] { "Ptr_NewBtn", "Ptr_LoadBtn", "Ptr_OptionsBtn", "Ptr_QuitBtn" })
			Assert.Contains("[MainMenuWindow/" + b + "]", screen);
	}

	[Fact]
	public void SettingsChangedInOptionsAreWrittenOnCloseAndReadAtTheNextStart()
	{
		Driver.Start();
		Driver.Do("O");
		// Save and Load are hidden here, and their keys do nothing.
		Driver.Do("S");
		Driver.Do("L");
		// Neither S nor L opened the saves window from the options screen.
		Assert.False(Scene.Get<MapEngine>().Window_Saves.activeSelf);
		Driver.Do("click SettingsWindow/MusicUp");
		Driver.Do("click SettingsWindow/SpeedDown");
		Assert.Contains("显示FPS开启！", Driver.Do("click SettingsWindow/Ptr_FPSBtn"));
		Assert.Contains("版本1.27", Driver.Do("Escape"));

		string json = File.ReadAllText(Path.Combine(Driver.DataPath, "Settings.cfg"));
		Assert.Contains("\"showFPS\":true", json);

		Program.Start();
		SettingsWindow.GameSettingsClass s = Scene.Get<SettingsWindow>().Settings;
		// Worked numbers: the default music volume of 0.1 plus one MusicUp click gives 0.11; the
		// assertions compare to four decimal places.
		Assert.Equal(0.11f, s.musicvolume, 4);
		Assert.Equal(0.29f, s.speed, 4);
		// Sound volume was not touched, so it keeps its value of 0.5.
		Assert.Equal(0.5f, s.soundvolume, 4);
		Assert.True(Scene.Get<GameEngine>().Ptr_FPS.activeSelf);
		Assert.Contains("11", Driver.Do("O"));
	}

	[Fact]
	public void NewGameStepsThroughClassNameAndDifficultyIntoNewGame()
	{
		Driver.Start();
		Driver.Do("N");
		// Prev at the first class stays there (no wrap-around).
		Assert.Contains("士兵", Driver.Do("click ClassSelectWindow/Ptr_PrefBtn"));
		Driver.Do("D");
		Assert.Contains("忍者", Driver.Do("click ClassSelectWindow/Ptr_NextBtn"));
		Assert.Contains("忍者", Driver.Do("click ClassSelectWindow/Ptr_Done"));
		// 忍者 has two letters; the third Backspace meets the empty text and leaves it.
		foreach (string key in new[] { "Backspace", "Backspace", "Backspace", "Z", "CapsLock", "E" }) Driver.Do(key);
		// After CapsLock the letters come out lower case, and the on-screen key completes the name
		// "Zed".
		Assert.Contains("Zed", Driver.Do("click KeyboardWindow/Ptr_Keyboard/Key - 3"));
		Driver.Do("click KeyboardWindow/OK_Btn");
		// H picks the hard difficulty, which the last assertion checks.
		Driver.Do("H");

		MapEngine me = Scene.Get<MapEngine>();
		UnitClass hero = Assert.Single(me.SaveData.PlayerParty.members);
		Assert.Equal("Zed", hero.name);
		Assert.Equal(me.UnitTemplates.FindClass("忍者"), hero.unitclass);
		Assert.Equal(DifficultyWindow.DIFFICULTY_HARD, me.SaveData.difficulty);
	}

	[Fact]
	public void QuitEndsThePlayerLoop()
	{
		Driver.Start();
		TextReader stdin = Console.In;
		TextWriter stdout = Console.Out;
		Console.SetIn(new StringReader("Q\nO\n"));
		Console.SetOut(new StringWriter());
		// The finally block puts the real console back even if Main throws, so later tests still
		// see it.
		try { Program.Main(); }
		finally { Console.SetIn(stdin); Console.SetOut(stdout); }

		Assert.True(Application.quitRequested);
		// The O after Q is never read: the settings stay closed.
		Assert.False(Scene.Get<SettingsWindow>().gameObject.activeSelf);
	}

	[Fact]
	public void ABrokenSettingsFileGivesTheDefaults()
	{
		Driver.Start();
		// Truncated JSON cannot be parsed, so the next start has to fall back to the defaults.
		File.WriteAllText(Path.Combine(Driver.DataPath, "Settings.cfg"), "{\"musicvolume\":");
		Program.Start();
		SettingsWindow.GameSettingsClass s = Scene.Get<SettingsWindow>().Settings;
		Assert.Equal(0.1f, s.musicvolume);
		Assert.True(s.unitflipANIM);
	}
}
