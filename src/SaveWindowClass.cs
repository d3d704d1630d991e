/*
 * Drives a five-slot save/load window: it lists each slot's name and time from a fixed 74-byte
 * file header, takes slot picks by click or number key, and writes or reads the game's SaveData
 * behind that header with BinaryFormatter. Load sets the mode and a close callback. LoadSaveNames
 * fills the per-slot flags and versions that ClickSlot and LoadGame check. Picking a slot either
 * opens the keyboard for a name or, after SaveOrLoad, queues map events rather than working at
 * once. PickSaveSlot then runs SaveGame or LoadGame and shows the result.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

using System.Runtime.Serialization.Formatters.Binary;

public class SaveWindowClass : MonoBehaviour
{
    /// <summary>
    /// The MapEngine holder; nearly every call here fetches MapEngine from it for sound, windows,
    /// flash text, events and SaveData.
    /// </summary>
    public GameObject Ptr_MapEngineObj;
    /// <summary>
    /// Slot labels indexed 0 to 4; a label's text is also the name SaveGame writes, so the label
    /// carries the typed name between steps.
    /// </summary>
    public GameObject[] Ptr_Names;
    public GameObject[] Ptr_Times;

    public GameObject Exit_Btn;

    public delegate void Ptr_CloseFunc();
    private Ptr_CloseFunc Ptr_Close;

    /// <summary>
    /// True while the window is saving, false while loading; set by Load and read by ClickSlot and
    /// SaveOrLoad.
    /// </summary>
    private bool save;
    /// <summary>
    /// The slot last picked, kept so the keyboard callback SaveOrLoad knows which slot to act on.
    /// </summary>
    private int button;

    /// <summary>
    /// Header version per slot and whether a file exists, both filled only by LoadSaveNames;
    /// LoadGame trusts Versions without rereading the file.
    /// </summary>
    int[] Versions = new int[5];
    bool[] hassave = new bool[5];

    /// <summary>
    /// Text of the last caught exception, appended to the failure message in PickSaveSlot.
    /// </summary>
    string ErrorMessage = "";

    /// <summary>
    /// Header layout is 4 version bytes, 20 name bytes, 50 time bytes, 74 in all, before the
    /// serialized data; a save loads only when its stored version equals _VERSION.
    /// </summary>
    const int _VERSION = 127;
    const int VERSION_LENGTH = 4;
    const int NAME_LENGTH = 20;
    const int TIME_LENGTH = 50;

    /*---------------------------------------------------------------------
	--	PUBLIC FUNCTIONS
	---------------------------------------------------------------------*/

    public void Load(bool sl, Ptr_CloseFunc Ptr_C)
    {
        // Stores the mode and callback before the window opens, so key and click handlers see the
        // right mode and Close has a target.
        Ptr_MapEngineObj.GetComponent<MapEngine>().googleAnalytics.LogEvent("新界面", "Saves Screen");

        save = sl;
        Ptr_Close = Ptr_C;
        Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(3);
    }

    private void Update()
    {
        // Keys are ignored while the exit button is hidden or disabled, which keeps a slot from
        // being picked while the keyboard window or a pending action holds the screen.
        if (Exit_Btn.activeSelf == false || Exit_Btn.GetComponent<Button>().enabled == false) { return; }

        // Escape and Space both close; top-row and keypad 1 to 5 map to slots 0 to 4.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
        else if (Input.GetKeyDown(KeyCode.Space))
        {
            Close();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            ClickSlot(0);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            ClickSlot(1);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            ClickSlot(2);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            ClickSlot(3);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            ClickSlot(4);
        }
        else if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            ClickSlot(0);
        }
        else if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            ClickSlot(1);
        }
        else if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            ClickSlot(2);
        }
        else if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            ClickSlot(3);
        }
        else if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            ClickSlot(4);
        }
    }

    /*---------------------------------------------------------------------
	--	PRIVATE FUNCTIONS
	---------------------------------------------------------------------*/

    public static string GetFileName(int s)
    {
        // Slot numbers are zero-based but file numbers start at 1, so slot 0 is MQSave1.sav;
        // desktop builds use a relative Saves folder, other devices the write directory.
        string fname = (UsefulFunctions.GetWriteDirectory() + "/MQSave" + (s+1) + ".sav");
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            fname = "Saves/MQSave" + (s + 1) + ".sav";
        }

        return fname;
    }

    public void LoadSaveNames()
    {
        // Each slot is reset to empty first, so a missing file leaves "-EMPTY-", a blank time and
        // hassave false.
        for (int s = 0; s < 5; s++)
        {
            string SaveFileName = GetFileName(s);

            Ptr_Names[s].GetComponent<Text>().text = "-EMPTY-";
            Ptr_Times[s].GetComponent<Text>().text = ""; 
            hassave[s] = false;

            if (File.Exists(SaveFileName))
            {
                using (Stream stream = File.Open(SaveFileName, FileMode.Open))
                {
                    byte[] versionBytes = new byte[VERSION_LENGTH];
                    byte[] nameBytes = new byte[NAME_LENGTH];
                    byte[] timeBytes = new byte[TIME_LENGTH];
                    byte[] safeBytes = new byte[VERSION_LENGTH + NAME_LENGTH + TIME_LENGTH];

                    // Only the header is read; the serialized game data after it is not touched
                    // here.
                    stream.Read(safeBytes, 0, safeBytes.Length);

                    for (int i = 0; i < VERSION_LENGTH; i++)
                    {
                        versionBytes[i] = safeBytes[i];
                    }

                    // Zero bytes are the padding SaveGame leaves, so only non-zero bytes are kept;
                    // a 5-byte name leaves 15 zeros that are dropped and namelen ends at 5.
                    int namelen = 0;
                    for (int i = 0; i < NAME_LENGTH; i++)
                    {
                        if (safeBytes[i + VERSION_LENGTH] > 0)
                        {
                            nameBytes[namelen++] = safeBytes[i + VERSION_LENGTH];
                        }
                    }

                    int ptrlen = 0;
                    for (int i = 0; i < TIME_LENGTH; i++)
                    {
                        if (safeBytes[i + VERSION_LENGTH + NAME_LENGTH] > 0)
                        {
                            timeBytes[ptrlen++] = safeBytes[i + VERSION_LENGTH + NAME_LENGTH];
                        }
                    }

                    Ptr_Names[s].GetComponent<Text>().text = System.Text.Encoding.Default.GetString(nameBytes, 0, namelen);
                    Ptr_Times[s].GetComponent<Text>().text = System.Text.Encoding.Default.GetString(timeBytes, 0, ptrlen);
                    Versions[s] = 0;
                    // The four bytes are read back in the machine byte order BitConverter.GetBytes
                    // wrote them in.
                    Versions[s] = System.BitConverter.ToInt32(versionBytes, 0);

                    Debug.Log("Versions[" + s + "] = " + Versions[s]);

                    hassave[s] = true;
                }
            }
            else
            {
                Debug.Log("filename " + SaveFileName + " doesn't exist");
            }
        }
    }

    public void ClickSlot(int b)
    {
        // Sound 12 is played on every pick, including picks that then fail.
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

        button = b;

        if (save == true)
        {
            // An empty slot gets a default name such as "Save 3" for index 2, which the keyboard
            // then shows as its starting text.
            if (hassave[button] == false)
            {
                Ptr_Names[button].GetComponent<Text>().text = "Save " + (button + 1);
            }

            // The save window is turned off for input and the keyboard window on; the keyboard
            // calls SaveOrLoad with the typed text or CancelSave, both of which touch the save
            // window again.
            Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Saves, true, false);
            Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Keyboard, true, true);
            Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Keyboard.GetComponent<KeyboardWindow>().Load(19,
                Ptr_Names[button].GetComponent<Text>().text,
                SaveOrLoad,
                CancelSave);
        }
        else
        {
            // Loading an empty slot fails here with a message and sound 22 and never reaches the
            // event queue.
            if (hassave[b] == false)
            {
                Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("载入失败！", new Vector2(0, 0), 25);
                Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(22);
            }
            else
            {
                // In load mode no name is needed, so the string is null and SaveOrLoad ignores it.
                SaveOrLoad(null);
            }
        }
    }

    public void CancelSave()
    {
        // Re-enables the save window the keyboard disabled; the slot label keeps any default name
        // ClickSlot set.
        Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Saves, true, true);
    }

    public void SaveOrLoad(string str)
    {
        Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Saves, true, false);

        if (save == true)
        {
            // The typed name goes into the label, where SaveGame reads it when the queued event
            // runs.
            Ptr_Names[button].GetComponent<Text>().text = str;

            Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("保存中……", new Vector2(0, 0), 25);
        }
        else
        {
            Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("读取中……", new Vector2(0, 0), 25);

            // In load mode an extra event of type 6 is queued ahead of the type 19 event below.
            MapEventClass MapEvent = new MapEventClass();
            MapEvent.type = 6;
            Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(MapEvent);
        }

        // The actual save or load is deferred: the event carries the slot and the mode, and the
        // window stays disabled until a result re-enables it.
        MapEventClass mapEvent = new MapEventClass();
        mapEvent.type = 19;
        mapEvent.vars.Add(button);
        mapEvent.truefalse = save;
        Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(mapEvent);
    }

    public void PickSaveSlot(int slot, bool saveload)
    {
        if (saveload == true)
        {
            if (SaveGame(slot))
            {
                Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("保存成功", new Vector2(0, 0), 25);
                // After a successful save the labels, flags and versions are read again from disk,
                // so the new slot now counts as having a save.
                LoadSaveNames();
            }
            else
            {
                Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("保存失败！" + ErrorMessage, new Vector2(0, 0), 20);
                Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(22);
            }

            Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Saves, true, true);
        }
        else
        {
            if (LoadGame(slot))
            {
                // Runs only after LoadGame has swapped in the loaded SaveData, so currentmap below
                // is the loaded game's map.
                Ptr_MapEngineObj.GetComponent<MapEngine>().PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();

                Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().BlackScreen.SetActive(true);
                Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().MMCover.SetActive(true);

                MapEventClass Anim = new MapEventClass();
                Anim.type = 15;
                Anim.vars.Add(1);
                Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(Anim);

                MapEventClass MapEvent = new MapEventClass();
                MapEvent.type = 3;
                MapEvent.truefalse = true;
                MapEvent.vars.Add(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.currentmap);
                MapEvent.vars.Add(0);
                MapEvent.tiles.Add(new Coords(-1, -1, 0));
                Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(MapEvent);

                //Enter map anim
                Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().EnterMapAnim();
            }
            else
            {
                // On a failed load the old SaveData is still in place, so only the window is
                // re-enabled and an error shown.
                Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Saves, true, true);
                Ptr_MapEngineObj.GetComponent<MapEngine>().FlashText("载入失败！" + ErrorMessage, new Vector2(0, 0), 20);
                Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(22);
            }
        }
    }

    bool SaveGame(int slot)
    {
        // Matches the relative path GetFileName gives desktop builds; other devices write into a
        // directory that is not created here.
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            Directory.CreateDirectory("Saves");
        }

        string SaveFileName = GetFileName(slot);

        try
        {
            // Writing to a .tmp file first means a failure during writing leaves any existing save
            // untouched until the finished file replaces it.
            string TempFileName = SaveFileName + ".tmp";
            using (FileStream stream = new FileStream(TempFileName, FileMode.Create, FileAccess.Write))
            {
                // The format "MM/dd/yyyy hh:mm:ss tt" yields 22 characters, within the 50-byte
                // time field.
                string timestr = "" + System.DateTime.Now.ToString("MM/dd/yyyy") + " " + System.DateTime.Now.ToString("hh:mm:ss tt");

                //Convert to bytes
                string datstr = Ptr_Names[slot].GetComponent<Text>().text;

                byte[] safeBytes = new byte[(VERSION_LENGTH + NAME_LENGTH + TIME_LENGTH)];

                for (int i = 0; i < safeBytes.Length; i++)
                {
                    safeBytes[i] = 0;
                }

                byte[] versionBytes = System.BitConverter.GetBytes(_VERSION);
                for (int i = 0; i < versionBytes.Length && i < VERSION_LENGTH; i++)
                {
                    safeBytes[i] = versionBytes[i];
                }

                // Names are cut to 20 bytes; a longer name keeps only its first 20 bytes, even if
                // that splits a multi-byte character.
                byte[] nameBytes = System.Text.Encoding.Default.GetBytes(datstr);
                for (int i = 0; i < nameBytes.Length && i < NAME_LENGTH; i++)
                {
                    safeBytes[i + VERSION_LENGTH] = nameBytes[i];
                }

                byte[] ptrBytes = System.Text.Encoding.Default.GetBytes(timestr);
                for (int i = 0; i < ptrBytes.Length && i < TIME_LENGTH; i++)
                {
                    safeBytes[i + NAME_LENGTH + VERSION_LENGTH] = ptrBytes[i];
                }

                //Write byte arrays
                stream.Write(safeBytes, 0, safeBytes.Length);

                BinaryFormatter formatter = new BinaryFormatter();

                // The game data follows the 74 header bytes in the same stream, which is why
                // LoadGame reads past them before deserializing.
                formatter.Serialize(stream, Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData);

                stream.Flush();
                stream.Close();
                stream.Dispose();
            }

            // File.Replace needs an existing target, so a first save for a slot moves the temp
            // file instead.
            if (File.Exists(SaveFileName))
            {
                File.Replace(TempFileName, SaveFileName, null);
            }
            else
            {
                File.Move(TempFileName, SaveFileName);
            }
        }
        catch (System.Exception E)
        {
            ErrorMessage = E.ToString();
            Debug.Log("SaveGame() Error: " + ErrorMessage);
            return false;
        }

        Debug.Log("SaveGame " + SaveFileName);
        return true;
    }

    bool LoadGame(int slot)
    {
        // The check uses the version cached by LoadSaveNames; a file holding version 126 fails
        // with "v126 VS v127" and is never opened.
        if (Versions[slot] != _VERSION)
        {
            ErrorMessage = "Incompatable Save File Versions: v" + (Versions[slot]) + " VS v" + _VERSION;
            Debug.Log("LoadGame() Error: " + ErrorMessage);
            return false;
        }

        string SaveFileName = GetFileName(slot);

        try
        {
            using (Stream stream = File.Open(SaveFileName, FileMode.Open))
            {
                byte[] safeBytes = new byte[VERSION_LENGTH + NAME_LENGTH + TIME_LENGTH];

                // Skips the header so the stream is positioned at the serialized data.
                stream.Read(safeBytes, 0, safeBytes.Length);

                //Set data from load here
                BinaryFormatter formatter = new BinaryFormatter();
                // Restricts which types the file may name, per SaveDataBinder below.
                formatter.Binder = new SaveDataBinder();
                MapEngine.SaveDataClass loaded = (MapEngine.SaveDataClass)formatter.Deserialize(stream);
                // The map closes only once the file has been read, so a failed load leaves the game as it was.
                Ptr_MapEngineObj.GetComponent<MapEngine>().CloseCurrentMap();
                Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData = loaded;

                //Close File
                stream.Flush();
                stream.Close();
                stream.Dispose();
            }
        }
        catch (System.Exception E)
        {
            ErrorMessage = E.ToString();
            Debug.Log("LoadGame() Error: " + ErrorMessage);
            return false;
        }

        Debug.Log("LoadGame " + SaveFileName);
        return true;
    }

    /// <summary>
    /// Load must have run first so the close callback is set.
    /// </summary>
    public void Close()
    {
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
        Ptr_Close();
    }

    // A save holds only the game's own classes and lists of them or of plain values; a file that
    // names any other type fails to load before that type is made.
    class SaveDataBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// Resolves the type from its assembly-qualified name; a name that cannot be resolved gives
        /// null and is rejected like any other type outside the allowed set.
        /// </summary>
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            if (!IsSaveDataType(type))
                throw new System.Runtime.Serialization.SerializationException("Not a save data type: " + typeName);
            return type;
        }

        static bool IsSaveDataType(System.Type type)
        {
            if (type == null) return false;
            if (type.IsPrimitive || type == typeof(string) || type.Assembly == typeof(MapEngine).Assembly) return true;
            // Lists are checked by their element type, recursing so List<List<int>> passes through
            // List<int> down to int; other generic collections such as dictionaries are rejected.
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>) && IsSaveDataType(type.GetGenericArguments()[0]);
        }
    }
}
