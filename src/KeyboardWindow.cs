/*
 * Gives on-screen text entry with a length limit and caller-supplied callbacks. The first Load
 * builds 38 key buttons (26 letters, 10 digits, "_" and "."), each numbered by its position in
 * Keys, and labels them uppercase. Every Load sets the limit, callbacks and starting text, then
 * enables the window. Clicked keys append their current label through ClickKey. Physical keys go
 * through TypeCharacter, which applies the case state and Shift. Close hands the text to the done
 * callback and Cancel calls the cancel callback; each disables the window first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class KeyboardWindow : MonoBehaviour
{

   public GameObject Ptr_MapEngineObj;
   public GameObject Ptr_KeyObj;
   public GameObject Ptr_Keyboard;
   public GameObject Ptr_TextObj;
   public GameObject OK_Btn;

   /// <summary>
   /// Entry i is the button created with number i. ClickKey and ChangeLetter index by that number,
   /// so the letter order in Load and ChangeCase must match.
   /// </summary>
   List<KeyClass> Keys;

   /// <summary>
   /// Drives both the on-screen labels and the case of physically typed letters.
   /// </summary>
   private bool UpperCase = true;
   /// <summary>
   /// Both TypeCharacter and ClickKey check this before appending. Load does not check its starting
   /// text, so a longer prefill blocks typing until deletes bring it under the limit.
   /// </summary>
   private int maxletters = 10;

   public delegate void Ptr_DoneFunction(String newstring);
   public delegate void Ptr_CancelFunction();

   /// <summary>
   /// Replaced on every Load, so only the most recent caller's callbacks fire.
   /// </summary>
   Ptr_DoneFunction Ptr_DoneFunc;
   Ptr_CancelFunction Ptr_CancelFunc;

   private bool initialized = false;

   private void Update()
   {
      // Keys are handled only while the OK button is visible and its Button enabled.
      if (OK_Btn.activeSelf == false)
         return;

      if (OK_Btn.GetComponent<Button>().enabled == false)
         return;

      // Checks run in a fixed order and each returns, so only one key is handled per frame.
      if (Input.GetKeyDown(KeyCode.Space))
      {
         TypeCharacter(' ');
         return;
      }
      if (Input.GetKeyDown(KeyCode.Period))
      {
         TypeCharacter('.');
         return;
      }
      // Letters are passed in lowercase; TypeCharacter decides whether to uppercase them.
      if (Input.GetKeyDown("a"))
      {
         TypeCharacter('a');
         return;
      }
      if (Input.GetKeyDown("b"))
      {
         TypeCharacter('b');
         return;
      }
      if (Input.GetKeyDown("c"))
      {
         TypeCharacter('c');
         return;
      }
      if (Input.GetKeyDown("d"))
      {
         TypeCharacter('d');
         return;
      }
      if (Input.GetKeyDown("e"))
      {
         TypeCharacter('e');
         return;
      }
      if (Input.GetKeyDown("f"))
      {
         TypeCharacter('f');
         return;
      }
      if (Input.GetKeyDown("g"))
      {
         TypeCharacter('g');
         return;
      }
      if (Input.GetKeyDown("h"))
      {
         TypeCharacter('h');
         return;
      }
      if (Input.GetKeyDown("i"))
      {
         TypeCharacter('i');
         return;
      }
      if (Input.GetKeyDown("j"))
      {
         TypeCharacter('j');
         return;
      }
      if (Input.GetKeyDown("k"))
      {
         TypeCharacter('k');
         return;
      }
      if (Input.GetKeyDown("l"))
      {
         TypeCharacter('l');
         return;
      }
      if (Input.GetKeyDown("m"))
      {
         TypeCharacter('m');
         return;
      }
      if (Input.GetKeyDown("n"))
      {
         TypeCharacter('n');
         return;
      }
      if (Input.GetKeyDown("o"))
      {
         TypeCharacter('o');
         return;
      }
      if (Input.GetKeyDown("p"))
      {
         TypeCharacter('p');
         return;
      }
      if (Input.GetKeyDown("q"))
      {
         TypeCharacter('q');
         return;
      }
      if (Input.GetKeyDown("r"))
      {
         TypeCharacter('r');
         return;
      }
      if (Input.GetKeyDown("s"))
      {
         TypeCharacter('s');
         return;
      }
      if (Input.GetKeyDown("t"))
      {
         TypeCharacter('t');
         return;
      }
      if (Input.GetKeyDown("u"))
      {
         TypeCharacter('u');
         return;
      }
      if (Input.GetKeyDown("v"))
      {
         TypeCharacter('v');
         return;
      }
      if (Input.GetKeyDown("w"))
      {
         TypeCharacter('w');
         return;
      }
      if (Input.GetKeyDown("x"))
      {
         TypeCharacter('x');
         return;
      }
      if (Input.GetKeyDown("y"))
      {
         TypeCharacter('y');
         return;
      }
      if (Input.GetKeyDown("z"))
      {
         TypeCharacter('z');
         return;
      }
      if (Input.GetKeyDown("0"))
      {
         TypeCharacter('0');
         return;
      }
      if (Input.GetKeyDown("1"))
      {
         TypeCharacter('1');
         return;
      }
      if (Input.GetKeyDown("2"))
      {
         TypeCharacter('2');
         return;
      }
      if (Input.GetKeyDown("3"))
      {
         TypeCharacter('3');
         return;
      }
      if (Input.GetKeyDown("4"))
      {
         TypeCharacter('4');
         return;
      }
      if (Input.GetKeyDown("5"))
      {
         TypeCharacter('5');
         return;
      }
      if (Input.GetKeyDown("6"))
      {
         TypeCharacter('6');
         return;
      }
      if (Input.GetKeyDown("7"))
      {
         TypeCharacter('7');
         return;
      }
      if (Input.GetKeyDown("8"))
      {
         TypeCharacter('8');
         return;
      }
      if (Input.GetKeyDown("9"))
      {
         TypeCharacter('9');
         return;
      }
      // Backspace and Delete both remove the last character.
      if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete))
      {
         Delete();
         return;
      }
      if (Input.GetKeyDown(KeyCode.Escape))
      {
         Cancel();
         return;
      }
      // Return confirms like the OK button, and Escape above cancels.
      if (Input.GetKeyDown(KeyCode.Return))
      {
         Close();
         return;
      }
      // CapsLock flips the same state as the on-screen case button.
      if (Input.GetKeyDown(KeyCode.CapsLock))
      {
         ToggleCase();
         return;
      }
   }

   /// <summary>
   /// maxl is the length limit, TP the starting text, and PD/PC the done and cancel callbacks.
   /// </summary>
   public void Load(int maxl, String TP, Ptr_DoneFunction PD, Ptr_CancelFunction PC)
   {
      maxletters = maxl;
      Ptr_DoneFunc = PD;
      Ptr_CancelFunc = PC;

      // Buttons are built once. ChangeCase(true) runs only here, so the case left by an earlier
      // session carries into later Loads.
      if (initialized == false)
      {
         initialized = true;

         Keys = new List<KeyClass>();
         // Post-increment numbers the buttons 0..37 in the order they are added to Keys.
         int i = 0;

         MakeKeyButton("A", i++);
         MakeKeyButton("B", i++);
         MakeKeyButton("C", i++);
         MakeKeyButton("D", i++);
         MakeKeyButton("E", i++);
         MakeKeyButton("F", i++);
         MakeKeyButton("G", i++);
         MakeKeyButton("H", i++);
         MakeKeyButton("I", i++);
         MakeKeyButton("J", i++);
         MakeKeyButton("K", i++);
         MakeKeyButton("L", i++);
         MakeKeyButton("M", i++);
         MakeKeyButton("N", i++);
         MakeKeyButton("O", i++);
         MakeKeyButton("P", i++);
         MakeKeyButton("Q", i++);
         MakeKeyButton("R", i++);
         MakeKeyButton("S", i++);
         MakeKeyButton("T", i++);
         MakeKeyButton("U", i++);
         MakeKeyButton("V", i++);
         MakeKeyButton("W", i++);
         MakeKeyButton("X", i++);
         MakeKeyButton("Y", i++);
         MakeKeyButton("Z", i++);

         MakeKeyButton("0", i++);
         MakeKeyButton("1", i++);
         MakeKeyButton("2", i++);
         MakeKeyButton("3", i++);
         MakeKeyButton("4", i++);
         MakeKeyButton("5", i++);
         MakeKeyButton("6", i++);
         MakeKeyButton("7", i++);
         MakeKeyButton("8", i++);
         MakeKeyButton("9", i++);

         MakeKeyButton("_", i++);
         MakeKeyButton(".", i++);

         ChangeCase(true);
      }
      // Overwrites whatever text an earlier session left in the field.
      Ptr_TextObj.GetComponent<Text>().text = TP;

      Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Keyboard, true, true);
   }

   public void ToggleCase()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      ChangeCase(!UpperCase);
   }

   public void Delete()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      // The guard keeps Remove from receiving -1 on an empty string, where it would throw
      // ArgumentOutOfRangeException.
      if (Ptr_TextObj.GetComponent<Text>().text.Length > 0)
      {
         Ptr_TextObj.GetComponent<Text>().text = Ptr_TextObj.GetComponent<Text>().text.Remove(Ptr_TextObj.GetComponent<Text>().text.Length - 1);
      }
   }

   public void Cancel()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      // The window is disabled before the callback runs. The callback is invoked directly, so Load
      // must have set it first.
      Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Keyboard, false, false);
      Ptr_CancelFunc();
   }

   public void Close()
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Keyboard, false, false);
      // The text is passed as shown, including when it is empty.
      Ptr_DoneFunc(Ptr_TextObj.GetComponent<Text>().text);
   }

   /// <summary>
   /// Pairs a button with its current label; ChangeLetter rewrites the label when the case changes.
   /// </summary>
   class KeyClass
   {
      public GameObject KeyObj;
      public String letter;
   }

   private KeyClass MakeKeyButton(String letter, int num)
   {
      KeyClass NEWKEY = new KeyClass();
      NEWKEY.KeyObj = MakeKey(num);
      NEWKEY.letter = letter;
      // The lambda captures this call's num parameter, so each button keeps its own number.
      NEWKEY.KeyObj.GetComponent<Button>().onClick.AddListener(delegate { ClickKey(num); });
      NEWKEY.KeyObj.SetActive(true);
      Keys.Add(NEWKEY);
      return NEWKEY;
   }

   private GameObject MakeKey(int num)
   {
      GameObject newKey = GameObject.Instantiate(Ptr_KeyObj, new Vector3(0, 0, 0), Quaternion.identity);
      newKey.name = "Key - " + num;
      newKey.transform.SetParent(Ptr_Keyboard.transform);
      // SetParent keeps world transforms by default, which can change the local scale, so the
      // scale is reset to 1.
      newKey.transform.localScale = new Vector3(1, 1, 1);
      return newKey;
   }

   private void TypeCharacter(char c)
   {
      // A false UC means output uppercase. With UpperCase true and no Shift, UC stays false and
      // 'a' becomes 'A'; holding Shift makes UC true and keeps 'a'. With UpperCase false, Shift
      // gives uppercase.
      bool UC = true;
      if (UpperCase == true)
         UC = false;

      if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
         UC = !UC;

      if (UC == false)
      {
         // Only letters are shifted, for example 'a' (97) minus 32 gives 'A' (65). Digits, space
         // and '.' pass unchanged.
         if (c >= 'a' && c <= 'z')
            c = (char)(c - 32);
      }

      // The click sound plays even when the field is full and nothing is appended.
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      if (Ptr_TextObj.GetComponent<Text>().text.Length < maxletters)
      {
         Ptr_TextObj.GetComponent<Text>().text += c;
      }
   }

   private void ClickKey(int num)
   {
      Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
      if (Ptr_TextObj.GetComponent<Text>().text.Length < maxletters)
      {
         String LTR = Keys[num].letter;
         // The "_" key types a space, the same as the physical Space key.
         if (LTR == "_")
            LTR = " ";
         Ptr_TextObj.GetComponent<Text>().text += LTR;
      }
   }

   /// <summary>
   /// Relabels by position in the same order Load created the keys. Digits, "_" and "." are the
   /// same in both branches.
   /// </summary>
   private void ChangeCase(bool c)
   {
      UpperCase = c;
      int i = 0;
      if (UpperCase == true)
      {
         ChangeLetter("A", i++);
         ChangeLetter("B", i++);
         ChangeLetter("C", i++);
         ChangeLetter("D", i++);
         ChangeLetter("E", i++);
         ChangeLetter("F", i++);
         ChangeLetter("G", i++);
         ChangeLetter("H", i++);
         ChangeLetter("I", i++);
         ChangeLetter("J", i++);
         ChangeLetter("K", i++);
         ChangeLetter("L", i++);
         ChangeLetter("M", i++);
         ChangeLetter("N", i++);
         ChangeLetter("O", i++);
         ChangeLetter("P", i++);
         ChangeLetter("Q", i++);
         ChangeLetter("R", i++);
         ChangeLetter("S", i++);
         ChangeLetter("T", i++);
         ChangeLetter("U", i++);
         ChangeLetter("V", i++);
         ChangeLetter("W", i++);
         ChangeLetter("X", i++);
         ChangeLetter("Y", i++);
         ChangeLetter("Z", i++);

         ChangeLetter("0", i++);
         ChangeLetter("1", i++);
         ChangeLetter("2", i++);
         ChangeLetter("3", i++);
         ChangeLetter("4", i++);
         ChangeLetter("5", i++);
         ChangeLetter("6", i++);
         ChangeLetter("7", i++);
         ChangeLetter("8", i++);
         ChangeLetter("9", i++);

         ChangeLetter("_", i++);
         ChangeLetter(".", i++);
      }
      else
      {
         ChangeLetter("a", i++);
         ChangeLetter("b", i++);
         ChangeLetter("c", i++);
         ChangeLetter("d", i++);
         ChangeLetter("e", i++);
         ChangeLetter("f", i++);
         ChangeLetter("g", i++);
         ChangeLetter("h", i++);
         ChangeLetter("i", i++);
         ChangeLetter("j", i++);
         ChangeLetter("k", i++);
         ChangeLetter("l", i++);
         ChangeLetter("m", i++);
         ChangeLetter("n", i++);
         ChangeLetter("o", i++);
         ChangeLetter("p", i++);
         ChangeLetter("q", i++);
         ChangeLetter("r", i++);
         ChangeLetter("s", i++);
         ChangeLetter("t", i++);
         ChangeLetter("u", i++);
         ChangeLetter("v", i++);
         ChangeLetter("w", i++);
         ChangeLetter("x", i++);
         ChangeLetter("y", i++);
         ChangeLetter("z", i++);

         ChangeLetter("0", i++);
         ChangeLetter("1", i++);
         ChangeLetter("2", i++);
         ChangeLetter("3", i++);
         ChangeLetter("4", i++);
         ChangeLetter("5", i++);
         ChangeLetter("6", i++);
         ChangeLetter("7", i++);
         ChangeLetter("8", i++);
         ChangeLetter("9", i++);

         ChangeLetter("_", i++);
         ChangeLetter(".", i++);
      }
   }

   private void ChangeLetter(String l, int k)
   {
      Keys[k].letter = l;
      // Each key prefab needs a child named "Text" that holds a Text component.
      Keys[k].KeyObj.transform.Find("Text").GetComponent<Text>().text = l;
   }
}
