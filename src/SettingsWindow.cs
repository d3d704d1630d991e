/*
 * Runs the in-game settings panel: it shows and edits a serializable GameSettingsClass, applies
 * its values to audio, frame display and vsync, and saves it as JSON when the panel closes. Load
 * fills the widgets from Settings and stores the close callback, so it must run before Close.
 * Slider and toggle handlers write into Settings at once, and SaveSettings writes the file only
 * from Close. Save, load and quit are handed to the save window and the yes/no window, each with a
 * callback back into this class.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SettingsWindow : MonoBehaviour
{
	public delegate void Ptr_CloseFunc();

	/// <summary>
	/// Holds the persisted options, with the field initializers as defaults, which are also used
	/// when the file cannot be read.
	/// </summary>
	[Serializable]
	public class GameSettingsClass
	{
		public bool Vsync;

		public bool showFPS;

		public float musicvolume = 0.1f;

		public float soundvolume = 0.5f;

		public float speed = 0.3f;

		public bool unitflipANIM = true;
	}

	public GameObject Ptr_GameEngineObj;

	public GameObject Ptr_MapEngineObj;

	public GameObject Ptr_MusicSlider;

	public GameObject Ptr_SoundSlider;

	public GameObject Ptr_SpeedSlider;

	public GameObject Ptr_MusicText;

	public GameObject Ptr_SoundText;

	public GameObject Ptr_SpeedText;

	public GameObject Ptr_SaveBtn;

	public GameObject Ptr_LoadBtn;

	public GameObject Ptr_QuitBtn;

	public GameObject Ptr_ExitBtn;

	public GameObject Ptr_FPSBtn;

	public GameObject Ptr_VSyncBtn;

	public GameObject Ptr_AnimBtn;

	public GameObject Ptr_Difficulty;

	public GameObject Ptr_FPS30_Btn;

	public GameObject Ptr_FPS60_Btn;

	public GameObject Ptr_FPSNeg_Btn;

	private Ptr_CloseFunc Ptr_Close;

	public GameSettingsClass Settings;

	/// <summary>
	/// Buttons shown here are later checked again by Update and the action methods, so hiding one
	/// also blocks its keyboard shortcut. Any difficulty other than 1 to 4 keeps the initial label.
	/// </summary>
	public void Load(Ptr_CloseFunc Ptr_C, bool saveenabled, bool loadenabled, bool canquittomainmenu, bool showdifficulty)
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("新界面", "Settings Screen", string.Empty, 0L);
		Ptr_SaveBtn.SetActive(saveenabled);
		Ptr_LoadBtn.SetActive(loadenabled);
		Ptr_QuitBtn.SetActive(canquittomainmenu);
		Ptr_MusicSlider.GetComponent<Scrollbar>().value = Settings.musicvolume;
		Ptr_SoundSlider.GetComponent<Scrollbar>().value = Settings.soundvolume;
		Ptr_SpeedSlider.GetComponent<Scrollbar>().value = Settings.speed;
		// Shown values are truncated percentages, e.g. the default 0.1 gives 10.
		Ptr_MusicText.GetComponent<Text>().text = ((int)(Settings.musicvolume * 100f)).ToString();
		Ptr_SoundText.GetComponent<Text>().text = ((int)(Settings.soundvolume * 100f)).ToString();
		Ptr_SpeedText.GetComponent<Text>().text = ((int)(Settings.speed * 100f)).ToString();
		Ptr_Close = Ptr_C;
		string text = "普通";
		switch (Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.difficulty)
		{
		case 1:
			text = "简单";
			break;
		case 2:
			text = "中等";
			break;
		case 3:
			text = "困难";
			break;
		case 4:
			text = "极端";
			break;
		}
		Ptr_Difficulty.GetComponent<Text>().text = "难度：" + text;
		Ptr_Difficulty.SetActive(showdifficulty);
		// The frame-cap buttons always start hidden; nothing in this class shows them again.
		Ptr_FPS30_Btn.SetActive(false);
		Ptr_FPS60_Btn.SetActive(false);
		Ptr_FPSNeg_Btn.SetActive(false);
	}

	/// <summary>
	/// Shortcuts work only while the exit button is active and interactable. Each branch returns,
	/// so at most one action runs per frame.
	/// </summary>
	private void Update()
	{
		if (!Ptr_ExitBtn.activeSelf || !Ptr_ExitBtn.GetComponent<Button>().enabled)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
		{
			Close();
			return;
		}
		if (Input.GetKeyDown(KeyCode.Q))
		{
			QuitToMainMenu();
			return;
		}
		if (Input.GetKeyDown(KeyCode.S))
		{
			SaveGame();
			return;
		}
		if (Input.GetKeyDown(KeyCode.L))
		{
			LoadGame();
		}
	}

	/// <summary>
	/// Close works only while the exit button is interactable. It writes the current Settings to
	/// disk before calling the callback stored by Load.
	/// </summary>
	public void Close()
	{
		if (Ptr_ExitBtn.GetComponent<Button>().enabled)
		{
			SaveSettings();
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
			Ptr_Close();
		}
	}

	/// <summary>
	/// On desktop the name is relative, so the file goes in the working directory. Other devices
	/// use the game's write directory.
	/// </summary>
	public static string GetFileName()
	{
		string text = UsefulFunctions.GetWriteDirectory() + "/Settings.cfg";
		if (SystemInfo.deviceType == DeviceType.Desktop)
		{
			text = "Settings.cfg";
		}
		return text;
	}

	private void SaveSettings()
	{
		string fileName = GetFileName();
		// Any write error is only logged, and the settings stay in memory. The final log line runs
		// on success and on failure.
		try
		{
			// FileMode.Create truncates an existing file, so each save fully replaces the old
			// JSON.
			using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(Settings));
				fileStream.Write(bytes, 0, bytes.Length);
				fileStream.Flush();
				fileStream.Close();
				fileStream.Dispose();
			}
		}
		catch (Exception ex)
		{
			Debug.Log("SaveSettings() Error: " + ex);
		}
		Debug.Log("SaveSettings() " + fileName);
	}

	private void LoadSettings()
	{
		string fileName = GetFileName();
		try
		{
			using (Stream stream = File.Open(fileName, FileMode.Open))
			{
				StreamReader reader = new StreamReader(stream, Encoding.UTF8);
				Settings = JsonUtility.FromJson<GameSettingsClass>(reader.ReadToEnd());
				stream.Flush();
				stream.Close();
				stream.Dispose();
			}
		}
		catch (Exception ex)
		{
			Debug.Log("LoadSettings() Error: " + ex);
			Settings = new GameSettingsClass();
		}
		Debug.Log("LoadSettings()" + fileName);
	}

	/// <summary>
	/// Only volumes are applied here; the widgets are filled by Load, and the toggle states by the
	/// Update methods.
	/// </summary>
	public void LoadAndRefreshSettings()
	{
		LoadSettings();
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.SetVolume(Settings.soundvolume);
		Ptr_MapEngineObj.GetComponent<MapEngine>().Music.SetVolume(Settings.musicvolume);
	}

	public void LoadGame()
	{
		// The false and true passed to the save window select load or save mode; CloseSaveWindow
		// reopens a window through the map engine when it finishes.
		if (Ptr_LoadBtn.activeSelf && Ptr_LoadBtn.GetComponent<Button>().enabled)
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Saves.GetComponent<SaveWindowClass>().Load(false, CloseSaveWindow);
		}
	}

	public void SaveGame()
	{
		if (Ptr_SaveBtn.activeSelf && Ptr_SaveBtn.GetComponent<Button>().enabled)
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Saves.GetComponent<SaveWindowClass>().Load(true, CloseSaveWindow);
		}
	}

	public void QuitToMainMenu()
	{
		// Only the button's enabled flag is checked, not whether it is active. The settings window
		// stays shown with its last flag false while the yes/no prompt is open, and QuitNo passes
		// true again.
		if (Ptr_QuitBtn.GetComponent<Button>().enabled)
		{
			Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
			Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Settings, true, false);
			Ptr_MapEngineObj.GetComponent<MapEngine>().Window_YesNo.GetComponent<YesNoWindow>().Load("退至主菜单？", QuitYes, QuitNo);
		}
	}

	public void QuitYes()
	{
		// The map engine object is activated before the fade, so its components run and call its
		// QuitToMainMenu when the fade ends.
		Ptr_MapEngineObj.SetActive(true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().FinFunctionFout(new Color(0f, 0f, 0f), Ptr_MapEngineObj.GetComponent<MapEngine>().QuitToMainMenu);
	}

	public void QuitNo()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Settings, true, true);
		Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_YesNo, false, false);
	}

	public void CloseSaveWindow()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(2);
	}

	/// <summary>
	/// Nudges by 0.01. Unity's Scrollbar clamps its value to 0..1, so repeated presses stop at the
	/// ends.
	/// </summary>
	public void MusicSliderButton(bool up)
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		if (up)
		{
			Ptr_MusicSlider.GetComponent<Scrollbar>().value += 0.01f;
		}
		else
		{
			Ptr_MusicSlider.GetComponent<Scrollbar>().value -= 0.01f;
		}
	}

	/// <summary>
	/// Reads the value back from the scrollbar. Float truncation can drop a point: 0.29f * 100 is
	/// 28.999998, which shows as 28.
	/// </summary>
	public void MusicSlider()
	{
		float num = Ptr_MusicSlider.GetComponent<Scrollbar>().value;
		Settings.musicvolume = num;
		Ptr_MusicText.GetComponent<Text>().text = ((int)(num * 100f)).ToString();
		Ptr_MapEngineObj.GetComponent<MapEngine>().Music.SetVolume(Settings.musicvolume);
	}

	public void SoundSliderButton(bool up)
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		if (up)
		{
			Ptr_SoundSlider.GetComponent<Scrollbar>().value += 0.01f;
		}
		else
		{
			Ptr_SoundSlider.GetComponent<Scrollbar>().value -= 0.01f;
		}
	}

	public void SoundSlider()
	{
		float num = Ptr_SoundSlider.GetComponent<Scrollbar>().value;
		Settings.soundvolume = num;
		Ptr_SoundText.GetComponent<Text>().text = ((int)(num * 100f)).ToString();
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.SetVolume(Settings.soundvolume);
	}

	public void SpeedSliderButton(bool up)
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		if (up)
		{
			Ptr_SpeedSlider.GetComponent<Scrollbar>().value += 0.01f;
		}
		else
		{
			Ptr_SpeedSlider.GetComponent<Scrollbar>().value -= 0.01f;
		}
	}

	/// <summary>
	/// Speed is only stored; nothing in this class applies it.
	/// </summary>
	public void SpeedSlider()
	{
		float num = Ptr_SpeedSlider.GetComponent<Scrollbar>().value;
		Settings.speed = num;
		Ptr_SpeedText.GetComponent<Text>().text = ((int)(num * 100f)).ToString();
	}

	/// <summary>
	/// Each toggle flips its flag, then calls its Update method, which carries out the change.
	/// </summary>
	public void ShowFPSBtn()
	{
		Settings.showFPS = !Settings.showFPS;
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		UpdateShowFPS();
	}

	/// <summary>
	/// The flash message appears only while the panel is open and interactable, so calling this at
	/// startup restores the state quietly. The button is tinted white when on and grey when off.
	/// </summary>
	public void UpdateShowFPS()
	{
		if (Settings.showFPS)
		{
			if (Ptr_ExitBtn.activeSelf && Ptr_ExitBtn.GetComponent<Button>().enabled)
			{
				Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("显示FPS开启！", new Vector2(0f, 300f), 25);
			}
			Ptr_FPSBtn.GetComponent<Image>().color = (Color32)new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
			Ptr_GameEngineObj.GetComponent<GameEngine>().Ptr_FPS.SetActive(true);
		}
		else
		{
			if (Ptr_ExitBtn.activeSelf && Ptr_ExitBtn.GetComponent<Button>().enabled)
			{
				Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("显示FPS关闭！", new Vector2(0f, 300f), 25);
			}
			Ptr_FPSBtn.GetComponent<Image>().color = (Color32)new Color32(150, 150, 150, byte.MaxValue);
			Ptr_GameEngineObj.GetComponent<GameEngine>().Ptr_FPS.SetActive(false);
		}
	}

	public void UnitFlipAnim()
	{
		Settings.unitflipANIM = !Settings.unitflipANIM;
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		UpdateUnitFlipAnim();
	}

	public void UpdateUnitFlipAnim()
	{
		if (Settings.unitflipANIM)
		{
			if (Ptr_ExitBtn.activeSelf && Ptr_ExitBtn.GetComponent<Button>().enabled)
			{
				Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("单位动画效果开启！", new Vector2(0f, 300f), 25);
			}
			Ptr_AnimBtn.GetComponent<Image>().color = (Color32)new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		}
		else
		{
			if (Ptr_ExitBtn.activeSelf && Ptr_ExitBtn.GetComponent<Button>().enabled)
			{
				Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("单位动画效果关闭！", new Vector2(0f, 300f), 25);
			}
			Ptr_AnimBtn.GetComponent<Image>().color = (Color32)new Color32(150, 150, 150, byte.MaxValue);
		}
	}

	public void VsyncBtn()
	{
		Settings.Vsync = !Settings.Vsync;
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		UpdateVsync();
	}

	/// <summary>
	/// vSyncCount 1 waits for every vertical blank, and 0 turns vsync off.
	/// </summary>
	public void UpdateVsync()
	{
		if (Settings.Vsync)
		{
			if (Ptr_ExitBtn.activeSelf && Ptr_ExitBtn.GetComponent<Button>().enabled)
			{
				Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("垂直同步开启！", new Vector2(0f, 300f), 25);
			}
			Ptr_VSyncBtn.GetComponent<Image>().color = (Color32)new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
			QualitySettings.vSyncCount = 1;
		}
		else
		{
			if (Ptr_ExitBtn.activeSelf && Ptr_ExitBtn.GetComponent<Button>().enabled)
			{
				Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("垂直同步关闭！", new Vector2(0f, 300f), 25);
			}
			Ptr_VSyncBtn.GetComponent<Image>().color = (Color32)new Color32(150, 150, 150, byte.MaxValue);
			QualitySettings.vSyncCount = 0;
		}
	}

	/// <summary>
	/// The frame cap is set straight on Application and is not kept in Settings, so it is not
	/// saved.
	/// </summary>
	public void FPS30Btn()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		Application.targetFrameRate = 30;
	}

	public void FPS60Btn()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		Application.targetFrameRate = 60;
	}

	public void FPSNegBtn()
	{
		Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		// Application.targetFrameRate of -1 means the platform's default rate.
		Application.targetFrameRate = -1;
	}
}
