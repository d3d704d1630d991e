/*
 * Runs a first-in, first-out queue of map events: callers append MapEventClass records through
 * AddEvent or the builder helpers, and the owner calls HandleEvents with the elapsed time.
 * HandleEvents works only on the head event and removes it once its delete flag is set. Each event
 * type reads its parameters from the record's parallel lists. It either acts once or keeps its
 * progress in fired and time across calls, for fades, slides, shakes and walks. RunEventSequence
 * holds numbered scripted scenes that queue events and may also change game state on the spot,
 * before anything they queued runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;



/// <summary>
/// Every GameObject field below is set in the inspector and dereferenced without a guard by the
/// branches that use it. Each must therefore be assigned, with the expected component attached,
/// before HandleEvents reaches an event that needs it.
/// </summary>
public class MapEventSystem : MonoBehaviour
{
  /// <summary>
  /// Nearly every branch calls GetComponent&lt;MapEngine&gt;() on this object at the point of use
  /// instead of caching the result, so the component has to stay attached while events are queued.
  /// The map engine owns the save data, windows, parties, sound and music that the events act on.
  /// </summary>
  public GameObject Ptr_MapEngine;
  /// <summary>
  /// Source of the special-effect prefabs copied by MAPCOPYEFFECTSTATIC, of the rising-text prefab
  /// copied by POPGUITEXT, and of the combat cue that MMPARTYWALKEVENT clears and refills.
  /// </summary>
  public GameObject Ptr_CombatEngine;
  /// <summary>
  /// Read only by the FLASHOBJECT branch, which hands it the sprite renderers it collected.
  /// </summary>
  public GameObject Ptr_GameEngine;
  /// <summary>
  /// Target object for the large static effect that sequence 273 attaches at (-0.67, 0).
  /// </summary>
  public GameObject MapFrame;
  /// <summary>
  /// The four covers are switched on only during an enter or exit map animation and hidden again on
  /// its last frame. All four are sized from this top cover's sprite bounds, so they are expected
  /// to share one sprite size.
  /// </summary>
  public GameObject WindowCover_Top;
  public GameObject WindowCover_Right;
  public GameObject WindowCover_Bottom;
  public GameObject WindowCover_Left;
  /// <summary>
  /// SpriteRenderer overlay on the map. The map animations and SETBLACKSCREENVISIBILITY only toggle
  /// it, BLACKOUTMM tints it in, and MM_FADEIN tints it out, then resets it to opaque black and
  /// hides it.
  /// </summary>
  public GameObject BlackScreen;
  /// <summary>
  /// Switched together with the black screen by both map animations, and on its own by
  /// SETMMCOVERVISIBILTY.
  /// </summary>
  public GameObject MMCover;
  /// <summary>
  /// A UI Image rather than a SpriteRenderer, so its color is written through the Image component.
  /// The GUI fade events, GUIBACKGROUND_VISIBLE and BlackOutWithGuiFadeInFadeOut all write to it,
  /// and the last writer wins.
  /// </summary>
  public GameObject GuiFadeInFadeOut;
  /// <summary>
  /// Advanced every frame by Update; FULLFLASH events only start a flash on it.
  /// </summary>
  public GameObject Ptr_FlashLayer;


  /// <summary>
  /// Execution order is insertion order. Only index 0 is ever worked on. An event leaves the list
  /// only when its delete flag is found set at the end of a HandleEvents call, or when ClearEvents
  /// empties the list.
  /// </summary>
  private List<MapEventClass> Events = new List<MapEventClass>();
  /// <summary>
  /// Panel whose party buttons are the targets for level-up flashes, popup text and bar refreshes.
  /// It is reloaded by the scripts after the player party's roster changes.
  /// </summary>
  public GameObject Ptr_PlayerUnitPanel;

  //Debugging
  public int NumberOfEvents;
  /// <summary>
  /// Both fields are rewritten at the start of each HandleEvents call. NumberOfEvents holds the
  /// count before that call removes anything, and EventType stays 0 unless a head event exists.
  /// </summary>
  public int EventType;


  //----------------------------------------------------------------------
  //Init
  //----------------------------------------------------------------------
  public void Init()
  {
    // Emptying the queue here means a fresh start never resumes a half-played fade, walk or shake
    // left over from earlier. Any overlay those events had switched on stays as it was.
    ClearEvents();
  }


  //----------------------------------------------------------------------
  //Update
  //----------------------------------------------------------------------
  //Update is for timed events such as the flashes on the map
  void Update()
  {
    // Runs every frame whether or not events are queued. This lets a flash started by a one-shot
    // FULLFLASH event keep animating after that event has already left the queue.
    Ptr_FlashLayer.GetComponent<FlashLayerClass>().UpdateFlashLayer( Time.deltaTime );
  }


  //----------------------------------------------------------------------
  //AreEventsRunning
  //----------------------------------------------------------------------
  public bool AreEventsRunning()
  {
    // True whenever anything is queued. Callers that must wait for scripted events should test
    // this rather than HandleEvents's result. An unfinished MAPMOVEPARTY or an ENGINECYCLE makes
    // HandleEvents return false while events remain.
    if (Events.Count > 0)
    {
      return true;
    }

    return false;
  }


  //----------------------------------------------------------------------
  //GetCurrentEventType
  //----------------------------------------------------------------------
  public int GetCurrentEventType()
  {
    // Returns 0 for an empty queue; otherwise it returns the type of the head event, which is the
    // one HandleEvents works on next.
    int r = 0;

    if (AreEventsRunning())
    {
      r = Events[0].type;
    }

    return r;
  }


  //----------------------------------------------------------------------
  //BlackOutWithGuiFadeInFadeOut
  //----------------------------------------------------------------------
  public void BlackOutWithGuiFadeInFadeOut()
  {
    // Bypasses the queue: the overlay becomes active and opaque black at once. It stays that way
    // until a queued GUI fade or GUIBACKGROUND_VISIBLE event writes its color again.
    GuiFadeInFadeOut.SetActive(true);

    GuiFadeInFadeOut.GetComponent<Image>().color = new Color(0,0,0,1);
  }


  //----------------------------------------------------------------------
  //HandleEvents
  //----------------------------------------------------------------------
  //Return = Whether the caller of this function should halt due to a cycle
  //         command or that an event is running
  public bool HandleEvents( float time )
  {
    // r starts false so an empty queue never halts the caller. It turns true as soon as a head
    // event exists, and only ENGINECYCLE and an unfinished MAPMOVEPARTY set it back to false.
    bool r = false;
    NumberOfEvents = Events.Count;
    EventType = 0;

    if (Events.Count > 0)
    {
      r = true;

      // Only the head is processed per call, so an instant event costs one call: ten queued
      // PLAYSOUND events need ten calls to drain. After the switch, Events[0] is read again for
      // the timed and delete checks.
      MapEventClass ev = Events[0];

      EventType = ev.type;

      // A branch finishes by setting ev.delete, or through the timed block after the switch in the
      // case of MAKEPARTYLEAVEMAP. Until then it stays at the head and runs again on the next
      // call, carrying its progress in fired and time.
      switch( ev.type )
      {
        //ENTER MAP
        case (int)MapEventDefs.TYPE_ENTERMAPANIM:
        {
          // First call only: the black screen and map cover are hidden and the four covers shown.
          // The fired guard keeps later calls from showing the covers again after the last frame
          // has hidden them.
          if (ev.fired == false)
          {
            ev.fired = true;

            BlackScreen.SetActive(false);
            MMCover.SetActive(false);

            WindowCover_Top.SetActive(true);
            WindowCover_Right.SetActive(true);
            WindowCover_Bottom.SetActive(true);
            WindowCover_Left.SetActive(true);
          }

          // ev.time starts at 0.25 from EnterMapAnim and counts down by the caller's elapsed time,
          // so the factor ev.time / 0.25 used below falls from 1 to 0.
          ev.time -= time;

          // On the frame the timer runs out, the covers are hidden and time is pinned to 0. The
          // positions written below for that frame are then exactly the end positions.
          if( ev.time <= 0 )
          {
            ev.delete = true;

            WindowCover_Top.SetActive(false);
            WindowCover_Right.SetActive(false);
            WindowCover_Bottom.SetActive(false);
            WindowCover_Left.SetActive(false);

            ev.time = 0;
          }

          // Start positions are built around the party graphic's position, read afresh on each
          // call. The opening therefore spreads out from where the player stands and follows the
          // graphic if it moves during the animation.
          Vector2 playerpos = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.Ptr_MapGraphic.GetComponent<UnitGFXClass>().GetPos();

          float width = WindowCover_Top.GetComponent<SpriteRenderer>().bounds.size.x;
          float height = WindowCover_Top.GetComponent<SpriteRenderer>().bounds.size.y;

          Vector2 topendpos = new Vector2(-0.66f, 5.8f);
          // The top cover's start y is its end y lowered by half its height and shifted by the
          // player's y. For height 4 and player y 1 that is 5.8 - 2 + 1 = 4.8.
          Vector2 topstartpos = new Vector2(-0.66f, 5.8f - (height / 2) + playerpos.y);

          // Lerp(end, start, t) gives the start position at t = 1 and the end position at t = 0.
          // With the numbers above and 0.125 s left, t = 0.5 and the cover sits at y = 5.3.
          // Vector2.Lerp clamps t to [0, 1], so a starting time above 0.25 would hold the covers
          // at their start until it dropped below 0.25.
          WindowCover_Top.transform.position = Vector2.Lerp( topendpos, topstartpos, ev.time / 0.25f );


          Vector2 bottomendpos = new Vector2(-0.66f, -5.8f);
          // Mirror of the top cover, raised from -5.8 by half the height. For height 4 and player
          // y 1 the start is -5.8 + 2 + 1 = -2.8.
          Vector2 bottomstartpos = new Vector2(-0.66f, -5.8f + (height / 2) + playerpos.y);

          WindowCover_Bottom.transform.position = Vector2.Lerp( bottomendpos, bottomstartpos, ev.time / 0.25f );


          Vector2 rightendpos = new Vector2(6.2f, 0.0f);
          // Start x works out to 6.2 - width / 2 + player x + 0.6. For width 4 and player x 0 that
          // is 4.8.
          Vector2 rightstartpos = new Vector2(6.2f - (width / 2) + (playerpos.x + 1.4f) - 0.8f, 0.0f);

          WindowCover_Right.transform.position = Vector2.Lerp( rightendpos, rightstartpos, ev.time / 0.25f );


          Vector2 leftendpos = new Vector2(-7.6f, 0.0f);
          // Start x is -7.6 + width / 2 + player x + 0.8. For width 4 and player x 0 that is -4.8,
          // so with the player at x 0 the two side covers start 9.6 apart.
          Vector2 leftstartpos = new Vector2(-7.6f + (width / 2) + playerpos.x + 0.8f, 0.0f);

          WindowCover_Left.transform.position = Vector2.Lerp( leftendpos, leftstartpos, ev.time / 0.25f );
        }

        break;


        //EXIT MAP
        case (int)MapEventDefs.TYPE_EXITMAPANIM:
        {
          // Same first-call setup as the enter animation. What differs is the state left at the
          // end and the order of the Lerp arguments.
          if (ev.fired == false)
          {
            ev.fired = true;

            BlackScreen.SetActive(false);
            MMCover.SetActive(false);

            WindowCover_Top.SetActive(true);
            WindowCover_Right.SetActive(true);
            WindowCover_Bottom.SetActive(true);
            WindowCover_Left.SetActive(true);
          }

          ev.time -= time;

          // When the close finishes, the black screen and map cover are turned on and the covers
          // hidden. This leaves the view blacked out for whatever is queued next, such as the map
          // load that sequence 277 queues right after ExitMapAnim.
          if( ev.time <= 0 )
          {
            ev.delete = true;

            BlackScreen.SetActive(true);
            MMCover.SetActive(true);

            WindowCover_Top.SetActive(false);
            WindowCover_Right.SetActive(false);
            WindowCover_Bottom.SetActive(false);
            WindowCover_Left.SetActive(false);

            ev.time = 0;
          }

          Vector2 playerpos = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.Ptr_MapGraphic.GetComponent<UnitGFXClass>().GetPos();

          float width = WindowCover_Top.GetComponent<SpriteRenderer>().bounds.size.x;
          float height = WindowCover_Top.GetComponent<SpriteRenderer>().bounds.size.y;

          Vector2 topendpos = new Vector2(-0.66f, 5.8f);
          Vector2 topstartpos = new Vector2(-0.66f, 5.8f - (height / 2) + playerpos.y);

          // The Lerp arguments are swapped from the enter branch. At t = 1 the cover is at its
          // outer end position, and at t = 0 it has reached the start position near the player, so
          // the covers close in as time runs out.
          WindowCover_Top.transform.position = Vector2.Lerp( topstartpos, topendpos, ev.time / 0.25f );


          Vector2 bottomendpos = new Vector2(-0.66f, -5.8f);
          Vector2 bottomstartpos = new Vector2(-0.66f, -5.8f + (height / 2) + playerpos.y);

          WindowCover_Bottom.transform.position = Vector2.Lerp( bottomstartpos, bottomendpos, ev.time / 0.25f );


          Vector2 rightendpos = new Vector2(6.2f, 0.0f);
          Vector2 rightstartpos = new Vector2(6.2f - (width / 2) + (playerpos.x + 1.4f) - 0.8f, 0.0f);

          WindowCover_Right.transform.position = Vector2.Lerp( rightstartpos, rightendpos, ev.time / 0.25f );


          Vector2 leftendpos = new Vector2(-7.6f, 0.0f);
          Vector2 leftstartpos = new Vector2(-7.6f + (width / 2) + playerpos.x + 0.8f, 0.0f);

          WindowCover_Left.transform.position = Vector2.Lerp( leftstartpos, leftendpos, ev.time / 0.25f );
        }

        break;



        case (int)MapEventDefs.TYPE_LOADNEWMAP:
        {
          // This branch takes two calls: the first fires LoadMap and the second only marks
          // deletion. The queue therefore holds for at least one call after the load before the
          // next event runs.
          Debug.Log("MapEventDefs.TYPE_LOADNEWMAP");
          if (ev.fired == false)
          {
            ev.fired = true;
            bool usemusicwindow = false;
            // vars[0] is the map index and vars[1] acts as an on/off switch for the music-window
            // argument, so both entries must exist. Sequence 400 passes 0 and sequence 277 passes
            // 1. truefalse and the raw tiles[0] are passed through unchanged.
            if (ev.vars[1] > 0)
            {
              usemusicwindow = true;
            }
            Ptr_MapEngine.GetComponent<MapEngine>().LoadMap(ev.vars[0], ev.truefalse, usemusicwindow, ev.tiles[0].x, ev.tiles[0].y);
          }
          else
          {
            ev.delete = true;
          }
        }

        break;


        case (int)MapEventDefs.TYPE_SETBLACKSCREENVISIBILITY:
        {
          Debug.Log("MapEventDefs.TYPE_SETBLACKSCREENVISIBILITY = " + ev.truefalse );

          // Instant branches like this one act and mark themselves for deletion in the same call,
          // so they take effect on the frame they reach the head.
          BlackScreen.SetActive( ev.truefalse );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_SETMMCOVERVISIBILTY:
        {
          Debug.Log("MapEventDefs.TYPE_SETMMCOVERVISIBILTY = " + ev.truefalse );

          MMCover.SetActive( ev.truefalse );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_SETENGINEFREEZE:
        {
          Debug.Log("MapEventDefs.TYPE_SETENGINEFREEZE = " + ev.truefalse );

          // The flag is passed straight to SetPauseEngine. The UNITWINDOW branch also calls it
          // with true when it opens the unit window.
          Ptr_MapEngine.GetComponent<MapEngine>().SetPauseEngine( ev.truefalse );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_ENGINECYCLE:
        {
          Debug.Log("MapEventDefs.TYPE_ENGINECYCLE");

          // The only instant branch that clears r. The caller is told not to halt for this one
          // call, giving it a normal cycle before the next queued event runs.
          r = false;

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_ENTERSHOP:
        {

          Debug.Log("MapEventDefs.TYPE_ENTERSHOP");
          // vars[0] picks the window: 5 through 10 all load the shop window with
          // ShopList[vars[1]], 3 loads the church window with the raw vars[1], and 4 loads the
          // tavern window with ShopList[vars[1]]. Any other value opens nothing, and the event is
          // deleted either way.
          switch( ev.vars[0] )
          {
            case 8:
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Shop.GetComponent<ShopWindow>().Load( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Shops.ShopList[ev.vars[1]] );
            break;

            case 6:
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Shop.GetComponent<ShopWindow>().Load( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Shops.ShopList[ev.vars[1]] );
            break;

            case 5:
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Shop.GetComponent<ShopWindow>().Load( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Shops.ShopList[ev.vars[1]] );
            break;

            case 9:
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Shop.GetComponent<ShopWindow>().Load( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Shops.ShopList[ev.vars[1]] );
            break;

            case 7:
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Shop.GetComponent<ShopWindow>().Load( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Shops.ShopList[ev.vars[1]] );
            break;

            case 10:
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Shop.GetComponent<ShopWindow>().Load( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Shops.ShopList[ev.vars[1]] );
            break;

            case 3:
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Church.GetComponent<ChurchWindow>().Load( ev.vars[1] );
            break;

            case 4:
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Tavern.GetComponent<TavernWindow>().Load( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Shops.ShopList[ev.vars[1]] );
            break;
          }

          ev.delete = true;
        }

        break;

        case (int)MapEventDefs.TYPE_DIAG_OPENCHEST:
        {
          Debug.Log("MapEventDefs.TYPE_DIAG_OPENCHEST");
          // The dialog branches pass tiles[0] as raw coordinates, together with the engine's tile
          // lookup table. Unlike MAPMOVEPARTY, nothing here converts them.
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().OpenChest( ev.tiles[0].x, ev.tiles[0].y, Ptr_MapEngine.GetComponent<MapEngine>().GetTileLUT() );

          ev.delete = true;
        }

        break;

        case (int)MapEventDefs.TYPE_DIAG_READSIGN:
        {
          Debug.Log("MapEventDefs.TYPE_DIAG_READSIGN");
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().ReadSign( ev.tiles[0].x, ev.tiles[0].y, Ptr_MapEngine.GetComponent<MapEngine>().GetTileLUT() );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_DIAG_DOORLOCKED:
        {
          Debug.Log("MapEventDefs.TYPE_DIAG_DOORLOCKED");
          // vars[0] goes first to DoorLocked, ahead of the raw tile coordinates.
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().DoorLocked( ev.vars[0], ev.tiles[0].x, ev.tiles[0].y, Ptr_MapEngine.GetComponent<MapEngine>().GetTileLUT() );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_DIAG_TALKTOPARTY:
        {
          Debug.Log("MapEventDefs.TYPE_DIAG_TALKTOPARTY");
          // The party found by vars[0] supplies its own Dialog unless truefalse is set, in which
          // case vars[1] overrides it. The party must exist, because its Dialog is read before
          // that choice is made.
          PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( ev.vars[0], -1 );

          int diag = party.Dialog;
          if( ev.truefalse == true )
          {
            diag = ev.vars[1];
          }

          Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().TalkToParty( party, diag, false, 0 );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_DIAG_TALKTOGHOST:
        {
          Debug.Log("MapEventDefs.TYPE_DIAG_TALKTOGHOST");
          // Every argument comes from the event lists: vars[0], strings[0], vars[1], truefalse and
          // floats[0]. A TALKTOGHOST event therefore needs at least two vars and one entry each in
          // strings and floats.
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().TalkToGhost( ev.vars[0], ev.strings[0], ev.vars[1], ev.truefalse, ev.floats[0] );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_NARRATION:
        {
          Debug.Log("MapEventDefs.TYPE_NARRATION");
          // Sequences 240, 260 and 272 queue this with a single number in vars[0]; the other two
          // arguments are fixed.
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().Narration( ev.vars[0], false, 0 );

          ev.delete = true;
        }

        break;

        case (int)MapEventDefs.TYPE_DIAG_SWITCH:
        {
          Debug.Log("MapEventDefs.TYPE_DIAG_SWITCH");
          // Reads vars[0], strings[0] and vars[1] like TALKTOGHOST, without the flag or float but
          // with the tile lookup table.
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().Switch( ev.vars[0], ev.strings[0], ev.vars[1], Ptr_MapEngine.GetComponent<MapEngine>().GetTileLUT() );

          ev.delete = true;
        }

        break;

        case (int)MapEventDefs.TYPE_MAKEPARTYLEAVEMAP:
        {
          // This branch never sets delete. Its first call turns on timed with 0.2 s, and the timed
          // block after the switch counts that down and deletes the event. The queue therefore
          // holds for 0.2 s while the dialog box animates.
          if( ev.fired == false )
          {
            ev.fired = true;
            ev.timed = true;
            ev.time = 0.2f;

            // When vars[0] equals 1, the box's Animator restarts with Play(0); any other value
            // sets the FIREDEXIT trigger instead. Both paths hide the dialog unit first.
            if( ev.vars[0] == 1 )
            {
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().HideUnit();
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().Ptr_Box.GetComponent<Animator>().Play(0);

            }
            else
            {
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().HideUnit();
              Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().Ptr_Box.GetComponent<Animator>().SetTrigger("FIREDEXIT");
            }
          }

        }
        break;


        case (int)MapEventDefs.TYPE_LOADWINDOW:
        {
          Debug.Log("MapEventDefs.TYPE_LOADWINDOW");
          // vars[0] is handed to OpenWindow as is; OPENBACKPACK below passes the fixed 19 to the
          // same method.
          Ptr_MapEngine.GetComponent<MapEngine>().OpenWindow( ev.vars[0] );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_SETOBJECTACTIVE:
        {
          Debug.Log("MapEventDefs.TYPE_SETOBJECTACTIVE");
          // Every listed object gets the same active state. An empty list just deletes the event.
          for( int i = 0;i < ev.objects.Count; i++ )
          {
            ev.objects[i].SetActive( ev.truefalse );
          }

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_PLAYSOUND:
        {
          Debug.Log("MapEventDefs.TYPE_PLAYSOUND");
          // vars[0] selects the sound. The event is gone after one call, so the next queued event
          // starts on the following call while the sound is still playing.
          Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play( ev.vars[0] );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_GUISAVE:
        {
          // vars[0] and truefalse are passed straight to PickSaveSlot.
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Saves.GetComponent<SaveWindowClass>().PickSaveSlot( ev.vars[0], ev.truefalse );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_BLACKOUTMM:
        {
          // BLACKOUTMM counts up from 0. The first call activates the black screen and resets the
          // timer, so the tint always starts from zero alpha whatever time the event was built
          // with.
          if( ev.fired == false )
          {
            ev.fired = true;
            BlackScreen.SetActive( true );

            ev.time = 0;
          }

          ev.time += (float)time;

          //In
          if( ev.time <= 0.1f )
          {
            Color bcol = ev.colors[0].ToColor();
            // Alpha rises linearly to the color's own alpha over 0.1 s. The factor time * 10 is
            // 0.5 at 0.05 s, so a color with alpha 0.6 shows at 0.3.
            bcol.a = (bcol.a * ev.time) * 10;
            if( bcol.a > 1 )
            {
              bcol.a = 1;
            }

            BlackScreen.GetComponent<SpriteRenderer>().color = bcol;
          }
          //Out
          else
          {
            // After 0.1 s the event ends without writing the color again, so the screen keeps the
            // last tint drawn and stays active. Sequence 273 later removes it with an MM_FADEIN
            // that uses the same color.
            ev.delete = true;
          }
        }

        break;


        case (int)MapEventDefs.TYPE_MM_FADEIN:
        {
          if( ev.fired == false )
          {
            ev.fired = true;
            // MM_FADEIN counts down from 0.1 s, mirroring BLACKOUTMM's count up; any time the
            // event was built with is replaced.
            ev.time = 0.1f;
          }

          ev.time -= (float)time;

          //In
          if( ev.time >= 0 )
          {
            Color bcol = ev.colors[0].ToColor();
            // Alpha falls from the color's alpha toward 0. With 0.05 s left the factor is 0.5, so
            // an alpha of 0.6 shows at 0.3.
            bcol.a = (bcol.a * ev.time) * 10;
            if( bcol.a > 1 )
            {
              bcol.a = 1;
            }

            BlackScreen.GetComponent<SpriteRenderer>().color = bcol;
          }
          //Out
          else
          {
            // Resetting to opaque black before hiding leaves the screen ready for the map
            // animations and SETBLACKSCREENVISIBILITY, which only toggle it and never set its
            // color.
            BlackScreen.GetComponent<SpriteRenderer>().color = new Color32(0,0,0,255);

            BlackScreen.SetActive(false);
            ev.delete = true;
          }
        }

        break;


        case (int)MapEventDefs.TYPE_GUI_FADEIN:
        {
          if( ev.fired == false )
          {
            // GUI_FADEIN counts up from 0 toward the duration in floats[0], activating the overlay
            // on its first call.
            ev.fired = true;
            ev.time = 0;
            GuiFadeInFadeOut.SetActive(true);
          }

          ev.time += (float)time;

          if( ev.time <= ev.floats[0] )
          {
            Color bcol = ev.colors[0].ToColor();

            // Alpha is time / duration and ignores the color's own alpha, so the overlay always
            // ends fully opaque; for duration 0.2 and 0.05 s elapsed, alpha is 0.25. A zero
            // duration falls to the else branch on the first call, since time is already above it.
            bcol.a = ev.time / ev.floats[0];
            if( bcol.a > 1 )
            {
              bcol.a = 1;
            }

            if( bcol.a < 0 )
            {
              bcol.a = 0;
            }

            GuiFadeInFadeOut.GetComponent<Image>().color = bcol;
          }
          else
          {
            // The final call forces alpha 1 and leaves the overlay active, so the screen stays
            // covered until a GUI_FADEOUT or GUIBACKGROUND_VISIBLE event changes it. Most scripts
            // below queue exactly a fade-in/fade-out pair around instant state changes.
            ev.delete = true;
            Color bcol = ev.colors[0].ToColor();
            bcol.a = 1;
            GuiFadeInFadeOut.GetComponent<Image>().color = bcol;
          }
        }

        break;


        case (int)MapEventDefs.TYPE_GUI_FADEOUT:
        {
          if( ev.fired == false )
          {
            ev.fired = true;
            // GUI_FADEOUT counts down from the duration in floats[0], so alpha = time / duration
            // falls from 1 to 0. For duration 0.2 and 0.15 s left, alpha is 0.75.
            ev.time = ev.floats[0];
            GuiFadeInFadeOut.SetActive(true);
          }

          ev.time -= (float)time;

          if( ev.time >= 0 )
          {
            Color bcol = ev.colors[0].ToColor();

            bcol.a = ev.time / ev.floats[0];
            if( bcol.a > 1 )
            {
              bcol.a = 1;
            }

            if( bcol.a < 0 )
            {
              bcol.a = 0;
            }

            GuiFadeInFadeOut.GetComponent<Image>().color = bcol;
          }
          else
          {
            // At the end, alpha is forced to 0 and the overlay deactivated. A zero duration
            // reaches this on the first call.
            ev.delete = true;
            Color bcol = ev.colors[0].ToColor();
            bcol.a = 0;
            GuiFadeInFadeOut.GetComponent<Image>().color = bcol;
            GuiFadeInFadeOut.SetActive(false);
          }
        }

        break;


        case (int)MapEventDefs.TYPE_GUI_FIN_FOUT:
        {
          if( ev.fired == false )
          {
            ev.fired = true;
            // The phase marker is appended, so it sits at vars[0] only when the event arrives with
            // empty vars, as FinFunctionFout builds it. A marker of 1 means fading in and 2 means
            // fading out.
            ev.vars.Add(1);
            ev.time = 0;
            GuiFadeInFadeOut.SetActive(true);
          }

          if( ev.vars[0] == 1 )
          {
            ev.time += (float)time;

            if( ev.time <= 0.15f )
            {
              Color bcol = ev.colors[0].ToColor();

              // 6.67 is about 1 / 0.15, so the color's own alpha is reached at 0.15 s; at 0.075 s
              // the factor is about 0.5.
              bcol.a = bcol.a * ev.time * 6.67f;
              if( bcol.a > 1 )
              {
                bcol.a = 1;
              }

              if( bcol.a < 0 )
              {
                bcol.a = 0;
              }

              GuiFadeInFadeOut.GetComponent<Image>().color = bcol;
            }
            else
            {
              // At the peak, the phase flips and Ptr_Function runs once, while the overlay is at
              // its most covered. It is called without a null test, so every event of this type
              // needs a callback.
              ev.vars[0] = 2;
              ev.Ptr_Function();
            }
          }
          else
          {
            // The fade-out reuses the timer, counting down from wherever the fade-in stopped, a
            // little over 0.15 s, so both halves take about the same time. The first value can
            // slightly exceed the color's alpha and is clamped only at 1.
            ev.time -= (float)time;

            if( ev.time >= 0 )
            {
              Color bcol = ev.colors[0].ToColor();

              bcol.a = bcol.a * ev.time * 6.67f;
              if( bcol.a > 1 )
              {
                bcol.a = 1;
              }

              if( bcol.a < 0 )
              {
                bcol.a = 0;
              }

              GuiFadeInFadeOut.GetComponent<Image>().color = bcol;
            }
            else
            {
              // The overlay is deactivated at the end without resetting its color.
              ev.delete = true;
              GuiFadeInFadeOut.SetActive(false);
            }
          }
        }

        break;


        case (int)MapEventDefs.TYPE_FLASHOBJECT:
        {
          // Sprites are gathered from each object's UnitGFXClass.Ptr_Sprite, so every listed
          // object must carry that component, with a sprite object holding a SpriteRenderer.
          List<SpriteRenderer> sprites = new List<SpriteRenderer>();

          for( int j = 0;j < ev.objects.Count; j++ )
          {
            GameObject graphicobj = ev.objects[j].GetComponent<UnitGFXClass>().Ptr_Sprite;
            sprites.Add( graphicobj.GetComponent<SpriteRenderer>() );
          }

          // GameEngine carries out the flash with ev.colors, ev.time and truefalse. This event
          // only starts it and is deleted at once, so the queue does not wait for the flash to
          // finish.
          Ptr_GameEngine.GetComponent<GameEngine>().FlashSpriteMaterial( sprites, ev.colors, ev.time, ev.truefalse );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_POPPARTYBTNTEXT:
        {
          int v = 0;
          // vars, strings, floats and colors are read in parallel by index, so each needs at least
          // vars.Count entries. positions[0] is shared by every popup. LevelupPlayerUnit builds
          // exactly one entry of each.
          for( v = 0;v < ev.vars.Count;v++ )
          {
            Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().PopupTextOnPartyButton( ev.vars[v], ev.strings[v], ev.floats[v], ev.colors[v].ToColor32(), ev.positions[0] );
          }

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MM_REFRESHBARS:
        {
          for( int j = 0;j < ev.objects.Count; j++ )
          {
            // Each object's bars are redrawn from the engine's SkillLUT. In LevelupPlayerUnit the
            // objects are party buttons.
            ev.objects[j].GetComponent<UnitGFXClass>().UpdateBars( Ptr_MapEngine.GetComponent<MapEngine>().SkillLUT );
          }

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MAPCOPYEFFECTSTATIC:
        {
          // One effect copy is made per entry in positions, each attached to objects[j], so
          // objects needs at least as many entries. vars[0] indexes CombatEngine.SpecialEffects,
          // and ev.time is passed as InitStatic's second argument.
          for( int j = 0;j < ev.positions.Count;j++ )
          {
            GameObject effect = MapEngine.MakeCopyOfObj( Ptr_CombatEngine.GetComponent<CombatEngine>().SpecialEffects[ev.vars[0]] );
            effect.SetActive(true);
            effect.GetComponent<HexEffectClass>().InitStatic( 0, ev.time, ev.objects[j], "法术", ev.positions[j] );
          }

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_LEVELUP:
        {

        }

        break;


        case (int)MapEventDefs.TYPE_UNITWINDOW:
        {
          // Party buttons are disabled and the map and unit windows enabled before the engine is
          // paused. The window is then placed at (70, 0) and loaded, with CloseUnitWindow passed
          // as a callback.
          Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ActivatePartyButtons( false, false );

          Ptr_MapEngine.GetComponent<MapEngine>().SetWindowEnabled( Ptr_MapEngine.GetComponent<MapEngine>().Window_Map, true, false );
          Ptr_MapEngine.GetComponent<MapEngine>().SetWindowEnabled( Ptr_MapEngine.GetComponent<MapEngine>().Window_Unit, true, true );

          Ptr_MapEngine.GetComponent<MapEngine>().SetPauseEngine( true );

          // vars[0] is used both as the index into the player party's members and as the member
          // index given to Load, so it must be a valid member index.
          UnitClass unit = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members[ev.vars[0] ];

          Ptr_MapEngine.GetComponent<MapEngine>().Window_Unit.GetComponent<UnitWindow>().SetPos( new Vector2( 70, 0 ) );
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Unit.GetComponent<UnitWindow>().Load( false, false, unit, Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty, ev.vars[0], false, true, Ptr_MapEngine.GetComponent<MapEngine>().CloseUnitWindow, null );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MUSICSTOP:
        {
          // Stops every paused track through the engine's music player; no vars are read.
          Ptr_MapEngine.GetComponent<MapEngine>().Music.StopAllPausedTracks();

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MUSICPLAY:
        {
          // vars[0] is the track and truefalse the second argument to Music.Play. The intro passes
          // no flag, while sequence 414 passes true.
          Ptr_MapEngine.GetComponent<MapEngine>().Music.Play( ev.vars[0], ev.truefalse );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_POPGUITEXT:
        {
          // The text copy is parented to objects[0] and sits 0.1 below that object's origin in
          // local space. Size 25 and the GUI label are fixed, while the text, float, color and
          // offset come from the event.
          GameObject texobj = MapEngine.MakeCopyOfObj( Ptr_CombatEngine.GetComponent<CombatEngine>().Ptr_UnitTextObj );
          texobj.transform.SetParent(ev.objects[0].transform);
          texobj.transform.localPosition = new Vector2(0.0f,-0.1f);
          texobj.GetComponent<SpriteTextClass>().DisplayRisingText( 0.0f, ev.strings[0], "GUI", 25, ev.floats[0], ev.colors[0].ToColor32(), ev.positions[0] );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MMADDPARTY:
        {
          // Every listed party is added to the map index in vars[0]. Scripts build these parties
          // before queueing, so their IDs and tiles are fixed at queue time. An empty list just
          // deletes the event.
          for( int p = 0;p < ev.parties.Count;p++ )
          {
            Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( ev.vars[0], ev.parties[p] );
          }

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MMDELETEPARTY:
        {
          for( int p = 0;p < ev.parties.Count;p++ )
          {
            // The parties were resolved when the event was built. This removes the objects found
            // at queue time rather than looking the IDs up again now.
            Ptr_MapEngine.GetComponent<MapEngine>().DeletePartyFromMap( ev.parties[p], -1 );
          }

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MAPMOVEPARTY:
        {
          // First call only: resolve the party IDs, convert the target tiles and start
          // pathfinding. Later calls only check arrival.
          if( ev.fired == false )
          {
            ev.fired = true;

            for( int p = 0;p < ev.vars.Count;p++ )
            {
              // ev.parties is filled in vars order and assumed empty on arrival, so party p lines
              // up with vars[p] and tiles[p]. An ID that matches no party adds null, and the
              // checks below skip it.
              ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( ev.vars[p], -1 ) );
            }

            for( int p = 0;p < ev.vars.Count;p++ )
            {
              if( ev.parties[p] != null )
              {
                // tiles[p] is overwritten with the converted coordinates for the current map, so
                // the arrival check compares against map coordinates, not the tiled ones the
                // script wrote. tiles needs at least vars.Count entries.
                ev.tiles[p] = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].ConvertFromTiledCoords( ev.tiles[p] );

                Ptr_MapEngine.GetComponent<MapEngine>().PathfindPartyToPos( ev.tiles[p], 1, ev.parties[p], false, true );
              }
            }
          }

          // A party counts as arrived when its location.next equals its tile scaled by its tile
          // size; for converted tile (3, 4) and 16 by 16 tiles, next must be (48, 64). With every
          // ID missing, nothing is checked and the event is deleted on its first call.
          bool arrived = true;

          for( int p = 0;p < ev.parties.Count;p++ )
          {
            if( ev.parties[p] == null )
            {
              continue;
            }

            int nextx = ev.parties[p].location.next.x;
            int nexty = ev.parties[p].location.next.y;
            int pathx = ev.tiles[p].x * ev.parties[p].location.tilewidth;
            int pathy = ev.tiles[p].y * ev.parties[p].location.tileheight;

            if( nextx != pathx || nexty != pathy )
            {
              arrived = false;
            }
          }

          if( arrived == true )
          {
            ev.delete = true;
          }
          else
          {
            // While any party is still on the way, the event stays at the head and r is false, so
            // the caller does not halt on this call. The walk itself is carried by
            // PathfindPartyToPos and the engine, not by this branch.
            r = false;
          }
        }

        break;


        case (int)MapEventDefs.TYPE_MAPSETPARTYPOS:
        {
          // vars[1] is optional. With only one var, -1 is passed as FindPartyByUniqueID's second
          // argument, the value most lookups in this class use.
          int unitstartpos = -1;
          if( ev.vars.Count > 1 )
          {
            unitstartpos = ev.vars[1];
          }
          // Unlike MAPMOVEPARTY, tiles[0] reaches SetPartyPos unconverted; truefalse is its third
          // argument.
          Ptr_MapEngine.GetComponent<MapEngine>().SetPartyPos( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( ev.vars[0], unitstartpos ), ev.tiles[0], ev.truefalse );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MAPTILEEVENT:
        {
          // CheckForTileEvents receives the raw coordinates in tiles[0].
          Ptr_MapEngine.GetComponent<MapEngine>().CheckForTileEvents( ev.tiles[0].x, ev.tiles[0].y );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_BEGINBATTLE:
        {
          // When vars[1] equals 1, the player-side battle check runs and the party looked up by
          // vars[0] is ignored. Any other value runs the AI-side check with that party.
          PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( ev.vars[0], -1 );

          if( ev.vars[1] == 1 )
          {
            Ptr_MapEngine.GetComponent<MapEngine>().CheckForPlayerBattleWithAI();
          }
          else
          {
            Ptr_MapEngine.GetComponent<MapEngine>().CheckForAIBattleWithPlayer( party );
          }

          ev.delete = true;
        }
        break;


        case (int)MapEventDefs.TYPE_MM_OPENDOORSANDPORTALS:
        {
          // tiles[0] goes through the same conversion MAPMOVEPARTY uses, so a script can give both
          // events the same tiled coordinates, as sequences 1 and 4 do.
          Coords coords = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].ConvertFromTiledCoords( ev.tiles[0] );
          int x = coords.x;
          int y = coords.y;

          Ptr_MapEngine.GetComponent<MapEngine>().CheckForDoorsOrPortals( x, y );


          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_GOTTREASURE:
        {
          Debug.Log("MapEventDefs.TYPE_GETTREASURE");
          // GetTreasure receives the item slot, the fixed 14, vars[0], the tile lookup table and
          // vars[1], so scripted treasure events always add two vars. Across this class, vars[1]
          // is either 0 or the number of another RunEventSequence case.
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Dialog.GetComponent<DialogWindow>().GetTreasure( ev.item, 14, ev.vars[0], Ptr_MapEngine.GetComponent<MapEngine>().GetTileLUT(), ev.vars[1] );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_LOADMAPEVENT:
        {
          Debug.Log("MapEventDefs.TYPE_LOADMAPEVENT = " + ev.vars[0] );
          // RunEventSequence appends its events behind everything already queued, and it runs
          // while this event is still the head. This event is removed at the end of the same call,
          // so the new events run after whatever was queued before them.
          RunEventSequence( ev.vars[0] );

          ev.delete = true;
        }
        break;


        case (int)MapEventDefs.TYPE_SETWORLDPARTYPOS:
        {
          // The object's local position is set directly to positions[0].
          ev.objects[0].transform.localPosition = ev.positions[0];

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_SCROLLWORLDPARTYPOS:
        {
          // Each object moves toward its own positions[i] by ev.time * elapsed per call, so here
          // ev.time is a speed in units per second, not a countdown. Deletion is set on a call
          // where an object's new position equals its target.
          for( int i = 0;i < ev.objects.Count;i++ )
          {
            Vector2 currentpos = ev.objects[i].transform.localPosition;
            Vector2 newpos = Vector2.MoveTowards( currentpos, ev.positions[i], ev.time * (float)time );
            ev.objects[i].transform.localPosition = newpos;

            if( newpos == ev.positions[i] )
            {
              ev.delete = true;
            }
          }
        }

        break;


        case (int)MapEventDefs.TYPE_MMPARTYWALKEVENT:
        {
          // The cue is cleared first, so it ends up holding exactly the parties in this event,
          // each added with vars[0].
          Ptr_CombatEngine.GetComponent<CombatEngine>().ClearCombatCue();

          for( int p = 0;p < ev.parties.Count;p++ )
          {
            Ptr_CombatEngine.GetComponent<CombatEngine>().AddToCombatCue( ev.parties[p], ev.vars[0] );
          }

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_FULLFLASH:
        {
          // floats[0..2] and colors[0] are handed to the flash layer, which Update then animates.
          // This event is gone after one call.
          Ptr_FlashLayer.GetComponent<FlashLayerClass>().Flash( ev.floats[0], ev.floats[1], ev.floats[2], ev.colors[0].ToColor32() );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_SHAKEMAP:
        {
          // floats[2] is the step timer, floats[0] the delay between steps, floats[1] the running
          // offset, floats[3] the random range and floats[4] the offset change per step. vars[0]
          // counts steps out of vars[1], and positions[0] is the rest position.
          ev.floats[2] += time;
          if( ev.floats[2] >= ev.floats[0] )
          {
            // The timer is reset to 0 rather than reduced, so each step waits at least one whole
            // call past the delay. At 60 frames per second a 0.02 s delay needs two frames, so 10
            // shakes take about 0.33 s.
            ev.floats[2] = 0;

            // (vars[1] * 50) / 100 is integer half the step count. For 10 shakes, steps 0 to 4 add
            // floats[4] to the offset and steps 5 to 9 subtract it, so the swing grows and then
            // shrinks.
            if( ev.vars[0] < (ev.vars[1] * 50) / 100 )
            {
              ev.floats[1] += ev.floats[4];

            }
            else
            {
              ev.floats[1] -= ev.floats[4];
            }

            float randx = 0.00f;
            float randy = 0.05f;

            // Only y moves, since x stays 0: y = 0.05 + offset + a random value between 0 and
            // floats[3].
            randy += ev.floats[1];
            randy += Random.Range( 0, ev.floats[3] );

            // Odd steps flip the direction and step 0 is halved. With ShakeMapScreen(10, 0.02,
            // 0.01, 0.005), step 0 has offset 0.005 and lands between 0.0275 and 0.0325. Step 1
            // has offset 0.010 and lands between -0.06 and -0.07.
            if( ev.vars[0] % 2 == 1 )
            {
              randy *= -1;
              randx *= -1;
            }

            if( ev.vars[0] == 0 )
            {
              randy /= 2;
              randx /= 2;
            }

            Vector2 newpos = new Vector2( ev.positions[0].x + randx, ev.positions[0].y + randy );
            Vector2 shakepos = newpos;
            // The last step writes the rest position instead, so the map ends exactly where
            // positions[0] says.
            if( ev.vars[0] == ev.vars[1] - 1 )
            {
              shakepos = ev.positions[0];

            }
            // The full-map objects and the parties object are moved to the same position together,
            // so the parties stay aligned with the map while it shakes.
            Ptr_MapEngine.GetComponent<MapEngine>().Ptr_FullMapObjs.transform.position = shakepos;
            Ptr_MapEngine.GetComponent<MapEngine>().Ptr_MapPartiesObj.transform.position = shakepos;

            ev.vars[0]++;
            // The event ends once vars[1] steps have run. For any count of 1 or more, the final
            // step is the one that restored the rest position.
            if( ev.vars[0] >= ev.vars[1] )
            {
              ev.delete = true;
            }
          }
        }

        break;


        case (int)MapEventDefs.TYPE_FADEOUT:
        {
          for( int u = 0;u < ev.objects.Count;u++ )
          {
            // Each object's UnitGFXClass fade is started with duration floats[0]. The event does
            // not wait for it, so scripts follow it with a Wait before deleting the party.
            ev.objects[u].GetComponent<UnitGFXClass>().FadeOut( ev.floats[0] );
          }

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MM_LOCKSCREEN:
        {
          // dvecs[0] is passed as the lock position; UNLOCKSCREEN below releases the lock.
          Ptr_MapEngine.GetComponent<MapEngine>().LockScreenAtPosition( ev.dvecs[0] );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_UNLOCKSCREEN:
        {
          Ptr_MapEngine.GetComponent<MapEngine>().UnlockScreenPosition();

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MM_SPLITPARTY:
        {
          // The player party's own graphic is hidden, and the members are shown instead as
          // separate one-member parties on the current map.
          Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.Ptr_MapGraphic.SetActive(false);

          int xpos = 0;
          int counter = 0;

          //Split party into seperate groups - 1 per unit
          foreach( UnitClass unit in Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members )
          {
            PartyClass party = new PartyClass();
            // Each new party is created with fixed arguments, placed at the converted tile and
            // given one member. Nothing here removes the units from the player party's list.
            party.Create( true, false, 0,0,0,0,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );

            Coords coords = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].ConvertFromTiledCoords( new Coords( ev.tiles[0].x + xpos, ev.tiles[0].y, 0 ) );
            party.location.SetAllTile( coords.x, coords.y );
            party.distance = 0;
            party.members.Add(unit);

            Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap, party );

            // Offsets alternate around the base tile, so members land at x offsets 0, -1, +1, -2,
            // +2 and so on. After each member, counter 0 gives -1, 1 gives +1, 2 gives -2 and 3
            // gives +2.
            if( (counter % 2) > 0 )
            {
              xpos = (counter / 2) + 1;
            }
            else
            {
              xpos = -((counter / 2) + 1);
            }

            counter++;
          }

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MM_HIDEPLAYER:
        {
          // truefalse true hides: the engine flag gets true and the graphic is deactivated. false
          // reverses both.
          Ptr_MapEngine.GetComponent<MapEngine>().HidePlayerMM( ev.truefalse );
          Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.Ptr_MapGraphic.SetActive( !ev.truefalse );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_WORLDMM_SHOWSKIPBTN:
        {
          // The flag and vars[0] are passed through; sequence 400 passes 1 and sequence 277 passes
          // 2.
          Ptr_MapEngine.GetComponent<MapEngine>().ShowSkipBtn( ev.truefalse, ev.vars[0] );

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_PUTGUITEXT:
        {
          // Font size 25 is fixed. The three floats are passed in order, and the credit sequences
          // here always give 1, 2 and 1.
          Ptr_MapEngine.GetComponent<MapEngine>().PutGuiText( ev.strings[0], ev.positions[0], ev.colors[0].ToColor(), 25, ev.floats[0], ev.floats[1], ev.floats[2] );
          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MM_EXPLOREWHOLEMAP:
        {
          // vars[0] names the map to reveal, which need not be the current one. Sequence 400
          // passes map 6 right after queuing the load of that map.
          Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[ev.vars[0]].ExploreWholeMap();
          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MM_PARTYFADE:
        {
          PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( ev.vars[0], -1 );
          // The graphic is activated before fading, so a party hidden at creation, as in sequence
          // 414, can fade in.
          party.Ptr_MapGraphic.SetActive(true);
          if( ev.truefalse == true )
          {
            party.Ptr_MapGraphic.GetComponent<UnitGFXClass>().FadeIn( ev.floats[0] );
          }
          else
          {
            party.Ptr_MapGraphic.GetComponent<UnitGFXClass>().FadeOut( ev.floats[0] );
          }

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_MM_SHOWFIRSTMAP:
        {
          // Single call into the engine; nothing is read from the event.
          Ptr_MapEngine.GetComponent<MapEngine>().EnterFirstMap();

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_GUIBACKGROUND_VISIBLE:
        {
          GuiFadeInFadeOut.SetActive( ev.truefalse );
          // colors is optional. Without an entry the overlay keeps its current color and only its
          // active state changes.
          if( ev.colors.Count > 0 )
          {
            GuiFadeInFadeOut.GetComponent<Image>().color = ev.colors[0].ToColor();
          }

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_OPENUNITWINDOW:
        {
          // Opens the member window for vars[0] and then calls Spell(false) on the unit window.
          Ptr_MapEngine.GetComponent<MapEngine>().OpenPartyMemberWindowFromMap( ev.vars[0] );
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Unit.GetComponent<UnitWindow>().Spell(false);

          ev.delete = true;
        }

        break;


        case (int)MapEventDefs.TYPE_OPENBACKPACK:
        {
          // Window 19 is opened, then the backpack window is placed at (70, 0), the same spot
          // UNITWINDOW uses, and loaded with CloseBackPack as its callback.
          Ptr_MapEngine.GetComponent<MapEngine>().OpenWindow(19);
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Backpack.GetComponent<BackpackWindow>().SetPos( new Vector2( 70, 0 ) );
          Ptr_MapEngine.GetComponent<MapEngine>().Window_Backpack.GetComponent<BackpackWindow>().Load(0,false,"背包",false,true,true,false,true,false,false, null, null, Ptr_MapEngine.GetComponent<MapEngine>().CloseBackPack);

          ev.delete = true;
        }

        break;


        default:
          // Unknown types are dropped after one call, so an unhandled type never stalls the queue.
          ev.delete = true;

          break;
      }

      // Runs after every branch. An event with timed set also loses the elapsed time here and is
      // deleted at 0 or below, whatever its branch did. MAKEPARTYLEAVEMAP relies on this as its
      // only exit.
      if( Events[0].timed )
      {
        Events[0].time -= (float)time;

        if( Events[0].time <= 0 )
        {
          Events[0].delete = true;
        }
      }

      if( Events[0].delete )
      {
        // Removal happens in the same call, so the next call already sees the following event at
        // index 0.
        Events.RemoveAt(0);
      }
    }

    // true means the caller should halt this frame for the queue.
    return r;
  }


  //----------------------------------------------------------------------
  //AddEvent
  //----------------------------------------------------------------------
  public void AddEvent( MapEventClass e )
  {
    // Appended to the tail, so the order of AddEvent calls is the order in which events run. There
    // is no check for null or for an event already in the list.
    Events.Add(e);
  }


  //----------------------------------------------------------------------
  //ClearEvents
  //----------------------------------------------------------------------
  public void ClearEvents()
  {
    // Drops the head too, even mid-fade, mid-walk or mid-shake, leaving overlays, covers and the
    // shaken map wherever the last processed call left them.
    Events.Clear();
  }


  //----------------------------------------------------------------------
  //CountEvents
  //----------------------------------------------------------------------
  public int CountEvents()
  {
    // The count includes the head event currently being worked on.
    return Events.Count;
  }


  //----------------------------------------------------------------------
  //EnterShop
  //----------------------------------------------------------------------
  public void EnterShop( int type, int shop )
  {
    // vars[0] is the window type and vars[1] the shop index, matching what the ENTERSHOP branch
    // reads. The shop opens only when the event reaches the head.
    MapEventClass ev = new MapEventClass();
    ev.type = (int)MapEventDefs.TYPE_ENTERSHOP;
    ev.vars.Add( type );
    ev.vars.Add( shop );
    AddEvent( ev );
  }


  //----------------------------------------------------------------------
  //ExitMapAnim
  //----------------------------------------------------------------------
  public void ExitMapAnim()
  {
    MapEventClass ev = new MapEventClass();
    ev.type = (int)MapEventDefs.TYPE_EXITMAPANIM;
    // 0.25 matches the divisor used by the animation branch, so the Lerp factor starts at exactly
    // 1.
    ev.time = 0.25f;
    AddEvent( ev );
  }


  //----------------------------------------------------------------------
  //EnterMapAnim
  //----------------------------------------------------------------------
  public void EnterMapAnim()
  {
    MapEventClass ev = new MapEventClass();
    ev.type = (int)MapEventDefs.TYPE_ENTERMAPANIM;
    // Queued like any other event, so the covers open only after everything queued earlier has
    // finished.
    ev.time = 0.25f;
    AddEvent( ev );
  }


  //----------------------------------------------------------------------
  //FinFunctionFout
  //----------------------------------------------------------------------
  public void FinFunctionFout( Color col, MapEventClass.Ptr_Func Ptr_F )
  {
    // Builds a GUI_FIN_FOUT with no vars, which the branch relies on to put its phase marker at
    // vars[0].
    MapEventClass ev = new MapEventClass();
    ev.type = (int)MapEventDefs.TYPE_GUI_FIN_FOUT;
    ev.colors.Add( new ByteColor( col ) );
    ev.Ptr_Function = (Ptr_F);
    AddEvent( ev );

    // Sets the overlay to the full color at once, before the event runs. The event then activates
    // the overlay and overwrites the color on each call, starting from an alpha near 0.
    GuiFadeInFadeOut.GetComponent<Image>().color = col;
  }


  //----------------------------------------------------------------------
  //RemovePartyFromMap
  //----------------------------------------------------------------------
  public void RemovePartyFromMap( PartyClass party )
  {
    // A null party is ignored rather than queued. The delete is queued, so the party disappears
    // only when the event reaches the head; in the scripts below that falls between a queued
    // fade-in and fade-out.
    if( party == null )
    {
      return;
    }

    MapEventClass ev = new MapEventClass();
    ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
    ev.parties.Add( party );
    AddEvent( ev );
  }


  //----------------------------------------------------------------------
  //LevelupPlayerUnit
  //----------------------------------------------------------------------
  public void LevelupPlayerUnit( int u, SkillLUTClass Ptr_SkillLUT )
  {
    // u is used both as a party button index and, through UNITWINDOW, as a member index in the
    // player party, so the two must line up.
    MapEventClass ev = new MapEventClass();
    ev.type = (int)MapEventDefs.TYPE_FLASHOBJECT;
    ev.time = 0.5f;
    ev.objects.Add( Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj( u ) );
    ev.colors = Ptr_SkillLUT.Table[82].unitflashcolors; //0.5f second color wave
    // FLASHOBJECT and PLAYSOUND each finish in one call without waiting for the flash or sound to
    // end. Any spacing between the steps comes from the Wait events queued between them.
    AddEvent( ev );

    ev = new MapEventClass();
    ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
    ev.vars.Add( 31 );
    AddEvent( ev );

    ev = new MapEventClass();
    ev.Wait( 0.25f );
    AddEvent( ev );

    ev = new MapEventClass();
    ev.type = (int)MapEventDefs.TYPE_POPPARTYBTNTEXT;
    // The popup event gets exactly one entry in vars, strings, colors and floats, matching the
    // parallel reads of the POPPARTYBTNTEXT branch; positions[0] is the shared offset.
    ev.positions.Add( new Vector2( 0.001f, 0.006f ) );
    ev.vars.Add( u );
    ev.strings.Add( "升级！" );
    ev.colors.Add( new ByteColor( 200,150,255,255 ) );
    ev.floats.Add(0.04f);
    AddEvent( ev );

    ev = new MapEventClass();
    ev.Wait( 0.25f );
    AddEvent( ev );

    ev = new MapEventClass();
    // Bars are refreshed before the unit window opens; the UNITWINDOW branch also pauses the
    // engine.
    ev.type = (int)MapEventDefs.TYPE_MM_REFRESHBARS;
    ev.objects.Add( Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().GetUnitButtonObj( u ) );
    AddEvent( ev );

    ev = new MapEventClass();
    ev.type = (int)MapEventDefs.TYPE_UNITWINDOW;
    ev.vars.Add( u );
    AddEvent( ev );
  }


  //----------------------------------------------------------------------
  //ShakeMapScreen
  //----------------------------------------------------------------------
  public void ShakeMapScreen( int shakes, float shakedelay, float amount, float add )
  {
    // Builds the layout the SHAKEMAP branch expects. floats hold the delay, a running offset of 0,
    // a timer of 0, the random range and the per-step change; vars hold step 0 and the step count.
    MapEventClass ev = new MapEventClass();
    ev.type = (int)MapEventDefs.TYPE_SHAKEMAP;
    ev.floats.Add(shakedelay);
    ev.floats.Add(0.0f);
    ev.floats.Add(0.0f);
    ev.floats.Add(amount);
    ev.floats.Add(add);
    ev.vars.Add(0);
    ev.vars.Add(shakes);
    // The rest position is the origin, so the shake returns the map objects to (0, 0) on its last
    // step.
    ev.positions.Add( new Vector2(0.0f,0.0f) );
    AddEvent( ev );
  }


  //----------------------------------------------------------------------
  //PrintEvents - for debugging
  //----------------------------------------------------------------------
  public void PrintEvents()
  {
    Debug.Log("--PrintEvents()--");
    Debug.Log("Total events = " + CountEvents() );

    // CountEvents is re-read on each pass. Nothing is removed during the loop, so each queued
    // event is logged once with its index.
    for( int e = 0;e < CountEvents();e++ )
    {
      Debug.Log( e + ".  type = " + Events[e].type );
    }
    Debug.Log("-----------------");
  }


  //======================================================================
  //MapScripting PANEL - Map002 -  WAR OF THE BORDER LANDS
  //======================================================================
  public short RunEventSequence(int index)
  {
    // Only sequences 2 and 5 return 5; every other case, and any number with no case, returns 0.
    // Work done directly in a case happens now, before any event it queues. Queued events run
    // later, in order, behind whatever was already waiting.
    short r = 0;

    switch( index )
    {
      case 1:
      {
        // The walk and the door check share the same tiled coordinates. The door check waits until
        // the walk event has been deleted, so it runs where the walk ends.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords( 6,5,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_OPENDOORSANDPORTALS;
        ev.tiles.Add( new Coords( 6,5,0 ) );
        AddEvent( ev );
      }

      break;

      case 2:
      {
        // The walk is queued while the dialog popup call runs right away, and the case returns 5.
        // Party 100 must exist, since its graphic and its first member's name are read now.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords( 13,32,0 ) );
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );
        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 3, Ptr_MapEngine, false );

        r = 5;
      }

      break;

      //Borg  Group Walk
      case 3:
      {
        // Gold treasure of 500 queued with vars 11 and 4; the parties below are added before this
        // event even runs.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Gold(500);
        ev.vars.Add(11);
        ev.vars.Add( 4 );
        ev.item = slot;
        AddEvent( ev );

        // Three parties with IDs 100 to 102 are built the same way and added straight to map 1.
        // Each member 0 gets a skill 3 floor of 10 and both charms cleared. Each party gets
        // WinEvent 14, which case 14 later resets to 0.
        PartyClass newparty = new PartyClass();
        newparty.Create( false,false, 100, 8, 2,2, 1,1,1,1, 0,0,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        newparty.location.SetAllTile( 2, 33 );
        newparty.distance = 2;
        newparty.WinEvent = 14;

        newparty.members[0].Skills[3].SetFloor( 10 );
        newparty.members[0].Charm1.Clear();
        newparty.members[0].Charm2.Clear();

        Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( 1, newparty );

        newparty = new PartyClass();
        newparty.Create( false,false, 101, 8, 2,2, 1,1,1,1, 0,0,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        newparty.location.SetAllTile( 6, 28 );
        newparty.distance = 2;
        newparty.WinEvent = 14;

        newparty.members[0].Skills[3].SetFloor( 10 );
        newparty.members[0].Charm1.Clear();
        newparty.members[0].Charm2.Clear();

        Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( 1, newparty );

        newparty = new PartyClass();
        newparty.Create( false, false, 102, 8, 2, 2, 1, 1, 1, 1, 0,0,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        newparty.location.SetAllTile(6, 24);
        newparty.distance = 2;
        newparty.WinEvent = 14;

        newparty.members[0].Skills[3].SetFloor( 10 );
        newparty.members[0].Charm1.Clear();
        newparty.members[0].Charm2.Clear();

        // timepasses stays false until case 8 sets it back to true.
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.timepasses = false;

        Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( 1, newparty );

        // InsertEventAtTile(6, 6, 33) changes map 1's data immediately, not through the queue.
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[1].InsertEventAtTile( 6,6, 33 );
      }

      break;

      case 4:
      {
        // Same pattern as case 1, with the walk and the door check both at tiled (13, 34).
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords( 13,34,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_OPENDOORSANDPORTALS;
        ev.tiles.Add( new Coords( 13,34,0 ) );
        AddEvent( ev );
      }

      break;

      //Yes
      case 5:
      {
        // Same popup pattern as case 2, but using the party's own Dialog number; it also returns
        // 5.
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );
        MapEventClass.DialogPopup( party.graphic, party.members[0].name, party.Dialog,Ptr_MapEngine, false );
        r = 5;
      }

      break;

      //Yes - R6
      case 6:
      {
        // The new party's SetAllTile gets (10, 33) as written, while the MAPMOVEPARTY tile (7, 6)
        // goes through ConvertFromTiledCoords when that event fires. The two coordinates are
        // therefore not given in the same system.
        PartyClass partyborg = new PartyClass();
        partyborg.Create( true, false, 103, 4, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        partyborg.location.SetAllTile( 10, 33 );
        partyborg.distance = 0;
        Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( 1, partyborg );

        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(103);
        ev.tiles.Add( new Coords( 7, 6, 0 ) );
        AddEvent( ev );

        MapEventClass.DialogPopup( partyborg.graphic, partyborg.members[0].name, 6, Ptr_MapEngine, false );
      }

      break;

      //Yes - R7
      //SIR BEDWHYR UNIT ADDED
      //EVENT INSERTED STUFF
      case 7:
      {
        // Only the fade-in is queued at first. The roster changes below happen immediately, before
        // the fade has started, and the sound and fade-out are queued after it.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        //Delete traveler
        int borggraphicid = 103;

        // Flag 4 comes off the first member now; case 9 later sets flag 4 on every member.
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members[0].RemoveFlag(4);

        PartyClass borgparty = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( borggraphicid, -1 );

        //Create unit
        UnitClass borgunit = new UnitClass();
        // The new unit is built, levelled and equipped at once. Its unique body item gets flag 4
        // and the unit gets flag 32; case 9 removes both again from the member with UnitID 103.
        borgunit.Create( "温博德队长", Ptr_MapEngine.GetComponent<MapEngine>().UnitTemplates.FindClass("圣骑士") , borggraphicid, true, Ptr_MapEngine.GetComponent<MapEngine>().UnitTemplates );
        Ptr_MapEngine.GetComponent<MapEngine>().UnitTemplates.AutoLevelUnit( borgunit, 1, 5, Ptr_MapEngine.GetComponent<MapEngine>().SkillLUT );
        Ptr_MapEngine.GetComponent<MapEngine>().UnitTemplates.AutoEquipUnit( borgunit, 1, 1, false, false );
        borgunit.Body.Put_Unique_Item(1711);
        borgunit.Body.item.SetFlag(4);
        borgunit.SetFlag(32);
        // The unit takes the map party's graphic, so the party with ID 103 must still exist here.
        // That party is deleted directly, not through the queue, right after the unit joins.
        borgunit.graphic = borgparty.graphic;
        borgunit.RemoveFlag( 4 );

        //Add to party
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.AddMember( borgunit );
        // Buttons are reloaded after AddMember so the panel shows the new roster.
        Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();

        //Delete borg
        Ptr_MapEngine.GetComponent<MapEngine>().DeletePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( borggraphicid, -1 ), -1 );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 29 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;

      //Borg  Group Walk
      case 8:
      {
        // FindMemberWithID(103) gives a member index that is used directly to index members; the
        // unit added in case 7 carries that ID.
        int poswithgraphic = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.FindMemberWithID( 103 );
        UnitClass unit = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members[ poswithgraphic ];
        MapEventClass.DialogPopup( unit.graphic, unit.name, 7, Ptr_MapEngine, false );

        // Undoes the timepasses = false set in case 3.
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.timepasses = true;
      }

      break;

      //Bedwhyr
      case 9:
      {
        // The fade-in is queued first. The time advance, restores, flag changes and FireMerc below
        // all happen before it runs.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        MapEngine mapengineptr = Ptr_MapEngine.GetComponent<MapEngine>();

        // AdvanceTime is called 20 times in a row within this one call.
        int hours = 20;
        for( int h = 0;h < hours;h++ )
        {
          Ptr_MapEngine.GetComponent<MapEngine>().AdvanceTime();
        }

        UnitClass borgunit = null;

        // Every member gets flag 4 and a full restore. The member with UnitID 103 also loses unit
        // flag 32 and its body item loses flag 4, undoing case 7; that member is then passed to
        // FireMerc with 2.
        foreach( UnitClass unit in mapengineptr.SaveData.PlayerParty.members )
        {
          unit.SetFlag( 4 );
          unit.FullRestore( mapengineptr.SkillLUT );

          if( unit.UnitID == 103 )
          {
            unit.RemoveFlag( 32 );

            borgunit = unit;

            unit.Body.item.RemoveFlag( 4 );
          }
        }

        Ptr_MapEngine.GetComponent<MapEngine>().FireMerc( borgunit, 2 );

        //Delete party of ghosts
        RemovePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 104, -1 ) );

        //Insert people in tavern
        ev = new MapEventClass();
        // One MMADDPARTY event carries all fourteen parties, IDs 200 to 213, for the map that is
        // current at queue time. It is queued after the fade-in, so they appear while the screen
        // is covered.
        ev.type = (int)MapEventDefs.TYPE_MMADDPARTY;
        ev.vars.Add( (int)Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap );

        PartyClass shopper;
        shopper = new PartyClass();
        // Each party gets a Dialog number and a raw tile; 204 and 212 also get Quest 2 and 3,
        // which cases 11 and 13 complete.
        shopper.Create( false, false, 200, 1, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 24;
        shopper.location.SetAllTile( 2, 33 );
        shopper.distance = 3;

        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 201, 3, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 20;
        shopper.location.SetAllTile( 5, 33 );
        shopper.distance = 0;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 202, 3, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 25;
        shopper.location.SetAllTile( 7, 33 );
        shopper.distance = 0;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 203, 3, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 22;
        shopper.location.SetAllTile( 13, 34 );
        shopper.distance = 0;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 204, 5, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Quest = 2;
        shopper.Dialog = 35;
        shopper.location.SetAllTile( 8, 30 );
        shopper.distance = 1;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 205, 3, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 31;
        shopper.location.SetAllTile( 2, 27 );
        shopper.distance = 0;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 206, 1, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 26;
        shopper.location.SetAllTile( 6, 27 );
        shopper.distance = 1;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 207, 3, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 21;
        shopper.location.SetAllTile( 11, 27 );
        shopper.distance = 0;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 208, 3, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 28;
        shopper.location.SetAllTile( 2, 23 );
        shopper.distance = 0;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 209, 2, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 27;
        shopper.location.SetAllTile( 6, 23 );
        shopper.distance = 1;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 210, 3, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 29;
        shopper.location.SetAllTile( 10, 23 );
        shopper.distance = 0;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 211, 3, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 23;
        shopper.location.SetAllTile( 2, 19 );
        shopper.distance = 0;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 212, 6, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Quest = 3;
        shopper.Dialog = 39;
        shopper.location.SetAllTile( 6, 18 );
        shopper.distance = 1;
        ev.parties.Add( shopper );

        shopper = new PartyClass();
        shopper.Create( false, false, 213, 3, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        shopper.Dialog = 30;
        shopper.location.SetAllTile( 10, 19 );
        shopper.distance = 0;
        ev.parties.Add( shopper );

        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        //Set unlocked flags on shops too
        mapengineptr.SaveData.Shops.ShopList[2].doorislocked = false;
        // Shop entries 2 through 8 are all unlocked here, directly rather than through the queue.
        mapengineptr.SaveData.Shops.ShopList[3].doorislocked = false;
        mapengineptr.SaveData.Shops.ShopList[4].doorislocked = false;
        mapengineptr.SaveData.Shops.ShopList[5].doorislocked = false;
        mapengineptr.SaveData.Shops.ShopList[6].doorislocked = false;
        mapengineptr.SaveData.Shops.ShopList[7].doorislocked = false;
        mapengineptr.SaveData.Shops.ShopList[8].doorislocked = false;
      }

      break;

      //Yes - R9
      //Please go to tavern - R10
      case 10:
      {
        // Popup with the fixed graphic 93 and dialog 36; nothing is queued.
        MapEventClass.DialogPopup( 93, "伊凡", 36, Ptr_MapEngine, false );
      }

      break;

      //Go to tavern
      //Ivan intro
      case 11:
      {
        // HasItemsForQuest(2, true) and the experience award from CompleteQuest(2) both happen
        // before the fade-in is even queued.
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.HasItemsForQuest( 2, true, Ptr_MapEngine.GetComponent<MapEngine>() );
        Ptr_MapEngine.GetComponent<MapEngine>().GivePlayerPartyExp( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.CompleteQuest(2) );

        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );


        MapEngine.SaveDataClass saveptr = Ptr_MapEngine.GetComponent<MapEngine>().SaveData;

        PartyClass ivanparty = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 204, -1 );

        // The tavern entry is added now, while the map party 204 is only queued for removal behind
        // the fade-in.
        saveptr.Shops.AddIvanToTavern( Ptr_MapEngine.GetComponent<MapEngine>() );
        RemovePartyFromMap( ivanparty );

        // Party 212 is removed too, so after either case 11 or case 13 both parties 204 and 212
        // are gone.
        RemovePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 212, -1 ) );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;

      //Go to tavern
      //Madrick intro
      case 12:
      {
        MapEventClass.DialogPopup( 105, "马德里克", 40, Ptr_MapEngine, false );
      }

      break;

      //Go to tavern
      //Madrick intro
      case 13:
      {
        // Mirror of case 11 for quest 3, with the tavern entry for party 212; both parties are
        // again queued for removal.
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.HasItemsForQuest( 3, true, Ptr_MapEngine.GetComponent<MapEngine>() );
        Ptr_MapEngine.GetComponent<MapEngine>().GivePlayerPartyExp( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.CompleteQuest(3) );

        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        MapEngine.SaveDataClass saveptr = Ptr_MapEngine.GetComponent<MapEngine>().SaveData;

        PartyClass madrickparty = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 212, -1 );

        saveptr.Shops.AddMadrickToTavern( Ptr_MapEngine.GetComponent<MapEngine>() );
        RemovePartyFromMap(madrickparty);
        RemovePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 204, -1 ) );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      //Go to tavern - R14
      case 14:
      {
        // FindClass returns the class number compared against each member's unitclass below.
        int charnum = Ptr_MapEngine.GetComponent<MapEngine>().UnitTemplates.FindClass("圣骑士");

        // Only the first member whose class differs is given GiveExperience(0, true); break stops
        // the loop after that one.
        foreach( UnitClass unit in Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members )
        {
          if( unit.unitclass != charnum )
          {
            unit.GiveExperience(0, true);
            break;
          }
        }

        // Bars are refreshed after the experience call, so they show its result.
        Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().RefreshPartyBars();

        PartyClass party = null;

        // Each of the three parties from case 3 is checked for null before its WinEvent is
        // cleared.
        party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );
        if( party != null )
        {
          party.WinEvent = 0;
        }

        party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 101, -1 );
        if( party != null )
        {
          party.WinEvent = 0;
        }

        party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 102, -1 );
        if( party != null )
        {
          party.WinEvent = 0;
        }

      }

      break;

      //See outlaw
      case 15:
      {
        // Party 400 supplies only the graphic; the name shown is a fixed string.
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 400, -1 );

        MapEventClass.DialogPopup( party.graphic, "强盗", 34, Ptr_MapEngine, false );
      }

      break;

      //See Skeletons
      case 16:
      {
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 401, -1 );

        MapEventClass.DialogPopup( party.graphic, "僵尸", 43, Ptr_MapEngine, false );
      }

      break;

      //Sit in tavern
      //Rodney first tavern dude
      case 20:
      {
        // Party 300 is added to map 1 at the raw tile (36, 1) with WinEvent 22, and its first
        // member's name feeds the popup.
        PartyClass party = new PartyClass();
        party.Create( false,true, 300, 9, 1,2, 6,6,3,3, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        party.distance = 0;
        party.WinEvent = 22;
        party.location.SetAllTile( 36, 1 );
        Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( 1, party );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 47, Ptr_MapEngine, false );
      }

      break;

      //Sit in tavern
      //Robin first tavern dude SLOT 147
      case 21:
      {
        // Party 300 walks to (36, 34) while the popup runs now with the fixed graphic 147.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(300);
        ev.tiles.Add( new Coords(36,34,0) );
        AddEvent( ev );

        MapEventClass.DialogPopup( 147, "罗宾", 48, Ptr_MapEngine, false );
      }

      break;

      //Sit in tavern
      //Robin second tavern dude SLOT 147
      case 22:
      {
        // Popup only; nothing is queued.
        MapEventClass.DialogPopup( 147, "罗宾", 49, Ptr_MapEngine, false );
      }

      break;

      //Sit in tavern
      //Fade out robin+ give reward
      case 23:
      {
        // In order: sound, the fade of party 300's graphic over 1.0, a wait, the delete, another
        // wait, then the treasure.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 16 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_FADEOUT;
        // Party 300 is looked up now for both the fade and the delete, so both events hold the
        // object found at queue time.
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 300, -1 ).Ptr_MapGraphic);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        // The fade is started by a one-shot event, so this wait is the only pause between its
        // start and the deletion.
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 300, -1 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Unique_Item(2);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 0 );
        // Added through the engine's MapEventSystemObj rather than AddEvent; the item is unique
        // item 2, and vars[1] is 0.
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;

      //Assassin Leader 2
      case 30:
      {
        //Show leader dude
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, 6 );
        // The lookup and the delete both pass 6 as their second argument; a new party with the
        // same ID 100 is added below.
        Ptr_MapEngine.GetComponent<MapEngine>().DeletePartyFromMap( party, 6 );

        //Add new party
        //for assassin fight - temp bandit - temp troll
        PartyClass partyassassinform = new PartyClass();
        // New party 100 goes to map 6 at raw tile (13, 2) with Dialog 5.
        partyassassinform.Create( false,false, 100, 12, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        partyassassinform.location.SetAllTile( 13, 2 );
        partyassassinform.distance = 0;
        partyassassinform.Dialog = 5;
        Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( 6, partyassassinform );

        //Add assassins
        //for assassin fight - 5 bandits - 1 troll
        PartyClass partyassassins = new PartyClass();
        // Party 200 goes to map 2 at raw tile (20, 8), then is walked one tile per event along the
        // path below. Each step waits at the head until the previous one arrives.
        partyassassins.Create( false,true, 200, 7, 1,1, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        partyassassins.location.SetAllTile( 20, 8 );
        partyassassins.distance = 0;
        Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( 2, partyassassins );

        //Move them to view
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 20, 52, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 20, 53, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 19, 53, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 19, 54, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 19, 55, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 20, 55, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 20, 56, 0 ) );
        AddEvent( ev );

        // The popup uses the new party's graphic and first member's name right away, before any
        // step has been taken.
        MapEventClass.DialogPopup( partyassassins.graphic, partyassassins.members[0].name, 63, Ptr_MapEngine, false );
      }

      break;


      //Assassin Leader - attack backway #1
      case 31:
      {
        // Party 200 retraces a path one tile at a time and is then deleted after the ninth step.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 20, 55, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 19, 55, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 19, 54, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 19, 53, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 18, 53, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 17, 53, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 16, 53, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 15, 53, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add(200);
        ev.tiles.Add( new Coords( 14, 53, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
      // The party is resolved now, so the delete targets the same object the steps above move.
      ev.parties.Add(Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID(200, -1));
        AddEvent( ev );
      }

      break;


      //Mortimer - Leader gone
      case 35:
      {
        // Party 100's removal is queued between the fade-in and the fade-out, so it vanishes while
        // the screen is black.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );
        RemovePartyFromMap( party );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      //Olaf Defeated Dude
      case 36:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 101, -1 );
        RemovePartyFromMap( party );

        // Quest 4's experience is granted immediately, before the fade-in runs.
        Ptr_MapEngine.GetComponent<MapEngine>().GivePlayerPartyExp( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.CompleteQuest(4) );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      //Olaf intro
      case 37:
      {
        // Fixed graphic 129 and dialog 70; nothing is queued.
        MapEventClass.DialogPopup( 129, "欧拉夫", 70, Ptr_MapEngine, false );
      }

      break;


      //Olaf Complete
      case 38:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        MapEngine.SaveDataClass saveptr = Ptr_MapEngine.GetComponent<MapEngine>().SaveData;

        // The tavern entry is added now; the map party 102 is removed behind the fade.
        PartyClass olafparty = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 102, -1 );

        saveptr.Shops.AddOlavToTavern( Ptr_MapEngine.GetComponent<MapEngine>() );
        RemovePartyFromMap( olafparty );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      //Lucy intro
      case 40:
      {
        // Party 103 supplies the graphic, with a fixed name.
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 103, -1 );
        MapEventClass.DialogPopup( party.graphic, "露西", 65, Ptr_MapEngine, false );
      }

      break;


      //Lucy Complete
      case 41:
      {
        // Quest 5 is checked and completed before the fade-in is queued; party 103 is then removed
        // behind the fade.
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.HasItemsForQuest( 5, true, Ptr_MapEngine.GetComponent<MapEngine>() );
        Ptr_MapEngine.GetComponent<MapEngine>().GivePlayerPartyExp( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.CompleteQuest(5) );

        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        MapEngine.SaveDataClass saveptr = Ptr_MapEngine.GetComponent<MapEngine>().SaveData;

        PartyClass lucyparty = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 103, -1 );

        saveptr.Shops.AddLucyToTavern( Ptr_MapEngine.GetComponent<MapEngine>() );
        RemovePartyFromMap( lucyparty );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      case 45:
      {
        // Unique item 2602 with vars 24 and 0, added through MapEventSystemObj.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Unique_Item(2602);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 0 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;


      //Shoe Man Intro
      case 60:
      {
        // Fixed graphic 63 and dialog 76; nothing is queued.
        MapEventClass.DialogPopup( 63, "鞋匠王", 76, Ptr_MapEngine, false );
      }

      break;

      //Shoe Man Complete
      case 61:
      {
        // Same fade-and-delete pattern as case 23, for party 150, ending with unique item 3.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 16 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_FADEOUT;
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 150, -1 ).Ptr_MapGraphic);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 150, -1 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Unique_Item(3);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 0 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;


      //56 Shoe Man - Well then  / shop start
      case 70:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        // Put_Item(2, 3, 2, 1, false, 5) builds the slot; vars[1] 71 is the number of the case
        // that follows.
        slot.Put_Item(2,3,2,1,false,5);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 71 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;


      //Next
      //Rod intro
      case 71:
      {
        // Party 100's graphic and first member's name feed the popup; the party must exist.
        PartyClass rodparty = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );

        MapEventClass.DialogPopup( rodparty.graphic, rodparty.members[0].name, 94, Ptr_MapEngine, false );
      }

      break;

      //Rod Complete
      case 72:
      {
        // Party 100 is removed behind the fade-in, and the fade-out follows.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );

        RemovePartyFromMap( party );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


    //JOE QUEST
      case 73:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        // Unique item 2601 with vars[1] 74, the number of the case that follows.
        slot.Put_Unique_Item(2601);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 74 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;


      //Next
      //Joe Complete
      case 74:
      {
        // Party 101 is removed behind the fade-in.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 101, -1 );

        RemovePartyFromMap( party );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      //Albert intro
      case 80:
      {
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 102, -1 );
        // Party 102 supplies the graphic, with a fixed name.
        MapEventClass.DialogPopup( party.graphic, "阿尔贝特", 96, Ptr_MapEngine, false );
      }

      break;

      //Albert Complete
      case 81:
      {
        // Quest 6 is checked and completed now; the tavern entry is added and party 102 removed
        // behind the fade.
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.HasItemsForQuest( 6, true, Ptr_MapEngine.GetComponent<MapEngine>() );
        Ptr_MapEngine.GetComponent<MapEngine>().GivePlayerPartyExp( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.CompleteQuest(6) );

        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        MapEngine.SaveDataClass saveptr = Ptr_MapEngine.GetComponent<MapEngine>().SaveData;

        PartyClass albertparty = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 102, -1 );

        saveptr.Shops.AddAlbertToTavern( Ptr_MapEngine.GetComponent<MapEngine>() );
        RemovePartyFromMap( albertparty );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      //Emma intro
      case 85:
      {
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 103, -1 );
        // Party 103's graphic and first member's name feed the popup.
        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 170, Ptr_MapEngine, false );
      }

      break;

      //Emma Complete
      case 86:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        // Gold 500 with vars 11 and 87, the same vars[0] as the gold reward in case 3.
        slot.Put_Gold(500);
        ev.item = slot;
        ev.vars.Add( 11 );
        ev.vars.Add( 87 );
        AddEvent( ev );
      }

      break;


      case 87:
      {
        // Quest 7 is completed now, then party 103 is removed behind the fade.
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.HasItemsForQuest( 7, true, Ptr_MapEngine.GetComponent<MapEngine>() );
        Ptr_MapEngine.GetComponent<MapEngine>().GivePlayerPartyExp( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.CompleteQuest(7) );

        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        PartyClass emmaparty = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 103, -1 );

        RemovePartyFromMap(emmaparty);

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      //Tina intro
      case 90:
      {
        // Party 104 walks five single-tile steps, and nothing else is queued after them.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 104 );
        ev.tiles.Add( new Coords(52,55,0) );
        AddEvent( ev );
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 104 );
        ev.tiles.Add( new Coords(51,55,0) );
        AddEvent( ev );
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 104 );
        ev.tiles.Add( new Coords(50,55,0) );
        AddEvent( ev );
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 104 );
        ev.tiles.Add( new Coords(49,55,0) );
        AddEvent( ev );
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 104 );
        ev.tiles.Add( new Coords(49,54,0) );
        AddEvent( ev );
      }

      break;


      //Necro
      case 92:
      {
        // SwitchDialog with fixed arguments; nothing is queued.
        MapEventClass.SwitchDialog( 111, "祭坛", 161, Ptr_MapEngine );
      }

      break;


      //Necro
      case 95:
      {
        // A skill 83 spell info is built, and the party-unit selection window is loaded with
        // ExecuteSpellMap as its callback.
        SpellInfoClass info = new SpellInfoClass();
        info.spell = new SkillClass();
        info.spell.Create( 83, 0, 100 );
        Ptr_MapEngine.GetComponent<MapEngine>().Window_SelectPartyUnit.GetComponent<SelectPartyUnitWindow>().Load( info, Ptr_MapEngine.GetComponent<MapEngine>().Window_Spells.GetComponent<SpellsWindow>().ExecuteSpellMap );

        // Quest 8 is completed right away, not after a unit is picked in the window opened above.
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.HasItemsForQuest( 8, true, Ptr_MapEngine.GetComponent<MapEngine>() );
        Ptr_MapEngine.GetComponent<MapEngine>().GivePlayerPartyExp( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.CompleteQuest(8) );
      }

      break;


      //Rulfius - Warp to top
      case 100:
      {
        // Fixed graphic 117 and dialog 200; case 102 is the same call with dialog 199.
        MapEventClass.DialogPopup( 117, "霸主", 200, Ptr_MapEngine, false );
      }

      break;


      //Rulfius at top
      case 101:
      {
        //Add new party
        //Add azzouz monsters
        PartyClass newparty = new PartyClass();
        // Party 200 is created with fixed stats, WinEvent 110 and Dialog 201, added to map 3 and
        // warped at once to (79, 52).
        newparty.Create( false,true, 200, 70, 1,2, 11,11, 9,12, 3,3, 5, Ptr_MapEngine.GetComponent<MapEngine>() );
        newparty.distance = 0;
        newparty.WinEvent = 110;
        newparty.Dialog = 201;
        Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( 3, newparty );

        Ptr_MapEngine.GetComponent<MapEngine>().WarpPartyTo( newparty, new Coords( 79, 52, 0 ), false );


        // A wait is queued, then the walk to (78, 7). Case 103 is the same scene mirrored, warping
        // to (79, 10) and walking to (78, 49).
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 200 );
        ev.tiles.Add( new Coords( 78, 7, 0 ) );
        AddEvent( ev );
      }

      break;


      //Rulfius - Warp to bottom
      case 102:
      {
        MapEventClass.DialogPopup( 117, "霸主", 199, Ptr_MapEngine, false );
      }

      break;


      //Rulfius at bottom
      case 103:
      {
        //Add new party
        //teleport
        PartyClass newparty = new PartyClass();
        newparty.Create( false,true, 200, 70, 1,2, 11,11, 9,12, 3,3, 5, Ptr_MapEngine.GetComponent<MapEngine>() );
        newparty.distance = 0;
        newparty.WinEvent = 110;
        newparty.Dialog = 201;
        Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( 3, newparty );

        Ptr_MapEngine.GetComponent<MapEngine>().WarpPartyTo( newparty, new Coords( 79, 10, 0 ), false );


        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 200 );
        ev.tiles.Add( new Coords( 78, 49, 0 ) );
        AddEvent( ev );
      }

      break;


      //Rulfius Dead
      case 110:
      {
        // Fixed graphic 117 and dialog 202; nothing is queued.
        MapEventClass.DialogPopup( 117, "霸主", 202, Ptr_MapEngine, false );
      }

      break;


      //MM Remove Azzouz Monsters
      case 111:
      {
        // Same fade-and-delete pattern for party 200, with unique item 4 as the reward.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 16 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_FADEOUT;
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 200, -1 ).Ptr_MapGraphic);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 200, -1 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Unique_Item(4);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 0 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );

        // Party 100 is queued for removal behind the treasure event. Map events 100 and 102 on map
        // 3 are erased now; those numbers match cases 100 and 102.
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );
        RemovePartyFromMap( party );

        Ptr_MapEngine.GetComponent<MapEngine>().EraseEventFromMap( 3, 100 );
        Ptr_MapEngine.GetComponent<MapEngine>().EraseEventFromMap( 3, 102 );
      }

      break;

      //Bedwhyr Dead
      case 120:
      {
        // Quest 9's experience is granted before the fade-in; party 101 is then removed behind it.
        Ptr_MapEngine.GetComponent<MapEngine>().GivePlayerPartyExp( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.CompleteQuest(9) );

        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 101, -1 );
        RemovePartyFromMap( party );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      //William First
      case 121:
      {
        // Party 100's graphic and first member's name feed the popup.
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 304, Ptr_MapEngine, false );
      }

      break;


      //Open shop
      case 122:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        // Put_Item(25, 1, 26, 1, false, 5) with vars[1] 123, the number of the case that follows.
        slot.Put_Item( 25,1,26,1,false,5 );
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 123 );
        AddEvent( ev );
      }

      break;


      //Give bank reward - leave
      case 123:
      {
        // Party 100 is removed behind the fade-in.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );
        RemovePartyFromMap( party );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;



      //Tom end
      case 124:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        MapEngine.SaveDataClass saveptr = Ptr_MapEngine.GetComponent<MapEngine>().SaveData;

        PartyClass tomparty = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 103, -1 );

        // The tavern entry is added now; party 103, found above, is removed behind the fade.
        saveptr.Shops.AddEvanToTavern( Ptr_MapEngine.GetComponent<MapEngine>() );
        RemovePartyFromMap( tomparty );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      case 125:
      {
        // SwitchDialog with fixed arguments; nothing is queued.
        MapEventClass.SwitchDialog( 108, "巢穴", 230, Ptr_MapEngine );
      }

      break;

      //Complete bandit quest
      case 126:
      {
        // Quest 10 is completed now. The new party 105 below is added to map 4 directly rather
        // than queued, so it appears before the fade-in starts.
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.HasItemsForQuest( 10, true, Ptr_MapEngine.GetComponent<MapEngine>() );
        Ptr_MapEngine.GetComponent<MapEngine>().GivePlayerPartyExp( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Quests.CompleteQuest(10) );

        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 24 );
        AddEvent( ev );

        PartyClass banditleader = new PartyClass();
        banditleader.Create( true, false, 105, 85, 1,1, 1,1,1,1, 4,4,5, Ptr_MapEngine.GetComponent<MapEngine>() );
        banditleader.location.SetAllTile( 45, 42 );
        banditleader.distance = 0;
        banditleader.Dialog = 233;
        Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( 4, banditleader );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      //Dragon change
      case 127:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        // 105 is both the new unit's graphic ID and the ID of the party deleted below, the party
        // that case 126 adds.
        int dragongraphicid = 105;

        //Create unit
        UnitClass dragonunit = new UnitClass();
        // The unit is levelled and equipped at once, then added to the player party and the panel
        // reloaded, all before the map party is deleted.
        dragonunit.Create( "龙", Ptr_MapEngine.GetComponent<MapEngine>().UnitTemplates.FindClass("地龙") , dragongraphicid, true, Ptr_MapEngine.GetComponent<MapEngine>().UnitTemplates );
        Ptr_MapEngine.GetComponent<MapEngine>().UnitTemplates.AutoLevelUnit( dragonunit, 21, 5, Ptr_MapEngine.GetComponent<MapEngine>().SkillLUT );
        Ptr_MapEngine.GetComponent<MapEngine>().UnitTemplates.AutoEquipUnit( dragonunit, 4, 4, false, false );

        //Add to party
        Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.AddMember( dragonunit );
        Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();

        //Delete dragon
        Ptr_MapEngine.GetComponent<MapEngine>().DeletePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( dragongraphicid, -1 ), -1 );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 29 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );
      }

      break;


      //Reshad
      case 130:
      {
        // Party 301's graphic and first member's name feed the popup; cases 131 and 132 do the
        // same for parties 300 and 301.
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 301, -1 );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 307, Ptr_MapEngine, false );
      }

      break;


      //Alex
      case 131:
      {
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 300, -1 );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 308, Ptr_MapEngine, false );
      }

      break;


      //Reshad-part2
      case 132:
      {
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 301, -1 );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 309, Ptr_MapEngine, false );
      }

      break;


      //Vandler
      case 140:
      {
        // Erases the map event with this case's own number, 140, from map 4 before anything else.
        Ptr_MapEngine.GetComponent<MapEngine>().EraseEventFromMap( 4, 140 );

        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        // Parties 200 to 203 are each resolved now and queued for removal behind the fade-in; any
        // that are not found are skipped by RemovePartyFromMap.
        RemovePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 200, -1 ) );
        RemovePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 201, -1 ) );
        RemovePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 202, -1 ) );
        RemovePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 203, -1 ) );

        ev = new MapEventClass();
        // Party 1 is set to (68, 43) with truefalse true behind the black screen, before the
        // fade-out.
        ev.type = (int)MapEventDefs.TYPE_MAPSETPARTYPOS;
        ev.vars.Add( 1 );
        ev.truefalse = true;
        ev.tiles.Add( new Coords(68,43,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0, 0, 0, 255 ) );
        ev.floats.Add(0.2f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        // The popup runs now, ahead of every event queued above.
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 301, -1 );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 310, Ptr_MapEngine, false );
      }

      break;


      //Vandler 2
      case 141:
      {
        // Party 300 takes one step and then a wait is queued, while the popup runs now.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 300 );
        ev.tiles.Add( new Coords(70,44,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 300, -1 );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 311, Ptr_MapEngine, false );
      }

      break;


      //Vandler 2 - Reshad
      case 142:
      {
        // A wait is queued while the popup for party 301 runs now.
        MapEventClass ev = new MapEventClass();

        ev.Wait( 0.5f );
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 301, -1 );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 312, Ptr_MapEngine, false );
      }

      break;


      //Vandler 3
      case 143:
      {
        // Party 301 walks four steps and is then queued for removal, so it disappears after the
        // last step; party 300 then takes two steps.
        MapEventClass ev = new MapEventClass();

        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 301 );
        ev.tiles.Add( new Coords(72,42,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 301 );
        ev.tiles.Add( new Coords(72,43,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 301 );
        ev.tiles.Add( new Coords(73,43,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 301 );
        ev.tiles.Add( new Coords(74,43,0) );
        AddEvent( ev );

        // Resolved now; RemovePartyFromMap queues the delete behind the four steps above.
        PartyClass reshad = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 301, -1 );

        RemovePartyFromMap( reshad );

        ev = new MapEventClass();

        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 300 );
        ev.tiles.Add( new Coords(70,43,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 300 );
        ev.tiles.Add( new Coords(69,43,0) );
        AddEvent( ev );

        ev = new MapEventClass();

        ev.Wait( 0.2f );
        AddEvent( ev );

        PartyClass alex = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 300, -1 );

        MapEventClass.DialogPopup( alex.graphic, alex.members[0].name, 313, Ptr_MapEngine, false );
      }

      break;


      //King John
      case 145:
      {
        // Fixed graphic 96 and dialog 314; nothing is queued.
        MapEventClass.DialogPopup( 96, "约翰王", 314, Ptr_MapEngine, false );
      }

      break;


      //King John Complete
      case 146:
      {
        // Same fade-and-delete pattern for party 300, ending with unique item 5.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 16 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_FADEOUT;
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 300, -1 ).Ptr_MapGraphic);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 300, -1 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Unique_Item(5);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 0 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;


      //Add game intro text to tavern
      case 200:
      {
        // Cases 200 to 202 each queue a short wait and call the popup for party 100 with the next
        // dialog number, 320 to 322.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );
        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 320, Ptr_MapEngine, false );
      }

      break;

      case 201:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 0.2f );
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 321, Ptr_MapEngine, false );
      }

      break;

      case 202:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 0.2f );
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 322, Ptr_MapEngine, false );
      }

      break;

      case 203:
      {
        // Map event 220 on map 5 is erased; 220 is also a case number below.
        Ptr_MapEngine.GetComponent<MapEngine>().EraseEventFromMap( 5, 220 );

        // FindItemOnPlayer is called for items 2, 4, 3 and 5, the same unique item numbers given
        // by the treasure events in cases 23, 111, 61 and 146.
        Ptr_MapEngine.GetComponent<MapEngine>().FindItemOnPlayer( 2, true, true );
        Ptr_MapEngine.GetComponent<MapEngine>().FindItemOnPlayer( 4, true, true );
        Ptr_MapEngine.GetComponent<MapEngine>().FindItemOnPlayer( 3, true, true );
        Ptr_MapEngine.GetComponent<MapEngine>().FindItemOnPlayer( 5, true, true );


        // Party 100's alignment becomes 2, and its frame is recolored from GetColorForAlignment so
        // the color follows the new alignment.
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );
        party.alignment = 2;
        party.Ptr_MapGraphic.GetComponent<UnitGFXClass>().ColorMapFrame( party.GetColorForAlignment() );

        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.5f );
        AddEvent( ev );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 324, Ptr_MapEngine, false );
      }

      break;


      //Lunch Urns on Table
      case 204:
      {
        // Party 100 walks three steps down column 34.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords(34,114,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords(34,115,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords(34,116,0) );
        AddEvent( ev );
      }

      break;


      //Dining Room
      case 205:
      {
        // Parties 200 to 202 are queued for removal first, so they go before party 100 starts
        // walking.
        RemovePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 200, -1 ) );
        RemovePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 201, -1 ) );
        RemovePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 202, -1 ) );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );
        // WinEvent 225 is set now; 225 is a case number below.
        party.WinEvent = 225;

        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords(33,113,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords(33,112,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords(33,111,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords(34,111,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords(34,110,0) );
        AddEvent( ev );

        // After the five steps, party 100 is placed directly at (35, 89) with truefalse false.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPSETPARTYPOS;
        ev.vars.Add( 100 );
        ev.truefalse = false;
        ev.tiles.Add( new Coords(35,89,0) );
        AddEvent( ev );
      }

      break;


      //Final Plotz
      case 209:
      {
        // Fixed graphic 150 and dialog 325; nothing is queued.
        MapEventClass.DialogPopup( 150, "罗兰德", 325, Ptr_MapEngine, false );
      }

      break;

      case 210:
      {
        // Fade-and-delete for party 100, then a chain of treasures. This one gives unique item 2
        // with vars[1] 211, and cases 211 to 214 give items 3 to 6, each naming the next case
        // until 214 passes 0.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 16 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_FADEOUT;
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 ).Ptr_MapGraphic);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Unique_Item(2);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 211 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;

      case 211:
      {
        // Unique item 3, naming case 212 in vars[1].
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Unique_Item(3);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 212 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;

      case 212:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Unique_Item(4);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 213 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;

      case 213:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Unique_Item(5);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 214 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;

      case 214:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Unique_Item(6);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 0 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;



      case 220:
      {
        // Party 1 walks five steps up column 35 from row 96 to row 92, then a wait is queued
        // before the popup for party 100.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35, 96, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35, 95, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35, 94, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35, 93, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35, 92, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );
        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 335, Ptr_MapEngine, false );
      }

      break;


      //move rulf back to church
      case 221:
      {
        // A wait, sound 9 and effect 8 on party 100's graphic are queued; the spell below runs
        // now, before any of them.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 9 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPCOPYEFFECTSTATIC;
        ev.strings.Add("Map");
        ev.time = 0.25f;
        ev.vars.Add(8);
        ev.objects.Add( party.Ptr_MapGraphic );
        ev.positions.Add( new Vector2(0.0f,0.0f) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        // Spell 84 with type 3 is executed directly through the spells window during this call.
        SpellInfoClass info = new SpellInfoClass();
        info.spell = new SkillClass();
        info.spell.Create( 84, 0, 100 );
        info.type = 3;
        Ptr_MapEngine.GetComponent<MapEngine>().Window_Spells.GetComponent<SpellsWindow>().ExecuteSpellMap( info );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 336, Ptr_MapEngine, false );
      }

      break;


      //Turn lives off for King/Rulf
      case 222:
      {
        // Same alignment change and recolor as case 203, without the item checks.
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 );
        party.alignment = 2;
        party.Ptr_MapGraphic.GetComponent<UnitGFXClass>().ColorMapFrame( party.GetColorForAlignment() );

        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( party.graphic, party.members[0].name, 337, Ptr_MapEngine, false );
      }

      break;


      //move rulf off floor
      case 223:
      {
        // Party 100 takes two steps, to row 90 and then row 91.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords(35, 90, 0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords(35, 91, 0 ) );
        AddEvent( ev );
      }

      break;


      //Fire Ball Spell, init text
      case 225: 
      {
        // Fixed graphic 150 and dialog 338; nothing is queued.
        MapEventClass.DialogPopup( 150, "罗兰德", 338, Ptr_MapEngine, false );
      }

      break;


      //Final Ball Spell
      case 226:
      {
        // Same fade-and-delete pattern for party 100, ending with unique item 6.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 16 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_FADEOUT;
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 ).Ptr_MapGraphic);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 100, -1 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Unique_Item(6);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 0 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;



      //Rise up Borders
      //Complete Maze
      case 230:
      {
        // Five rounds of step, sound 18 and shake. ShakeMapScreen appends like AddEvent, so each
        // shake plays after its step's arrival and sound.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 300 );
        ev.tiles.Add( new Coords(35,73,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 18 );
        AddEvent( ev );

        // Each shake has 10 steps 0.02 apart, a random range of 0.01 and an offset change of
        // 0.005.
        ShakeMapScreen( 10, 0.02f, 0.01f, 0.005f );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 300 );
        ev.tiles.Add( new Coords(35,74,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 18 );
        AddEvent( ev );

        ShakeMapScreen( 10, 0.02f, 0.01f, 0.005f );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 300 );
        ev.tiles.Add( new Coords(35,75,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 18 );
        AddEvent( ev );

        ShakeMapScreen( 10, 0.02f, 0.01f, 0.005f );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 300 );
        ev.tiles.Add( new Coords(35,76,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 18 );
        AddEvent( ev );

        ShakeMapScreen( 10, 0.02f, 0.01f, 0.005f );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 300 );
        ev.tiles.Add( new Coords(35,77,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 18 );
        AddEvent( ev );

        ShakeMapScreen( 10, 0.02f, 0.01f, 0.005f );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 300 );
        ev.tiles.Add( new Coords(35,78,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 18 );
        AddEvent( ev );

        ShakeMapScreen( 10, 0.02f, 0.01f, 0.005f );
      }

      break;

      //Alex finale
      case 231:
      {
        // Fade-and-delete for party 300, ending with Put_Item(2, 10, 5, 1, false, 5).
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 16 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_FADEOUT;
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 300, -1 ).Ptr_MapGraphic);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 300, -1 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GOTTREASURE;
        ItemSlotClass slot = new ItemSlotClass();
        slot.Put_Item(2,10,5,1,false,5);
        ev.item = slot;
        ev.vars.Add( 24 );
        ev.vars.Add( 0 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;


      //Boot up Credits
      case 240:
      {
        // Narration 345 is queued through MapEventSystemObj.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_NARRATION;
        ev.vars.Add( 345 );
        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;


      //Begin last battle
      case 250:
      {
        // A wait and then music track 17 are queued, while the popup and the analytics log run
        // now.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 0.1f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MUSICPLAY;
        ev.vars.Add( 17 );
        AddEvent( ev );

        MapEventClass.DialogPopup( 15, "阿斯特拉", 349, Ptr_MapEngine, false );

        // The analytics label is "Map " followed by the current map index at the moment this case
        // runs.
        Ptr_MapEngine.GetComponent<MapEngine>().googleAnalytics.LogEvent( "Map " + Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap,
                                                                   "前往最后一战",
                                                                   string.Empty,
                                                                   0
        );
      }

      break;


      //Warp Player To Alient Floor - Plz Stand
      case 251:
      {
        // Party 1 walks 19 single-tile steps up column 35, from row 38 to row 20, then a wait is
        // queued before the popup.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,38,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,37,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,36,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,35,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,34,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,33,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,32,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,31,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,30,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,29,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,28,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,27,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,26,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,25,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,24,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,23,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,22,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,21,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,20,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 15, "阿斯特拉", 350, Ptr_MapEngine, false );
      }

      break;


      //Warp King Player To Alient Floor - ALMOST THERE
      case 252:
      {
        // Party 401 walks six steps, then a wait is queued before the popup.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(37,14,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(37,15,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(37,16,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(37,17,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(37,18,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(36,18,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 15, "阿斯特拉", 351, Ptr_MapEngine, false );
      }

      break;


      //King Stall - WAIT A SEC
      case 253:
      {
        // Cases 253 to 255 each queue a 1.0 wait and call the popup with the next dialog number,
        // 352 to 354.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 352, Ptr_MapEngine, false );
      }

      break;


      //Astra is scared
      case 254:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 15, "阿斯特拉", 353, Ptr_MapEngine, false );
      }

      break;

      //Basically wait hug
      case 255:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 354, Ptr_MapEngine, false );
      }

      break;


      //Begin king battle
      case 256:
      {
        // A combat event of type 35 with one message string goes to the combat engine's handler
        // now, ahead of the map events queued below.
        CombatEventClass ce = new CombatEventClass();
        ce.type = 35;
        ce.strings.Add("理查德王被心灵控制了！你必须想办法绕过理查德王杀死阿斯特拉。如果理查德王死了那就功亏一篑了！");
        Ptr_MapEngine.GetComponent<MapEngine>().CombatObj.GetComponent<CombatEngine>().CombatEventHandler.AddEvent( ce );


        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(36,19,0) );
        AddEvent( ev );

        // One event moves parties 400 and 401 together and ends only when both arrive.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 400 );
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(35,18,0) );
        ev.tiles.Add( new Coords(35,19,0) );
        AddEvent( ev );

        // The walk event clears the combat cue and adds party 500, built here with WinEvent 257,
        // using 0 as vars[0]. The party is created now but not placed on any map.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMPARTYWALKEVENT;
        ev.vars.Add(0);

        PartyClass party = new PartyClass();
        party.Create( false,true, 500, 160, 1,2, 2,2, 40,40, 5,5,5, Ptr_MapEngine.GetComponent<MapEngine>() );
        party.distance = 0;
        party.WinEvent = 257;
        ev.parties.Add( party );

        AddEvent( ev );
      }

      break;


      //Astra is cool, you win
      case 257:
      {
        MapEventClass.DialogPopup( 15, "阿斯特拉", 356, Ptr_MapEngine, false );
      }

      break;


      //Change King's Alignment
      case 258:
      {
        // Party 401's alignment becomes 1 and its frame is recolored, and party 400's graphic is
        // set dead, both before the flash is queued.
        PartyClass king = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 401, -1 );
        king.alignment = 1;
        king.Ptr_MapGraphic.GetComponent<UnitGFXClass>().ColorMapFrame( king.GetColorForAlignment() );

        PartyClass player = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 400, -1 );
        player.Ptr_MapGraphic.GetComponent<UnitGFXClass>().SetAliveDead( false );

        MapEventClass ev = new MapEventClass();
        // FlashMapScreen fills the event with fixed timings and a tint; the same call appears in
        // cases 261, 271, 273 and 414.
        ev.FlashMapScreen( 0.05f, 0.02f, 0.5f, new ByteColor(200,235,255,150) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 32 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 400 );
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(35,17,0) );
        ev.tiles.Add( new Coords(35,18,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 360, Ptr_MapEngine, false );
      }

      break;


      //King says there is another problem
      case 259:
      {
        // A wait and a step for party 401 are queued, while the popup runs now.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(35,19,0 ) );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 361, Ptr_MapEngine, false );
      }

      break;


        case 260:
      {

        // Narration 362 is queued through MapEventSystemObj after a wait.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_NARRATION;
        ev.vars.Add(362);

        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;


      //WHAT IS HAPPENING TO THE WORLD
      case 261:
      {
        // Sound 20, a 50-step shake, a flash and sound 32 are queued, then party 400 is queued for
        // removal behind them.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 20 );
        AddEvent( ev );

        // 50 steps 0.02 apart; as with every shake, the last step returns the map to the origin.
        ShakeMapScreen( 50, 0.02f, 0.01f, 0.005f );

        ev = new MapEventClass();
        ev.FlashMapScreen( 0.05f, 0.02f, 0.5f, new ByteColor(200,235,255,150) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 32 );
        AddEvent( ev );

        //Remove King and Player
        RemovePartyFromMap( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 400, -1  ) );

        ev = new MapEventClass();
        // The three new parties 500 to 502 are built now, with tiles converted for the current
        // map, and queued to be added to that map. Only party 500 gets WinEvent 270.
        ev.type = (int)MapEventDefs.TYPE_MMADDPARTY;
        ev.vars.Add( (int)Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap );

        PartyClass party = new PartyClass();
        party.Create( false, true, 500, 170, 0, 2, 1,1,1,1, 5,5,5, Ptr_MapEngine.GetComponent<MapEngine>() );

        Coords coords = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].ConvertFromTiledCoords( new Coords(35,17,0) );
        party.location.SetAllTile( coords.x, coords.y );
        party.WinEvent = 270;
        party.distance = 0;

        ev.parties.Add( party );


        party = new PartyClass();
        party.Create( false, true, 501, 171, 0, 2, 1,1,1,1, 5,5,5, Ptr_MapEngine.GetComponent<MapEngine>() );

        coords = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].ConvertFromTiledCoords( new Coords(33,18,0) );
        party.location.SetAllTile( coords.x, coords.y );
        party.distance = 0;

        ev.parties.Add( party );

        party = new PartyClass();
        party.Create( false, true, 502, 172, 0, 2, 1,1,1,1, 5,5,5, Ptr_MapEngine.GetComponent<MapEngine>() );

        coords = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].ConvertFromTiledCoords( new Coords(37,18,0) );
        party.location.SetAllTile( coords.x, coords.y );
        party.distance = 0;

        ev.parties.Add( party );

        AddEvent( ev );

        // Parties 401 and 1 move in one event to different tiles; it ends when both arrive.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(34,19,0) );
        ev.tiles.Add( new Coords(35,21,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(34,20,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(34,21,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(34,22,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        // Fixed graphic 84 and dialog 380, after the queued steps and wait.
        MapEventClass.DialogPopup( 84, "阿斯特拉", 380, Ptr_MapEngine, false );
      }

      break;


      //More Ast
      case 262:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 84, "阿斯特拉", 381, Ptr_MapEngine, false );
      }

      break;



      case 263:
      {
        // Parties 500, 501 and 502 advance in lockstep for three rows; the last event moves only
        // 501 and 502 inward.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 500 );
        ev.vars.Add( 501 );
        ev.vars.Add( 502 );
        ev.tiles.Add( new Coords(35,18,0 ) );
        ev.tiles.Add( new Coords(33,19,0 ) );
        ev.tiles.Add( new Coords(37,19,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 500 );
        ev.vars.Add( 501 );
        ev.vars.Add( 502 );
        ev.tiles.Add( new Coords(35,19,0 ) );
        ev.tiles.Add( new Coords(33,20,0 ) );
        ev.tiles.Add( new Coords(37,20,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 500 );
        ev.vars.Add( 501 );
        ev.vars.Add( 502 );
        ev.tiles.Add( new Coords(35,20,0 ) );
        ev.tiles.Add( new Coords(33,21,0 ) );
        ev.tiles.Add( new Coords(37,21,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 501 );
        ev.vars.Add( 502 );
        ev.tiles.Add( new Coords(34,21,0 ) );
        ev.tiles.Add( new Coords(36,21,0 ) );
        AddEvent( ev );
      }

      break;


      //King Text - MAGIC
      case 270:
      {
        // Fixed graphic 84 and dialog 385; nothing is queued.
        MapEventClass.DialogPopup( 84, "阿斯特拉", 385, Ptr_MapEngine, false );
      }

      break;


      //Fade Out Astra first/handle
      case 271:
      {
        //astra
        PartyClass party = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 500, -1 );
        // All three parties 500 to 502 are marked dead on their graphics immediately, so all three
        // must exist.
        party.Ptr_MapGraphic.GetComponent<UnitGFXClass>().SetAliveDead( false );

        PartyClass party2 = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 501, -1 );
        party2.Ptr_MapGraphic.GetComponent<UnitGFXClass>().SetAliveDead( false );

        PartyClass party3 = Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 502, -1 );
        party3.Ptr_MapGraphic.GetComponent<UnitGFXClass>().SetAliveDead( false );

        MapEventClass ev = new MapEventClass();
        ev.FlashMapScreen( 0.05f, 0.02f, 0.5f, new ByteColor(200,235,255,150) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 32 );
        AddEvent( ev );

        // The three parties then step back over the tiles case 263 brought them through.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 500 );
        ev.vars.Add( 501 );
        ev.vars.Add( 502 );
        ev.tiles.Add( new Coords(35,19,0 ) );
        ev.tiles.Add( new Coords(33,21,0 ) );
        ev.tiles.Add( new Coords(37,21,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 500 );
        ev.vars.Add( 501 );
        ev.vars.Add( 502 );
        ev.tiles.Add( new Coords(35,18,0 ) );
        ev.tiles.Add( new Coords(33,20,0 ) );
        ev.tiles.Add( new Coords(37,20,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 501 );
        ev.vars.Add( 502 );
        ev.tiles.Add( new Coords(33,19,0 ) );
        ev.tiles.Add( new Coords(37,19,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 387, Ptr_MapEngine, false );

        // Logged now, while the events above are still waiting in the queue.
        Ptr_MapEngine.GetComponent<MapEngine>().googleAnalytics.LogEvent( "Map " + Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap,
                                                                   "通关",
                                                                   string.Empty,
                                                                   0
        );
      }

      break;


      //GOOd
      case 272:
      {
        // A wait, then narration 388 through MapEventSystemObj.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_NARRATION;
        ev.vars.Add( 388 );

        Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().AddEvent( ev );
      }

      break;


      case 273:
      {
        // BLACKOUTMM tints the black screen to this color over 0.1 s, and the MM_FADEIN below
        // removes the same tint later.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_BLACKOUTMM;
        ev.colors.Add( new ByteColor( 0,70,225,150 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        // Effect 30 is attached to MapFrame at (-0.67, 0), with 2.0 as InitStatic's second
        // argument.
        ev.type = (int)MapEventDefs.TYPE_MAPCOPYEFFECTSTATIC;
        ev.strings.Add("Map");
        ev.vars.Add(30);
        ev.time = 2.0f;
        ev.objects.Add( MapFrame );

        ev.positions.Add( new Vector2(-0.67f,0.0f) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.2f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.FlashMapScreen( 0.05f, 0.02f, 0.5f, new ByteColor(200,235,255,150) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 38 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 16 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_FADEIN;
        ev.colors.Add( new ByteColor( 0,70,225,150 ) );
        AddEvent( ev );


        // Graphics of parties 500 to 502 are resolved now. One event starts the fade for all
        // three, and they are deleted after a wait.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_FADEOUT;
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 500, -1 ).Ptr_MapGraphic );
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 501, -1 ).Ptr_MapGraphic );
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 502, -1 ).Ptr_MapGraphic );
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 500, -1  ) );
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 501, -1  ) );
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 502, -1  ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 390, Ptr_MapEngine, false );
      }

      break;


      //Flash popup everyone in
      case 274:
      {
        // Party 401 steps alone twice, then parties 401 and 1 move together in pairs. From the
        // second pair on, party 1 goes to the tile 401 held in the event before.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(34,21,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.tiles.Add( new Coords(33,21,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(33,20,0) );
        ev.tiles.Add( new Coords(34,20,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(33,19,0) );
        ev.tiles.Add( new Coords(33,20,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(33,18,0) );
        ev.tiles.Add( new Coords(33,19,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(33,17,0) );
        ev.tiles.Add( new Coords(33,18,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(33,16,0) );
        ev.tiles.Add( new Coords(33,17,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(33,15,0) );
        ev.tiles.Add( new Coords(33,16,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(33,14,0) );
        ev.tiles.Add( new Coords(33,15,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(33,13,0) );
        ev.tiles.Add( new Coords(33,14,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(34,13,0) );
        ev.tiles.Add( new Coords(33,13,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,13,0) );
        ev.tiles.Add( new Coords(34,13,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,12,0) );
        ev.tiles.Add( new Coords(35,13,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,11,0) );
        ev.tiles.Add( new Coords(35,12,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,10,0) );
        ev.tiles.Add( new Coords(35,11,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,9,0) );
        ev.tiles.Add( new Coords(35,10,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,8,0) );
        ev.tiles.Add( new Coords(35,9,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,7,0) );
        ev.tiles.Add( new Coords(35,8,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,6,0) );
        ev.tiles.Add( new Coords(35,7,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 401 );
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,5,0) );
        ev.tiles.Add( new Coords(35,6,0) );
        AddEvent( ev );


        // Effect 29 goes on party 401's graphic, followed by sound 48 and a wait; 401 is then
        // moved straight to (33, 109).
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPCOPYEFFECTSTATIC;
        ev.strings.Add("GUI");
        ev.time = 1.0f;
        ev.vars.Add(29);
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 401, -1 ).Ptr_MapGraphic );
        ev.positions.Add( new Vector2(0.0f,-0.15f) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 48 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPSETPARTYPOS;
        ev.vars.Add( 401 );
        ev.truefalse = false;
        ev.tiles.Add( new Coords(33,109,0) );
        AddEvent( ev );

        // Party 1 takes the last step to (35, 5) and gets the same effect on the player party's
        // graphic, then the screen fades to black over 1.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords(35,5,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPCOPYEFFECTSTATIC;
        ev.strings.Add("GUI");
        ev.time = 1.0f;
        ev.vars.Add(29);
        ev.objects.Add( Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.Ptr_MapGraphic );
        ev.positions.Add( new Vector2(0.0f,-0.15f) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 48 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0,0,0,255 ) );
        ev.floats.Add(1f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        // Music 13 and the move of party 1 to (35, 109) happen behind the black screen, followed
        // by the screen lock and the fade back.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MUSICPLAY;
        ev.vars.Add( 13 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPSETPARTYPOS;
        ev.vars.Add( 1 );
        ev.truefalse = true;
        ev.tiles.Add( new Coords(35,109,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_LOCKSCREEN;
        ev.dvecs.Add( new DVec2((float)34,11) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEOUT;
        ev.colors.Add( new ByteColor( 0,0,0,255 ) );
        ev.floats.Add(1f);
        AddEvent( ev );



        //Add game credits characters
        ev = new MapEventClass();
        // Parties 600 to 603 are built now, with tiles converted for the current map, and are
        // added only after the fade-out has finished.
        ev.type = (int)MapEventDefs.TYPE_MMADDPARTY;
        ev.vars.Add( (int)Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap );

        PartyClass newparty = new PartyClass();
        newparty.Create(false,false,600,180,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        Coords coords = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].ConvertFromTiledCoords( new Coords(32,115,0) );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,601,180,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].ConvertFromTiledCoords( new Coords(32,116,0) );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,602,181,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].ConvertFromTiledCoords( new Coords(33,116,0) );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,603,182,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].ConvertFromTiledCoords( new Coords(33,115,0) );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        //Move Credit People
        ev = new MapEventClass();
        // The four parties then walk five rows up together in lockstep.
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 600 );
        ev.vars.Add( 601 );
        ev.vars.Add( 602 );
        ev.vars.Add( 603 );
        ev.tiles.Add( new Coords(32,114,0 ) );
        ev.tiles.Add( new Coords(32,115,0 ) );
        ev.tiles.Add( new Coords(33,115,0 ) );
        ev.tiles.Add( new Coords(33,114,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 600 );
        ev.vars.Add( 601 );
        ev.vars.Add( 602 );
        ev.vars.Add( 603 );
        ev.tiles.Add( new Coords(32,113,0 ) );
        ev.tiles.Add( new Coords(32,114,0 ) );
        ev.tiles.Add( new Coords(33,114,0 ) );
        ev.tiles.Add( new Coords(33,113,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 600 );
        ev.vars.Add( 601 );
        ev.vars.Add( 602 );
        ev.vars.Add( 603 );
        ev.tiles.Add( new Coords(32,112,0 ) );
        ev.tiles.Add( new Coords(32,113,0 ) );
        ev.tiles.Add( new Coords(33,113,0 ) );
        ev.tiles.Add( new Coords(33,112,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 600 );
        ev.vars.Add( 601 );
        ev.vars.Add( 602 );
        ev.vars.Add( 603 );
        ev.tiles.Add( new Coords(32,111,0 ) );
        ev.tiles.Add( new Coords(32,112,0 ) );
        ev.tiles.Add( new Coords(33,112,0 ) );
        ev.tiles.Add( new Coords(33,111,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 600 );
        ev.vars.Add( 601 );
        ev.vars.Add( 602 );
        ev.vars.Add( 603 );
        ev.tiles.Add( new Coords(32,110,0 ) );
        ev.tiles.Add( new Coords(32,111,0 ) );
        ev.tiles.Add( new Coords(33,111,0 ) );
        ev.tiles.Add( new Coords(33,110,0 ) );
        AddEvent( ev );


        ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        // Fixed graphic 99 and dialog 400 with false as the last argument.
        MapEventClass.DialogPopup( 99, "骑士", 400, Ptr_MapEngine, false );
      }

      break;


      case 275:
      {
        // Sound 20 and then a 50-step shake are queued, while the popup runs now.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 20 );
        AddEvent( ev );

        ShakeMapScreen( 50, 0.02f, 0.01f, 0.005f );

        MapEventClass.DialogPopup( 90, "主教", 401, Ptr_MapEngine, false );
      }

      break;


      //Rodney MAGIC
      case 276:
      {
        // A wait is queued while the popup runs now.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 0.5f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 402, Ptr_MapEngine, false );
      }

      break;


      //Move Everyone closer to astra
      case 277:
      {
        // Six parties advance together for five rows; each event waits for all six to arrive.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.vars.Add( 401 );
        ev.vars.Add( 600 );
        ev.vars.Add( 601 );
        ev.vars.Add( 602 );
        ev.vars.Add( 603 );
        ev.tiles.Add( new Coords(35,110,0) );
        ev.tiles.Add( new Coords(33,110,0 ) );
        ev.tiles.Add( new Coords(32,111,0 ) );
        ev.tiles.Add( new Coords(32,112,0 ) );
        ev.tiles.Add( new Coords(33,112,0 ) );
        ev.tiles.Add( new Coords(33,111,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.vars.Add( 401 );
        ev.vars.Add( 600 );
        ev.vars.Add( 601 );
        ev.vars.Add( 602 );
        ev.vars.Add( 603 );
        ev.tiles.Add( new Coords(35,111,0) );
        ev.tiles.Add( new Coords(33,111,0 ) );
        ev.tiles.Add( new Coords(32,112,0 ) );
        ev.tiles.Add( new Coords(32,113,0 ) );
        ev.tiles.Add( new Coords(33,113,0 ) );
        ev.tiles.Add( new Coords(33,112,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.vars.Add( 401 );
        ev.vars.Add( 600 );
        ev.vars.Add( 601 );
        ev.vars.Add( 602 );
        ev.vars.Add( 603 );
        ev.tiles.Add( new Coords(35,112,0) );
        ev.tiles.Add( new Coords(33,112,0 ) );
        ev.tiles.Add( new Coords(32,113,0 ) );
        ev.tiles.Add( new Coords(32,114,0 ) );
        ev.tiles.Add( new Coords(33,114,0 ) );
        ev.tiles.Add( new Coords(33,113,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.vars.Add( 401 );
        ev.vars.Add( 600 );
        ev.vars.Add( 601 );
        ev.vars.Add( 602 );
        ev.vars.Add( 603 );
        ev.tiles.Add( new Coords(35,113,0) );
        ev.tiles.Add( new Coords(33,113,0 ) );
        ev.tiles.Add( new Coords(32,114,0 ) );
        ev.tiles.Add( new Coords(32,115,0 ) );
        ev.tiles.Add( new Coords(33,115,0 ) );
        ev.tiles.Add( new Coords(33,114,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 1 );
        ev.vars.Add( 401 );
        ev.vars.Add( 600 );
        ev.vars.Add( 601 );
        ev.vars.Add( 602 );
        ev.vars.Add( 603 );
        ev.tiles.Add( new Coords(35,114,0) );
        ev.tiles.Add( new Coords(33,114,0 ) );
        ev.tiles.Add( new Coords(32,115,0 ) );
        ev.tiles.Add( new Coords(32,116,0 ) );
        ev.tiles.Add( new Coords(33,116,0 ) );
        ev.tiles.Add( new Coords(33,115,0 ) );
        AddEvent( ev );

        //Warp party off map
        ExitMapAnim();

        // ExitMapAnim is queued after the walk, and this LOADNEWMAP after it. Its vars are 6 and
        // then 1, so map 6 loads with the music-window flag on once the covers have closed.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_LOADNEWMAP;
        ev.vars.Add( 6 );
        ev.truefalse = false;
        ev.tiles.Add( new Coords( 13,10,0 ) );
        ev.vars.Add(1);
        AddEvent( ev );

        // Parties 200 to 204 are looked up with 6 as the second argument now, before the map has
        // loaded.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 200, 6 ) );
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 201, 6 ) );
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 202, 6 ) );
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 203, 6 ) );
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 204, 6 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MUSICPLAY;
        ev.vars.Add( 6 );
        AddEvent( ev );

        // Music 6 and a screen lock at (13, 23) follow the load, then the player party is split
        // around tile (13, 10).
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_LOCKSCREEN;
        ev.dvecs.Add( new DVec2((float)13,23) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_SPLITPARTY;
        ev.tiles.Add( new Coords( 13,10,0 ) );
        AddEvent( ev );

        // Ten credit parties with ID 0 go to map 6. Their tiles go through
        // STATIC_ConvertFromTiledCoords with 35 rather than through SaveData.currentmap, which at
        // this point still names the map being left.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMADDPARTY;
        ev.vars.Add(6);

        PartyClass newparty = new PartyClass();
        newparty.Create(false,false,0,106,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        Coords coords = MapClass.STATIC_ConvertFromTiledCoords( new Coords(13,8,0), 35 );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,0,180,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = MapClass.STATIC_ConvertFromTiledCoords( new Coords(11,8,0), 35 );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,0,180,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = MapClass.STATIC_ConvertFromTiledCoords( new Coords(15,8,0), 35 );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,0,183,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = MapClass.STATIC_ConvertFromTiledCoords( new Coords(11,13,0), 35 );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,0,182,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = MapClass.STATIC_ConvertFromTiledCoords( new Coords(12,13,0), 35 );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,0,184,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = MapClass.STATIC_ConvertFromTiledCoords( new Coords(12,14,0), 35 );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,0,181,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = MapClass.STATIC_ConvertFromTiledCoords( new Coords(13,13,0), 35 );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,0,182,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = MapClass.STATIC_ConvertFromTiledCoords( new Coords(14,13,0), 35 );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,0,184,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = MapClass.STATIC_ConvertFromTiledCoords( new Coords(14,14,0), 35 );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );

        newparty = new PartyClass();
        newparty.Create(false,false,0,185,0,1,1,1,1,1,1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        coords = MapClass.STATIC_ConvertFromTiledCoords( new Coords(15,13,0), 35 );
        newparty.location.SetAllTile( coords.x, coords.y );
        newparty.distance = 0;
        ev.parties.Add( newparty );


        AddEvent( ev );

        // Same tail as the intro in sequence 400: skip button with vars[0] 2 here, hidden player,
        // enter animation, and party 1 set to (-10, -10).
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_WORLDMM_SHOWSKIPBTN;
        ev.vars.Add( 2 );
        ev.truefalse = true;
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_HIDEPLAYER;
        ev.truefalse = true;
        AddEvent( ev );

        EnterMapAnim();

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPSETPARTYPOS;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords( -10,-10,0 ) );
        ev.truefalse = false;
        AddEvent( ev );

        // Title and name lines are queued as PUTGUITEXT at y 0 and -80 with fixed floats, then a
        // Wait(4.5f). The popup runs now, with true as its last argument.
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("PRODUCER");
        ev.positions.Add( new Vector2(-67,-0) );
        ev.colors.Add( new ByteColor(255,255,160,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("SAM HOLT");
        ev.positions.Add( new Vector2(-67,-80) );
        ev.colors.Add( new ByteColor(255,255,255,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 4.5f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 500, Ptr_MapEngine, true );

        // Every member of the player party is fully restored and the panel reloaded, directly
        // during this call.
        foreach( UnitClass unit in Ptr_MapEngine.GetComponent<MapEngine>().SaveData.PlayerParty.members )
        {
          unit.FullRestore( Ptr_MapEngine.GetComponent<MapEngine>().SkillLUT );
        }

        Ptr_PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
      }

      break;


      case 279:
      {
        // Same layout as the credits in case 277: title in yellow at y 0, name in white at y -80,
        // Wait(4.5f), then the popup with the next dialog number. Cases 280 to 283 repeat it.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("DESIGN");
        ev.positions.Add( new Vector2(-67,-0) );
        ev.colors.Add( new ByteColor(255,255,160,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("DANA REED");
        ev.positions.Add( new Vector2(-67,-80) );
        ev.colors.Add( new ByteColor(255,255,255,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 4.5f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 502, Ptr_MapEngine, true );
      }

      break;


      case 280:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("PROGRAMMING");
        ev.positions.Add( new Vector2(-67,-0) );
        ev.colors.Add( new ByteColor(255,255,160,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("DANA REED");
        ev.positions.Add( new Vector2(-67,-80) );
        ev.colors.Add( new ByteColor(255,255,255,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 4.5f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 503, Ptr_MapEngine, true );
      }

      break;


      case 281:
      {
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("ART");
        ev.positions.Add( new Vector2(-67,0) );
        ev.colors.Add( new ByteColor(255,255,160,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("DANA REED");
        ev.positions.Add( new Vector2(-67,-80) );
        ev.colors.Add( new ByteColor(255,255,255,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 4.5f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 504, Ptr_MapEngine, true );
      }

      break;


      case 282:
      {
        // This card adds a third line at y -160 before the wait.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("MUSIC");
        ev.positions.Add( new Vector2(-67,0) );
        ev.colors.Add( new ByteColor(255,255,160,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("MORGAN PIKE");
        ev.positions.Add( new Vector2(-67,-80) );
        ev.colors.Add( new ByteColor(255,255,255,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("\"TUNESMITH\"");
        ev.positions.Add( new Vector2(-67,-160) );
        ev.colors.Add( new ByteColor(255,255,255,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 4.5f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 505, Ptr_MapEngine, true );
      }

      break;


      case 283:
      {
        // Last credit card; the popup uses dialog 506.
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("SPECIAL THANKS TO:");
        ev.positions.Add( new Vector2(-67,0) );
        ev.colors.Add( new ByteColor(255,255,160,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PUTGUITEXT;
        ev.strings.Add("MITTENS THE CAT");
        ev.positions.Add( new Vector2(-67,-80) );
        ev.colors.Add( new ByteColor(255,255,255,255) );
        ev.vars.Add(60);
        ev.floats.Add(1.0f);
        ev.floats.Add(2.0f);
        ev.floats.Add(1.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 4.5f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 506, Ptr_MapEngine, true );
      }

      break;

      case 284:
      {
        // The ending window is loaded now; nothing is queued.
        Ptr_MapEngine.GetComponent<MapEngine>().Window_End.GetComponent<EndingWindow>().Load();
      }

      break;








      
      //INTRO SEQUENCE
      case 400:
      {
        // Intro: map 6 is loaded with vars[1] 0, so without the music-window flag, then fully
        // explored, given music 8, locked at (13, 23) and shown with skip button 1.
        Debug.Log("Run Event Sequence 400, Start Intro");
        //Warp player to room
        MapEventClass ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_LOADNEWMAP;
        ev.vars.Add( 6 );
        ev.vars.Add( 0 );
        ev.truefalse = false;
        ev.tiles.Add( new Coords( 13,10,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_EXPLOREWHOLEMAP;
        ev.vars.Add(6);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MUSICPLAY;
        ev.vars.Add( 8 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_LOCKSCREEN;
        ev.dvecs.Add( new DVec2((float)13,23) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_WORLDMM_SHOWSKIPBTN;
        ev.vars.Add( 1 );
        ev.truefalse = true;
        AddEvent( ev );

        // The player graphic is hidden and the enter animation queued. Party 1 is then set to
        // (-10, -10) before party 100 is placed at (13, 23) and walked to (13, 11).
        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_HIDEPLAYER;
        ev.truefalse = true;
        AddEvent( ev );

        EnterMapAnim();

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPSETPARTYPOS;
        ev.vars.Add( 1 );
        ev.tiles.Add( new Coords( -10,-10,0 ) );
        ev.truefalse = false;
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPSETPARTYPOS;
        ev.vars.Add( 100 );
        ev.truefalse = false;
        ev.tiles.Add( new Coords( 13,23,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.tiles.Add( new Coords(13,11,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 600, Ptr_MapEngine, true );
      }

      break;

      case 401:
      {

        // Cases 401 to 409 alternate graphics 150 and 144. Each queues Wait(1.0f) and calls the
        // popup with the next dialog number, 601 to 609.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 150, "罗兰德", 601, Ptr_MapEngine, true );
      }

      break;

      case 402:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 602, Ptr_MapEngine, true );
      }

      break;

      case 403:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 150, "罗兰德", 603, Ptr_MapEngine, true );
      }

      break;

      case 404:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 604, Ptr_MapEngine, true );
      }

      break;

      case 405:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 150, "罗兰德", 605, Ptr_MapEngine, true );
      }

      break;

      case 406:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 606, Ptr_MapEngine, true );
      }

      break;

      case 407:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 150, "罗兰德", 607, Ptr_MapEngine, true );
      }

      break;

      case 408:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 608, Ptr_MapEngine, true );
      }

      break;

      case 409:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 150, "罗兰德", 609, Ptr_MapEngine, true );
      }

      break;

      case 410:
      {
        // After a wait, parties 100 and 201 to 204 walk south together for thirteen steps in
        // lockstep; each event ends only when all five arrive.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,12,0 ) );
        ev.tiles.Add( new Coords( 11,9,0 ) );
        ev.tiles.Add( new Coords( 15,9,0 ) );
        ev.tiles.Add( new Coords( 11,11,0 ) );
        ev.tiles.Add( new Coords( 15,11,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,13,0 ) );
        ev.tiles.Add( new Coords( 11,10,0 ) );
        ev.tiles.Add( new Coords( 15,10,0 ) );
        ev.tiles.Add( new Coords( 11,12,0 ) );
        ev.tiles.Add( new Coords( 15,12,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,14,0 ) );
        ev.tiles.Add( new Coords( 11,11,0 ) );
        ev.tiles.Add( new Coords( 15,11,0 ) );
        ev.tiles.Add( new Coords( 11,13,0 ) );
        ev.tiles.Add( new Coords( 15,13,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,15,0 ) );
        ev.tiles.Add( new Coords( 11,12,0 ) );
        ev.tiles.Add( new Coords( 15,12,0 ) );
        ev.tiles.Add( new Coords( 11,14,0 ) );
        ev.tiles.Add( new Coords( 15,14,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,16,0 ) );
        ev.tiles.Add( new Coords( 11,13,0 ) );
        ev.tiles.Add( new Coords( 15,13,0 ) );
        ev.tiles.Add( new Coords( 11,15,0 ) );
        ev.tiles.Add( new Coords( 15,15,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,17,0 ) );
        ev.tiles.Add( new Coords( 11,14,0 ) );
        ev.tiles.Add( new Coords( 15,14,0 ) );
        ev.tiles.Add( new Coords( 11,16,0 ) );
        ev.tiles.Add( new Coords( 15,16,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,18,0 ) );
        ev.tiles.Add( new Coords( 11,15,0 ) );
        ev.tiles.Add( new Coords( 15,15,0 ) );
        ev.tiles.Add( new Coords( 11,17,0 ) );
        ev.tiles.Add( new Coords( 15,17,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,19,0 ) );
        ev.tiles.Add( new Coords( 11,16,0 ) );
        ev.tiles.Add( new Coords( 15,16,0 ) );
        ev.tiles.Add( new Coords( 11,18,0 ) );
        ev.tiles.Add( new Coords( 15,18,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,20,0 ) );
        ev.tiles.Add( new Coords( 11,17,0 ) );
        ev.tiles.Add( new Coords( 15,17,0 ) );
        ev.tiles.Add( new Coords( 11,19,0 ) );
        ev.tiles.Add( new Coords( 15,19,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,21,0 ) );
        ev.tiles.Add( new Coords( 11,18,0 ) );
        ev.tiles.Add( new Coords( 15,18,0 ) );
        ev.tiles.Add( new Coords( 11,20,0 ) );
        ev.tiles.Add( new Coords( 15,20,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,22,0 ) );
        ev.tiles.Add( new Coords( 11,19,0 ) );
        ev.tiles.Add( new Coords( 15,19,0 ) );
        ev.tiles.Add( new Coords( 11,21,0 ) );
        ev.tiles.Add( new Coords( 15,21,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,23,0 ) );
        ev.tiles.Add( new Coords( 11,20,0 ) );
        ev.tiles.Add( new Coords( 15,20,0 ) );
        ev.tiles.Add( new Coords( 11,22,0 ) );
        ev.tiles.Add( new Coords( 15,22,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 100 );
        ev.vars.Add( 201 );
        ev.vars.Add( 202 );
        ev.vars.Add( 203 );
        ev.vars.Add( 204 );
        ev.tiles.Add( new Coords( 13,24,0 ) );
        ev.tiles.Add( new Coords( 11,21,0 ) );
        ev.tiles.Add( new Coords( 15,21,0 ) );
        ev.tiles.Add( new Coords( 11,23,0 ) );
        ev.tiles.Add( new Coords( 15,23,0 ) );
        AddEvent( ev );


        ev = new MapEventClass();
        // Party 100 then jumps to (13, 30), parties 201 to 204 (resolved now) are deleted, and
        // party 200 walks to (13, 10).
        ev.type = (int)MapEventDefs.TYPE_MAPSETPARTYPOS;
        ev.vars.Add( 100 );
        ev.truefalse = false;
        ev.tiles.Add( new Coords( 13,30,0 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 201, -1 ) );
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 202, -1 ) );
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 203, -1 ) );
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 204, -1 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 200 );
        ev.tiles.Add( new Coords(13,10,0) );
        AddEvent( ev );

        //---- SURPRISE END ---------
        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 610, Ptr_MapEngine, true );
      }

      break;


      //---- SURPISE END ---------
      case 411:
      {
        // Two waits in a row are queued before the popup.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 611, Ptr_MapEngine, true );
      }

      break;


      //SURPRSIE END - CUE BATTLE
      case 412:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 612, Ptr_MapEngine, true );
      }

      break;


      //---- SURPRISE END - TRANSITION INTO PART 2
      case 413:
      {
        // Wait(2.0f) instead of 1.0f before the popup.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 2.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 613, Ptr_MapEngine, true );
      }

      break;


      //---- SURPRSIE END - ALIEN JOURNEY BEGINS
      case 414:
      {
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        // Party 300 is added to map 6 on the tile converted for the current map, with AI 0. Its
        // graphic is hidden at once, so the queued MM_PARTYFADE can fade it in over 2.
        PartyClass astraparty = new PartyClass();
        astraparty.Create( false, true, 300, 105, 0, 2, 1,1,1,1, 1,1,1, Ptr_MapEngine.GetComponent<MapEngine>() );
        Coords coords = Ptr_MapEngine.GetComponent<MapEngine>().SaveData.Maps[Ptr_MapEngine.GetComponent<MapEngine>().SaveData.currentmap].ConvertFromTiledCoords( new Coords(13,8,0) );
        astraparty.location.SetAllTile( coords.x, coords.y );
        astraparty.AI = 0;
        astraparty.distance = 0;
        Ptr_MapEngine.GetComponent<MapEngine>().AddPartyToMap( 6, astraparty );
        astraparty.Ptr_MapGraphic.SetActive( false );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MUSICPLAY;
        ev.vars.Add( 17 );
        ev.truefalse = true;
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_PARTYFADE;
        ev.vars.Add( 300 );
        ev.truefalse = true;
        ev.floats.Add(2.0f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 2.0f );
        AddEvent( ev );

        // A flash and sound 32, then party 200 steps to (13, 11).
        ev = new MapEventClass();
        ev.FlashMapScreen( 0.05f, 0.02f, 0.5f, new ByteColor(200,235,255,150) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_PLAYSOUND;
        ev.vars.Add( 32 );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 0.2f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 200 );
        ev.tiles.Add( new Coords(13,11,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 614, Ptr_MapEngine, true );
      }

      break;


      case 415:
      {
        // Party 300 steps to (13, 9) between two waits.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 300 );
        ev.tiles.Add( new Coords(13,9,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 615, Ptr_MapEngine, true );
      }

      break;


      case 416:
      {
        // Parties 200 and 300 step in separate events, so 300 starts only after 200 arrives.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 200 );
        ev.tiles.Add( new Coords(13,12,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MAPMOVEPARTY;
        ev.vars.Add( 300 );
        ev.tiles.Add( new Coords(13,10,0) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        MapEventClass.DialogPopup( 144, "理查德王", 616, Ptr_MapEngine, true );
      }

      break;


      case 417:
      {
        // A fade to black over 2, then parties 200 and 300 (resolved now) are deleted and the
        // first map is shown behind the black overlay.
        MapEventClass ev = new MapEventClass();
        ev.Wait( 1.0f );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_GUI_FADEIN;
        ev.colors.Add( new ByteColor( 0,0,0,255 ) );
        ev.floats.Add(2f);
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MMDELETEPARTY;
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 200, -1 ) );
        ev.parties.Add( Ptr_MapEngine.GetComponent<MapEngine>().FindPartyByUniqueID( 300, -1 ) );
        AddEvent( ev );

        ev = new MapEventClass();
        ev.type = (int)MapEventDefs.TYPE_MM_SHOWFIRSTMAP;
        AddEvent( ev );
      }

      break;
    }

    // r is still 0 here unless case 2 or case 5 set it.
    return r;
  }
}
