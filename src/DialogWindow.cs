/*
 * Drives a modal dialog box over the map. Entry methods such as ReadSign, TalkToGhost, Narration
 * and GetTreasure first call Load to reset and show the box. They then set the speaker graphic,
 * fill the Dialog queue from the text tables, and show the first page. Update feeds key presses
 * and an optional timer into Close, which pages through the queue and refuses to close while a
 * yes/no answer is pending or the 0.2 second guard is running. When the queue is empty, Close
 * queues the close animation and any follow-up map event on the map engine's event system, while
 * Yes and No load the chosen reply and page on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class DialogWindow : MonoBehaviour
{
	/// <summary>
	/// Scene references set from the inspector; Ptr_MapEngineObj supplies the map, sound, save data
	/// and event queue that every flow here goes through.
	/// </summary>
	public GameObject Ptr_MapEngineObj;
	public GameObject Ptr_ControlPad;
	public GameObject Ptr_ItemInfoWindow;
	public GameObject Ptr_MapScreenBtn;
	public GameObject Ptr_Treasure;
	public GameObject Ptr_Number;
	public GameObject Ptr_T_Icon;
	public GameObject Ptr_T_Name;
	public GameObject Ptr_NumberText;
	public GameObject Ptr_Dialog;
	public GameObject Ptr_DialogBG;
	public GameObject Ptr_Background;
	public GameObject Ptr_Box;
	public GameObject Ptr_YesNoBG;
	public GameObject Ptr_More;
	/// <summary>
	/// True from Load until Close finishes; Update does nothing while it is false, and Close
	/// ignores calls.
	/// </summary>
	public bool isopen;
	private bool initialized;
	/// <summary>
	/// Speaker graphic, built on the first Load and reused afterwards; initialized records that it
	/// exists.
	/// </summary>
	private GameObject UnitGFX;
	/// <summary>
	/// Seconds left in the input guard. Each entry method and each new page sets it to 0.2. While
	/// it is above zero, Update only counts it down and Close refuses to act, so the key that
	/// opened or advanced the box can't also skip the next page.
	/// </summary>
	private float delaybuffer;
	/// <summary>
	/// Map event id queued when the box finally closes; 0 means none. Load clears it, and the text
	/// tables or GetTreasure set it.
	/// </summary>
	private int mapevent;
	/// <summary>
	/// Pending pages, front first. LoadNextDialogPart removes index 0, and Close only closes once
	/// the list is empty.
	/// </summary>
	private List<string> Dialog = new List<string>();
	/// <summary>
	/// Dialog ids that Yes and No load; question entries in LoadNPCDialogText set them together
	/// with yesnoanswerreq.
	/// </summary>
	private int yesanswer;
	private int noanswer;
	/// <summary>
	/// While this is true, Close returns at once, so the box stays open until Yes or No clears it.
	/// </summary>
	private bool yesnoanswerreq;
	/// <summary>
	/// Sound id that CloseAnimation queues; GetTreasure sets it to 50.
	/// </summary>
	private int ExitSound = 49;
	/// <summary>
	/// When set, Update adds frame time to Timer_countdown and calls Close once it reaches
	/// Timer_amount seconds.
	/// </summary>
	private bool istimed;
	private float Timer_countdown;
	private float Timer_amount;

	public void Init()
	{

	}

	private void Update()
	{
		if (!isopen)
		{
			return;
		}

		//close on enter
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
		{
			// Close still ignores this while delaybuffer is above zero, so pressing Return in the
			// first 0.2 seconds does nothing.
			Close();
			return;
		}

		//delay shit
		if (delaybuffer > 0)
		{
			// Returning while the guard counts down keeps both the any-key check and the timer
			// from running, so a 2 second timer closes about 2.2 seconds after opening.
			delaybuffer -= Time.deltaTime;
			if (delaybuffer < 0f)
			{
				delaybuffer = 0f;
			}

			return;
		}

		//close check
		if (Input.anyKey)
		{
			// A held key reaches this every frame, but each page shown by Close sets the guard
			// again, so a held key advances at most one page per 0.2 seconds.
			Close();
			return;
		}

		//timer

		if (istimed == true)
		{
			Timer_countdown += Time.deltaTime;
			if (Timer_countdown >= Timer_amount)
			{
				// The countdown resets before Close, so when pages remain, each page gets the full
				// Timer_amount; the last call closes the box, and Close clears istimed.
				Timer_countdown = 0f;
				Close();
			}
		}
	}

    /// <summary>
    /// The tile's object graphic becomes the speaker image, and the index of the info layer entry
    /// at that position picks the text in LoadSignText.
    /// </summary>
    public void ReadSign(int mapx, int mapy, TileLUTClass TileLUT)
    {
        delaybuffer = 0.2f;

        // Load must run before UnitGFX is used, because the first Load creates it.
        Load();

		Ptr_Dialog.SetActive(true);

        //MAPENGINE
        MapClass cMap = Ptr_MapEngineObj.GetComponent<MapEngine>().GetCurrentMapPtr();

        //set calligraphy

        int tile = cMap.objectlayer.GetTileAt(mapx, mapy);

        UnitGFX.GetComponent<UnitGFXClass>().SetTileDialog(tile, TileLUT);

        //text for the sign
        MapClass.InfoLayerClass temp = cMap.GetInfoForPos(mapx, mapy);

        //LoadData
        LoadSignText(temp.index);

        //StartDialog
        LoadNextDialogPart();
    }

    /// <summary>
    /// index selects the shop in the save data whose type supplies the displayed name; the text is
    /// always table entry 11.
    /// </summary>
    public void DoorLocked(int index, int mapx, int mapy, TileLUTClass TileLUT)
    {
        delaybuffer = 0.2f;

        Load();

        Ptr_Dialog.SetActive(true);

        //MAPENGINE
        MapClass cMap = Ptr_MapEngineObj.GetComponent<MapEngine>().GetCurrentMapPtr();

        int tile = cMap.objectlayer.GetTileAt(mapx, mapy);

        UnitGFX.GetComponent<UnitGFXClass>().SetTileDialog(tile, TileLUT);

        //name of the shop behind the door
        string shopname = ShopsClass.GetShopName(Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Shops.ShopList[index].type);

        UnitGFX.GetComponent<UnitGFXClass>().SetName(shopname);

        //locked text
        LoadNPCDialogText(11);

        //StartDialog
        LoadNextDialogPart();
    }

    public void Switch(int graphic, string name, int dialog, TileLUTClass TileLUT)
    {
        delaybuffer = 0.2f;

		Load();

        // unit to speak
        Ptr_Dialog.SetActive(true);

		//img for tile
		UnitGFX.GetComponent<UnitGFXClass>().SetTileDialog(graphic, TileLUT);

        //get shit from table
        LoadNPCDialogText(dialog);

        //StartDialog
        LoadNextDialogPart();
    }

    /// <summary>
    /// The timer values are stored before Load; time is in seconds and only starts counting in
    /// Update after the guard runs out.
    /// </summary>
    public void TalkToGhost(int graphic, string name, int dialog, bool timed = false, float time = 0f)
    {
        istimed = timed;
        Timer_amount = time;
        Timer_countdown = 0f;


        delaybuffer = 0.2f;


        Load();

        //img for tile
        UnitGFX.GetComponent<UnitGFXClass>().SetGhostDialog(graphic, name);

        // unit to speak
        Ptr_Dialog.SetActive(true);

        //get shit from table
        LoadNPCDialogText(dialog);

        //StartDialog
        LoadNextDialogPart();
    }

    public void Narration( int dialog, bool timed = false, float time = 0f)
    {
        istimed = timed;
        Timer_amount = time;
        Timer_countdown = 0f;

        delaybuffer = 0.2f;

        Load();

        // Hides the speaker graphic so that only the text shows.
        UnitGFX.GetComponent<UnitGFXClass>().DeactivateAll();

     
        // unit to speak
        Ptr_Dialog.SetActive(true);

        //get shit from table
        LoadNPCDialogText(dialog);

        //StartDialog
        LoadNextDialogPart();
    }

    /// <summary>
    /// The first party member is used as the speaker image, so the party needs at least one member.
    /// </summary>
    public void TalkToParty(PartyClass Ptr_P, int dialog, bool timed = false, float time = 0f)
    {
        istimed = timed;
        Timer_amount = time;
        Timer_countdown = 0f;


        delaybuffer = 0.2f;

        Load();

        //img for tile
        UnitGFX.GetComponent<UnitGFXClass>().SetUnitDialog(Ptr_P.members[0]);

        // unit to speak
        Ptr_Dialog.SetActive(true);

        //get shit from table
        LoadNPCDialogText(dialog);

        //StartDialog
        LoadNextDialogPart();
    }

    /// <summary>
    /// Example: with three pages queued, the first call shows page one with the more marker. The
    /// next two Close calls show pages two and three, the last one without the marker, and the
    /// following Close closes the box. On an empty queue, this only hides the marker.
    /// </summary>
    public void LoadNextDialogPart()
    {
        Ptr_More.SetActive(false);

        if (Dialog.Count > 0)
        {
            delaybuffer = 0.2f;

            Ptr_Dialog.GetComponent<Text>().text = Dialog[0];

            Dialog.RemoveAt(0);

            if (Dialog.Count > 0)
            {
                Ptr_More.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the treasure panel instead of dialog text and grants the slot's contents. The panel
    /// starts with the empty-slot text, which the found item's icon, count and name replace. mpev
    /// is stored at the end because the Load call above clears mapevent.
    /// </summary>
    public void GetTreasure(ItemSlotClass treasure, int graphic, int sound, TileLUTClass TileLUT, int mpev)
    {
        Debug.Log("获得宝藏！");

        delaybuffer = 0.2f;

        Load();

        ExitSound = 50;

        //text
        Ptr_Treasure.SetActive(true);

        Ptr_T_Icon.SetActive(false);
        Ptr_T_Name.SetActive(true);

        Ptr_T_Name.GetComponent<Text>().text = "空的!";

        //set calligraphy
        UnitGFX.GetComponent<UnitGFXClass>().SetTileDialog(graphic, TileLUT);

        //get items
        if (!treasure.IsEmpty())
        {
            Ptr_Treasure.SetActive(true);

            Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(sound); //play pickup sound

            // Item type 1 is added as gold, with the combined party luck skill passed to Give; any
            // other item goes into the backpack.
            if (treasure.item.type == 1)
            {
                Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Gold.Give(//give gold, add partyluck
                        treasure.number,
                        Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.PlayerParty.GetCombinedPartySkill(SkillLUTClass.LUCK, true)
                    );
            }
            else
            {
                ////Otherwise, we place it in our backpack
                Ptr_MapEngineObj.GetComponent<MapEngine>().SaveData.Backpack.AddItem(treasure, 0, false);
            }

            // ICON
            Ptr_T_Icon.SetActive(true);

            Ptr_Number.SetActive(true); //in case we don't have one for gold

            // The item's icon index selects a sprite from the icon objects held by ItemInfoWindow.
            Ptr_T_Icon.GetComponent<UnityEngine.UI.Image>().sprite = Ptr_ItemInfoWindow.GetComponent<ItemInfoWindow>().IconGFX[treasure.item.GetIcon()].GetComponent<SpriteRenderer>().sprite;

            Ptr_NumberText.GetComponent<Text>().text = treasure.number.ToString();
            Ptr_T_Name.GetComponent<Text>().text = treasure.item.name;

            // The slot is cleared only after its contents have been granted and displayed.
            treasure.Clear();
        }

        mapevent = mpev;
    }

    /// <summary>
    /// Takes the chest's contents from the current map and shows them with pickup sound 21 and no
    /// follow-up event.
    /// </summary>
    public void OpenChest(int mapx, int mapy, TileLUTClass TileLUT)
    {
        // MAP
        MapClass cMap = Ptr_MapEngineObj.GetComponent<MapEngine>().GetCurrentMapPtr();

        // set from classes
        ItemSlotClass temp = cMap.OpenChest(mapx, mapy);

        //get tile 
        int tile = cMap.objectlayer.GetTileAt(mapx, mapy);

        GetTreasure(temp, tile, 21, TileLUT, 0);
    }

    /// <summary>
    /// Hides only the background; isopen and the page queue are left unchanged.
    /// </summary>
    public void ShutDown()
    {
        Ptr_Background.SetActive(false);
    }

    /// <summary>
    /// Shared setup for every entry method: clears the question flag and the follow-up event,
    /// switches the map engine to window 11, and drops the input that opened the box. The Dialog
    /// queue is not cleared here.
    /// </summary>
    public void Load()
    {
        yesnoanswerreq = false;
        mapevent = 0;

        Ptr_MapEngineObj.GetComponent<MapEngine>().OpenWindow(11);

        // Resetting the axes and locking the control pad until release keep the key or touch that
        // opened the box from being read as a close.
        Input.ResetInputAxes();
        Ptr_MapEngineObj.GetComponent<MapEngine>().ControlPadObj.GetComponent<ControlPadClass>().LockTheControllerUntilUp();
        isopen = true;

        if (!initialized)
        {
            initialized = true;

            //make a unit tile for the speaker
            UnitGFX = MapEngine.MakeCopyOfObj(Ptr_MapEngineObj.GetComponent<MapEngine>().UnitGFXObj);
            UnitGFX.name = "ICON";
            UnitGFX.transform.SetParent(Ptr_Background.transform);
            UnitGFX.GetComponent<UnitGFXClass>().Init(0, "GUI", false);
            UnitGFX.GetComponent<UnitGFXClass>().SetPos(new DVec2(0, 1.4f));
        }

        //have to deactivate these, even though we're turning it all off...
        Ptr_Treasure.SetActive(false);
        Ptr_Dialog.SetActive(false);

        Ptr_Background.SetActive(true);
        Ptr_Number.SetActive(false);
        Ptr_YesNoBG.SetActive(false);
        Ptr_More.SetActive(false);
    }

    public void HideUnit()
    {
        // This check covers calls made before the first Load has created UnitGFX.
        if (UnitGFX != null)
        {
            UnitGFX.GetComponent<UnitGFXClass>().DeactivateAll();
        }
    }

    /// <summary>
    /// The check order matters: the pending-question and guard checks come before paging, so
    /// neither a held key nor the timer can skip a yes/no question or move past a page in its first
    /// 0.2 seconds.
    /// </summary>
    public void Close()
    {
        if (!isopen)
        {
            return;
        }

        if (yesnoanswerreq)
        {
            return;
        }

        if (delaybuffer > 0f)
        {
			return;
        }

        if (Dialog.Count > 0)
        {
            LoadNextDialogPart();
            return;
        }

        // isopen is cleared before queuing, so any later call returns at the first check.
        isopen = false;
        istimed = false;

        CloseAnimation();

        //let mapengine know we should look for events
        if (mapevent > 0)
        {
            // Queued after the close sequence, so the follow-up event runs after the 0.2 second
            // wait that CloseAnimation adds.
            MapEventClass NewEvent = new MapEventClass();
            NewEvent.type = MapEventDefs.TYPE_LOADMAPEVENT;
            NewEvent.vars.Add(mapevent);
            Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewEvent);
        }
    }

    /// <summary>
    /// Queues, in order: an optional sound, showing the background, the box-open animation (1),
    /// and then an event of the given type carrying ID and tile (x, y).
    /// </summary>
    public void OpenAnimation(int type, int ID, int x, int y, int playsound)
    {

        // A playsound of 0 or less queues no sound.
        if (playsound > 0)
        {
            MapEventClass NewEvent1 = new MapEventClass();
            NewEvent1.type = MapEventDefs.TYPE_PLAYSOUND;
            NewEvent1.vars.Add(playsound);
            Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewEvent1);
        }

        MapEventClass NewEvent = new MapEventClass();
        NewEvent.type = MapEventDefs.TYPE_SETOBJECTACTIVE;
        NewEvent.objects.Add(Ptr_Background);
        NewEvent.truefalse = true;
        Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewEvent);

        NewEvent = new MapEventClass();
        NewEvent.type = MapEventDefs.TYPE_MAKEPARTYLEAVEMAP;
        NewEvent.vars.Add(1);
        Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewEvent);

        NewEvent = new MapEventClass();
        NewEvent.type = type;
        NewEvent.vars.Add(ID);
        NewEvent.tiles.Add(new Coords(x, y, 0));
        Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewEvent);
    }

    /// <summary>
    /// Queue order is the close sequence: exit sound, back to the map window (1), the box-exit
    /// animation (2), hide background, then a 0.2s wait before later events run.
    /// </summary>
    public void CloseAnimation()
    {
        //hide the unit
        HideUnit();

        //play sound
        MapEventClass NewEvent = new MapEventClass();
        // The speaker graphic above was hidden at once, while the rest of this sequence runs
        // through the event queue.
        NewEvent.type = MapEventDefs.TYPE_PLAYSOUND;
        NewEvent.vars.Add(ExitSound); //exit sound
        Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewEvent);

        NewEvent = new MapEventClass();
        NewEvent.type = MapEventDefs.TYPE_LOADWINDOW;
        NewEvent.vars.Add(1);
        Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewEvent);

        NewEvent = new MapEventClass();
        NewEvent.type = MapEventDefs.TYPE_MAKEPARTYLEAVEMAP;
        NewEvent.vars.Add(2);
        Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewEvent);

        NewEvent = new MapEventClass();
        NewEvent.type = MapEventDefs.TYPE_SETOBJECTACTIVE;
        NewEvent.objects.Add(Ptr_Background);
        NewEvent.truefalse = false;
        Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewEvent);

        NewEvent = new MapEventClass();
        NewEvent.Wait(.2f); //halt everything until we know for sure we've closed it
        Ptr_MapEngineObj.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent(NewEvent);
    }

    /// <summary>
    /// Clears the question flag before loading the reply, since Close would otherwise return at
    /// once. Close then shows the reply's first page, unless the guard is still running, in which
    /// case the next key press shows it.
    /// </summary>
    public void Yes()
    {
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

        yesnoanswerreq = false;

        Ptr_YesNoBG.SetActive(false);

        LoadNPCDialogText(yesanswer);

        Close();
    }

    /// <summary>
    /// Same as Yes, but loads the no-branch id.
    /// </summary>
    public void No()
    {
        Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);

        yesnoanswerreq = false;

        Ptr_YesNoBG.SetActive(false);

        LoadNPCDialogText(noanswer);

        Close();
    }
}
