/*
 * Runs the start menu. Load logs a view, opens the window, starts music, shows the version, hides
 * Quit on handheld devices, applies settings and removes the start cover. New game hides the
 * background and hands off to ClassSelectWindow.Load. Loading a save and opening Options both use
 * CloseSaveWindow as the return callback, which restores the menu. Keyboard shortcuts work only
 * while the New button is visible and enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuWindow : MonoBehaviour
{
   public GameObject Ptr_ClickSound;
   public GameObject Ptr_IntroMusic;
   public GameObject Ptr_MapEngineObj;
   public GameObject Ptr_NewBtn;
   public GameObject Ptr_LoadBtn;
   public GameObject Ptr_OptionsBtn;
   public GameObject Ptr_QuitBtn;
   public GameObject Ptr_ClassSelectWindow;
   public GameObject Ptr_Background;
   public GameObject Ptr_SettingsWindow;
   public GameObject Ptr_StartScreenCover;
   public GameObject Ptr_Version;

   public void Load()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("新界面", "开始界面", "", 0);

      Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(4);

      Ptr_MapEngineObj.GetComponent<MapEngine>().Music.Play(0, false);

      Ptr_QuitBtn.SetActive(true);
      Ptr_Background.SetActive(true);

      // 127 / 100 gives 1.27, which is appended to the version label.
      float vers = 127f;
      vers = vers / 100.0f;
      Ptr_Version.GetComponent<Text>().text = "版本" + vers;

      // On handheld devices, the Quit button is hidden and Update ignores its shortcut keys.
      if (SystemInfo.deviceType == DeviceType.Handheld)
      {
         Ptr_QuitBtn.SetActive(false);
      }

      // Stored settings take effect when the menu loads, before Options is ever opened.
      Ptr_SettingsWindow.GetComponent<SettingsWindow>().UpdateShowFPS();
      Ptr_SettingsWindow.GetComponent<SettingsWindow>().UpdateUnitFlipAnim();
      Ptr_SettingsWindow.GetComponent<SettingsWindow>().UpdateVsync();

      // Hidden last, after the menu is set up; Quit shows it again before exiting.
      Ptr_StartScreenCover.SetActive(false);
   }

   private void Update()
   {
      if (Ptr_NewBtn.activeSelf == false)
         return;

      if (Ptr_NewBtn.GetComponent<Button>().enabled == false)
         return;

      // On a handheld device, Q and Escape match none of the later checks, so they do nothing.
      if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.Escape))
      {
         if (SystemInfo.deviceType != DeviceType.Handheld)
         {
            Quit();
            return;
         }
      }

      // Return starts a new game, the same as the N key.
      if (Input.GetKeyDown(KeyCode.N) || Input.GetKeyDown(KeyCode.Return))
      {
         NewGame();
         return;
      }

      if (Input.GetKeyDown(KeyCode.L))
      {
         LoadSave();
         return;
      }

      if (Input.GetKeyDown(KeyCode.O))
      {
         Options();
         return;
      }
   }

   public void Quit()
   {
      Ptr_StartScreenCover.SetActive(true);
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

      Ptr_Background.SetActive(false);

      // In the Unity Editor, Application.Quit is ignored, leaving the menu covered.
      Application.Quit();
   }

   public void NewGame()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

      Ptr_Background.SetActive(false);

      Ptr_ClassSelectWindow.GetComponent<ClassSelectWindow>().Load();
   }

   public void LoadSave()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      Ptr_Background.SetActive(false);
      // CloseSaveWindow is given as the close callback, so leaving the save window returns here.
      Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Saves.GetComponent<SaveWindowClass>().Load(false, new SaveWindowClass.Ptr_CloseFunc(CloseSaveWindow));
   }
   public void Options()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      Ptr_Background.SetActive(false);

      Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(2);
      // Options shares CloseSaveWindow with loading a save, so both return paths restore the menu
      // the same way.
      Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Settings.GetComponent<SettingsWindow>().Load(new SettingsWindow.Ptr_CloseFunc(CloseSaveWindow), false, false, false, false);
   }

   public void CloseSaveWindow()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      Ptr_Background.SetActive(true);

      // Reopens the menu with the same id as Load, but without logging, restarting music or
      // refreshing the version.
      Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(4);
   }
}
