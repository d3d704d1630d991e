/*
 * Final step of new-game setup. Load stores the name and class from ClassSelectWindow and opens
 * the window. A button or key then logs the choice, plays a sound and calls MapEngine.NewGame with
 * one difficulty constant. Only the easy, medium and hard constants are passed in this file.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DifficultyWindow : MonoBehaviour
{
   public GameObject Ptr_MapEngineObj;
   public GameObject Ptr_EasyBtn;
   public GameObject Ptr_MediumBtn;
   public GameObject Ptr_HardBtn;

   /// <summary>
   /// Values passed as the third NewGame argument; Easy, Medium and Hard use 1, 2 and 3.
   /// </summary>
   public const int DIFFICULTY_BABY = 0;
   public const int DIFFICULTY_EASY = 1;
   public const int DIFFICULTY_MEDIUM = 2;
   public const int DIFFICULTY_HARD = 3;
   public const int DIFFICULTY_EXTREME = 4;
   public const int DIFFICULTY_MERC = 5;

   private int playerclass;
   /// <summary>
   /// Easy, Medium and Hard use this value only if one of them runs before any Load.
   /// </summary>
   private String playername = "无";

   public void Load(String name, int uclass)
   {
      playername = name;
      playerclass = uclass;
      Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(13);
   }

   private void Update()
   {
      // Same gate as the other windows: keys are ignored while the Easy button is hidden or its
      // Button is disabled.
      if (Ptr_EasyBtn.activeSelf == false)
         return;

      if (Ptr_EasyBtn.GetComponent<Button>().enabled == false)
         return;

      if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.E))
      {
         Easy();
         return;
      }

      // Return and Space fall here, so the generic confirm keys choose medium.
      if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.M) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
      {
         Medium();
         return;
      }

      if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.H))
      {
         Hard();
         return;
      }
   }

   public void Easy()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("难度界面", "选择简单", "", 0);
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      // playerclass is the unitclass value ClassSelectWindow read from its selected entry, passed
      // through unchanged.
      Ptr_MapEngineObj.GetComponent<MapEngine>().NewGame(playername, playerclass, DIFFICULTY_EASY);
   }

   public void Medium()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("难度界面", "选择中等", "", 0);
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      Ptr_MapEngineObj.GetComponent<MapEngine>().NewGame(playername, playerclass, DIFFICULTY_MEDIUM);
   }

   public void Hard()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("难度界面", "选择困难", "", 0);
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      Ptr_MapEngineObj.GetComponent<MapEngine>().NewGame(playername, playerclass, DIFFICULTY_HARD);
   }
}
