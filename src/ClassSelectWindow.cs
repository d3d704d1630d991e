/*
 * Runs the class-choosing step of new-game setup. On its first call, Load builds one preview
 * graphic and six class entries, and each later call reuses them; every call then reopens the
 * window at the first class. Buttons or the arrow and A/D keys move a clamped index, and
 * LoadClassToBG redraws the preview and description for it. Confirming passes the class name as
 * starting text to the keyboard window, with StopRename and CancelRename as its callbacks.
 * StopRename logs the choice, hides the background and passes the typed name and class to
 * DifficultyWindow.Load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClassSelectWindow : MonoBehaviour {

   public GameObject Ptr_MapEngineObj;
   public GameObject Ptr_DifficultyWindow;
   public GameObject Ptr_NextBtn;
   public GameObject Ptr_PrefBtn;
   public GameObject Ptr_Background;
   public GameObject Ptr_Done;

   /// <summary>
   /// Preview object cloned in the first Load and reused for every class shown; it is null until
   /// then, so LoadClassToBG must not run before Load.
   /// </summary>
   GameObject UnitClass;
   public GameObject ClassDesc;

   public List<UnitClass> UnitClasses = new List<UnitClass>();

   bool initialized = false;
   /// <summary>
   /// Position in UnitClasses of the class on display. Every Load resets it to 0, and Next/Prev
   /// keep it within 0..Count-1; RenameUnit and StopRename read it.
   /// </summary>
   int index;

   public void Load()
   {
      // The reset sits outside the initialized guard, so reopening the window always starts at the
      // first class.
      index = 0;
      Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(12);
      // Without this guard, each reopen would clone another preview and append six more entries to
      // UnitClasses.
      if (initialized == false)
      {
         initialized = true;

         UnitClassLUTClass UL = Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates;

         UnitClass = MapEngine.MakeCopyOfObj(Ptr_MapEngineObj.GetComponent<MapEngine>().UnitGFXObj);
         UnitClass.name = "职业";
         // Parenting under the background means the preview is hidden with it in StopRename.
         UnitClass.transform.SetParent(Ptr_Background.transform);
         UnitClass.GetComponent<UnitGFXClass>().Init(0, "GUI", false);
         UnitClass.GetComponent<UnitGFXClass>().SetPos(new DVec2(0, 0.81f));

         // The order of these adds fixes the browsing order: index 0 is the first entry created.
         UnitClass US = new UnitClass();
         US.Create("士兵", UL.FindClass("士兵"), 1, true, UL);
         UnitClasses.Add(US);

         US = new UnitClass();
         US.Create("亚马逊", UL.FindClass("亚马逊"), 1, true, UL);
         UnitClasses.Add(US);

         US = new UnitClass();
         US.Create("忍者", UL.FindClass("忍者"), 1, true, UL);
         UnitClasses.Add(US);

         US = new UnitClass();
         US.Create("法师", UL.FindClass("法师"), 1, true, UL);
         UnitClasses.Add(US);

         US = new UnitClass();
         US.Create("德鲁伊", UL.FindClass("德鲁伊"), 1, true, UL);
         UnitClasses.Add(US);

         US = new UnitClass();
         US.Create("弓箭手", UL.FindClass("弓箭手"), 1, true, UL);
         UnitClasses.Add(US);
      }

      Ptr_Background.SetActive(true);
      LoadClassToBG(index);
   }

   private void Update()
   {
      // Shortcuts act only while the Done button is visible and its Button enabled, so keys are
      // ignored whenever either is off.
      if (Ptr_Done.activeSelf == false)
         return;

      if (Ptr_Done.GetComponent<Button>().enabled == false)
         return;

      // Each branch returns, so at most one action runs per frame.
      if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
      {
         OKButton();
         return;
      }

      if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
      {
         PrevButton();
         return;
      }

      if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
      {
         NextButton();
         return;
      }
   }

   public void NextButton()
   {
      index++;
      // Clamps instead of wrapping. With six classes, Next at index 5 gives 6, which is clamped
      // back to 5; the same class is reloaded and the sound still plays.
      if (index > UnitClasses.Count - 1)
         index = UnitClasses.Count - 1;

      LoadClassToBG(index);
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
   }

   public void PrevButton()
   {
      index--;
      if (index < 0)
         index = 0;

      LoadClassToBG(index);
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
   }

   public void LoadClassToBG(int i)
   {
      // Out-of-range indices are ignored, so an empty list leaves the preview unchanged.
      if (i < 0 || i > UnitClasses.Count - 1)
         return;

      UnitClass.GetComponent<UnitGFXClass>().SetUnitShop(UnitClasses[i]);
      UnitClass.GetComponent<UnitGFXClass>().SetGraphic(UnitClasses[i].graphic);
      // The entry's unitclass value is the index into the template table that supplies the
      // description.
      ClassDesc.GetComponent<Text>().text = Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates.Table[UnitClasses[i].unitclass].desc;
   }

   public void OKButton()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      RenameUnit();
   }

   public void RenameUnit()
   {
      // Sets the class window's last flag to false while the keyboard window's is set to true;
      // CancelRename sets it back to true.
      Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ClassSelect, true, false);
      Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Keyboard, true, true);
      // Limits the name to 10 characters and prefills it with the selected entry's name.
      Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Keyboard.GetComponent<KeyboardWindow>().Load(10, UnitClasses[index].name, new KeyboardWindow.Ptr_DoneFunction(StopRename), new KeyboardWindow.Ptr_CancelFunction(CancelRename));
   }

   public void CancelRename()
   {
      // The background and index are untouched, so the same class is still shown after cancelling.
      Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_ClassSelect, true, true);
   }

   public void StopRename(String newname)
   {
      // Runs before the background is hidden; index still points at the chosen class.
      Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("职业选择界面", Ptr_MapEngineObj.GetComponent<MapEngine>().UnitTemplates.Table[UnitClasses[index].unitclass].unitclass, "", 0);

      Ptr_Background.SetActive(false);
      Ptr_DifficultyWindow.GetComponent<DifficultyWindow>().Load(newname, UnitClasses[index].unitclass);
   }
}
