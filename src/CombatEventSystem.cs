/*
 * Runs combat presentation as a first-in, first-out queue of CombatEventClass records. Builder
 * methods such as AttackAnotherUnit, TakeHitSingle and MoveUnitToHex append chains of small
 * events, and Update, called once per frame with the elapsed time, works only on the head of the
 * queue. Each case in Update's switch performs one step (move a sprite, spawn an effect, play a
 * sound, flash, change phase) and marks the event for deletion when done; events that span frames
 * keep their progress in their own fields and use fired to run their setup once. At most one event
 * leaves the queue per Update call, so even instant events take a frame each, and an empty queue
 * hands control back to the combat engine through return_to_phase. Init must run before anything
 * else, since every step goes through the map, combat, grid and game engine references it stores.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatEventSystem
{
    MapEngine Ptr_MapEngine; //pointer to world map engine
    CombatEngine Ptr_CombatEngine;
    /// <summary>
    /// Set by Init as a cached copy of CombatEngine.Grid taken at that moment, so a grid later
    /// swapped on the engine is not seen here until Init runs again.
    /// </summary>
    CombatGridClass Ptr_CombatGrid;
    /// <summary>
    /// Fetched from the GameEngine component on MapEngine.GameEngineObj; it is used here only for
    /// FlashSpriteMaterial.
    /// </summary>
    GameEngine Ptr_GameEngine;
    //list of events, processed in order
    List<CombatEventClass> Events = new List<CombatEventClass>();
    //smooth damp smoothers
    Vector2 movesmoother = Vector2.zero;
    Vector2 lensesmoother = Vector2.zero;
    //phase to return to after processing current list
    public int return_to_phase = PHASES.ALIGNMENT_TURN;

    public CombatEventSystem()
    {
    }

    /// <summary>
    /// Must run before Update or any builder that touches the grid, since they use these references
    /// directly; it also drops any events left over from an earlier combat.
    /// </summary>
    public void Init(CombatEngine Ptr_CE, MapEngine Ptr_ME)
    {
        Ptr_MapEngine = Ptr_ME;
        Ptr_CombatEngine = Ptr_CE;
        Ptr_CombatGrid = Ptr_CombatEngine.Grid;
        Ptr_GameEngine = Ptr_MapEngine.GameEngineObj.GetComponent<GameEngine>();
        Events.Clear();
    }

    /// <summary>
    /// Appends to the tail; nothing runs until Update reaches the event at the head, so builders
    /// queue their steps in the order they should play.
    /// </summary>
    public void AddEvent(CombatEventClass e)
    {
        Events.Add(e);
    }

    public void ClearEvents()
    {
        Events.Clear();
    }

    public int CountEvents()
    {
        return Events.Count;
    }

    /// <summary>
    /// Reports the type of the head event, the one Update will run next, or EVENTS.NONE when the
    /// queue is empty.
    /// </summary>
    public int GetCurrentEventType()
    {
        int type = EVENTS.NONE;
        if(CountEvents()>0)
        {
            type = Events[0].type;
        }
        return type;
    }
    //updates the events every frame
    public void Update(float time)
    {
        // time is the frame's elapsed seconds; speeds stored in events are multiplied by it, so a
        // speed of 2 with time 0.02 moves 0.04 units this frame.
        if (Events.Count > 0)
        {
            // Only the head event is touched in this call; later events wait even if they are
            // instant. Fields set on E are read back below through Events[0], the same entry.
            CombatEventClass E = Events[0]; //get the current event
            switch (E.type)
            {
                case EVENTS.MOVE_UNIT_BY_COORD:


                    // positions[0] carries the destination hex's column in x and row in y,
                    // truncated to int; the grid's Hexes array is indexed [row, column].
                    int newx = (int)E.positions[0].x;
                    int newy = (int)E.positions[0].y;
                    // Setup happens on the first frame only; fired stays set on the event, so
                    // later frames skip it.
                    if (!E.fired)
                    {
                        E.fired = true;
              
                        // Raises the unit's sort order to one above the destination hex's draw
                        // order so the sprite is drawn over that hex while crossing it; the order
                        // is only raised here, never lowered. Example: hex draw order 12 gives 13,
                        // applied only if the unit is currently below 13.
                        int pos = Ptr_CombatGrid.GetDrawOrderForHex(new Coords(newx, newy, 0))+1;
                        int uorder = E.units[0].UnitGFX.GetComponent<UnitGFXClass>().GetSortOrder();
                        if (pos > uorder)
                        {
                            E.units[0].UnitGFX.GetComponent<UnitGFXClass>().SetSortOrder(pos);
                        }
                    }

                    Vector2 pos1 = E.units[0].GetPos();
                    Vector2 offset1 = Ptr_CombatGrid.GetUnitHexOffset();

                    // The target is the hex's position plus the grid's unit offset, the same
                    // offset a unit standing on a hex gets.
                    Vector2 target1 = Ptr_CombatGrid.Hexes[newy, newx].GetPos();
                    target1.x += offset1.x; target1.y += offset1.y;

                    // E.time is used as a speed in units per second, not as a duration;
                    // MoveTowards caps the step at the remaining distance, so the unit lands
                    // exactly on the target instead of overshooting.
                    E.units[0].SetPos(Vector2.MoveTowards(pos1, target1, E.time * time));
                    Vector2 pos2 = E.units[0].GetPos();

                    // The camera follows the hex-relative point under the unit by taking the unit
                    // offset back out.
                    Ptr_CombatEngine.CenterViewOnPos( new Vector2(pos2.x - offset1.x, pos2.y - offset1.y));

                    // Exact equality is reliable because MoveTowards returns the target itself
                    // once it is within one step. Only then is the unit registered on the new hex,
                    // so grid occupancy changes once per step, on arrival.
                    if (pos2 == target1)
                    {
                        E.units[0].SetOnHex(newx, newy, Ptr_CombatGrid);
                        E.delete = true;
                    }
                    break;
                case EVENTS.CHANGE_PHASE:
                    // Clearing removes this event too, which is why it sets no delete flag; the
                    // guard after the switch then sees an empty queue and skips removal. Events
                    // queued behind it never run.
                    ClearEvents();//clear out any remaining events
                    // The next phase number travels in intvars[0].
                    Ptr_CombatEngine.SetPhase(E.intvars[0], UNIT_ACTIONS.NOTHING);
                    break;
                case EVENTS.MOVE_UNIT_BY_UNIT_PIXEL:

                    // Assumed finished, then reset to false by any unit still short of the target;
                    // with an empty unit list it finishes in the same frame.
                    E.delete = true;


                    for (int l = 0; l < E.units.Count; l++)
                    {
                        Vector2 pos3 = E.units[l].GetSpritePos();
                        // Every unit moves toward the same sprite position positions[0] at E.time
                        // units per second; it is an absolute sprite position, not a per-frame
                        // delta.
                        Vector2 pos4 = Vector2.MoveTowards(pos3, E.positions[0], E.time * time); ;
                        E.units[l].SetSpritePos(pos4);
                        if (pos4 != E.positions[0])
                        {
                            E.delete = false;

                        }
                    }
                    break;
                case EVENTS.SET_UNIT_SPRITE:
                    // intvars[0] is the frame index; SwingWeapon uses 2 plus the hand, the other
                    // builders here use 0.
                    E.units[0].SetSpriteFrame(E.intvars[0]);
                    E.delete = true;
                    break;
                case EVENTS.FREEZE_ANIM_UPDATE:
              
                    bool ftf = false;
                    // Only the value 1 freezes; any other value, including 0, unfreezes.
                    if (E.intvars[0] == 1)
                    {
                        ftf = true;

                    }


                    E.units[0].SetFreezeAnimUpdate(ftf);
                    E.delete = true;
                    break;
                case EVENTS.DELETE_UNIT:
                    break;
                case EVENTS.SEL_AOE_HEX:
                    // Expects intvars[0] as the lens draw order, positions[0] as the lens target,
                    // positions[1] as the grid target and floatvars[0] as a speed, with floatvars
                    // holding just that one entry so the Add below lands at index 1.
                    if (!E.fired)
                    {
                        E.fired = true;
                        int ord = E.intvars[0];

                        // Both smoothing velocities start from rest for every new lens move.
                        movesmoother = Vector2.zero;
                        lensesmoother = Vector2.zero;
                        float dist = Mathf.Abs(Vector2.Distance(Ptr_CombatGrid.GetPos(), E.positions[1]));
                        // Turns distance and speed into a SmoothDamp smooth time clamped to
                        // 0.05..0.25 s. Example: a grid 6 units away at speed 30 gives 6/120 =
                        // 0.05; 60 units away gives 0.5, clamped to 0.25.
                        E.time = dist / (E.floatvars[0] * 4f);
                        float gap = 0.05f;
                        float limit = 0.25f;
                        if (E.time > limit) { E.time = limit; }
                        if (E.time < gap) { E.time = gap; }
                        // Adds a time limit of three smooth times as floatvars[1]; with 0.25 that
                        // is 0.75 s, after which the move ends even if SmoothDamp is still
                        // creeping toward the target.
                        E.floatvars.Add(E.time * 3f);

                        // As with the unit sort order above, the lens order is only raised here;
                        // FINALIZE_SEL_AOE_HEX can set it to any value.
                        int orders = Ptr_CombatGrid.GetHexLenseOrder();
                        if (ord > orders)
                        {
                            Ptr_CombatGrid.SetHexLenseOrder(ord);
                        }
                    }
                    // The time limit counts down on every frame, the firing frame included.
                    E.floatvars[1] -= time;
                    Vector2 pos5 = Ptr_CombatGrid.GetPos();
                    Vector2 pos6 = Vector2.SmoothDamp(pos5, E.positions[1], ref movesmoother, E.time);
                    Ptr_CombatGrid.MoveGridTo(pos6);

                    Vector2 pos7 = Ptr_CombatGrid.GetHexLensePos();
                    Vector2 pos8 = Vector2.SmoothDamp(pos7, E.positions[0], ref lensesmoother, E.time); ;
                    Ptr_CombatGrid.SetHexLensePos(pos8);

                    // Positions are compared after scaling by 20 and truncating, so each axis only
                    // has to fall into the same 0.05-wide cell as its target. Example: 1.23 and
                    // 1.249 both give 24, while 1.26 gives 25; because truncation goes toward
                    // zero, the cell holding zero spans -0.05 to 0.05.
                    int rpos6x = (int)(pos6.x * 20f);
                    int rpos6y = (int)(pos6.y * 20f);
                    int rpos1x = (int)(E.positions[1].x * 20f);
                    int rpos1y = (int)(E.positions[1].y * 20f);
                    int rpos8x = (int)(pos8.x * 20f);
                    int rpos8y = (int)(pos8.y * 20f);
                    int rpos0x = (int)(E.positions[0].x * 20f);
                    int rpos0y = (int)(E.positions[0].y * 20f);
                    // Either both grid and lens are in their target cells or the time limit has
                    // run out; in both cases they are then snapped exactly onto their targets.
                    if ((rpos6x == rpos1x && rpos6y == rpos1y && rpos8x == rpos0x && rpos8y == rpos0y) || (E.floatvars[1]<=0f))
                    {
                        Ptr_CombatGrid.MoveGridTo(E.positions[1]);
                        Ptr_CombatGrid.SetHexLensePos(E.positions[0]);
                        E.delete = true;
                    }
                    break;
                case EVENTS.FINALIZE_SEL_AOE_HEX:
                    // Places the lens at once and sets its order outright, with no smoothing.
                    Ptr_CombatGrid.SetHexLensePos(E.positions[0]);
                    Ptr_CombatGrid.SetHexLenseOrder(E.intvars[0]);
                    E.delete = true;
                    break;
                case EVENTS.SELECT_UNIT:

                    // As with CHANGE_PHASE, the queue is emptied, this event included, before the
                    // unit index from intvars[0] is stored and the selection phase entered; events
                    // queued behind it never run.
                    ClearEvents();
                    Ptr_CombatEngine.Status.Unit = E.intvars[0];
                    Ptr_CombatEngine.SetPhase(PHASES.SELECTING_UNIT, UNIT_ACTIONS.NOTHING);
                    break;
                case EVENTS.CLEAR_HEX_COVER:

                    Ptr_CombatGrid.StopAllFlashingHexes();//get rid of the flashing hexes
                    // Passing null with false turns target highlighting off rather than naming a
                    // unit.
                    Ptr_CombatEngine.HighLightValidTargets(null, false);//turn off
                    E.delete = true;
                    break;
                case EVENTS.SHOW_MOVE_AREA:
                    // Only units[0] is used; other units in the list are ignored.
                    Ptr_CombatEngine.HighLightMovementArea(E.units[0]);
                    E.delete = true;
                    break;
                case EVENTS.HIGHLIGHT_VALID_TARGETS:
                    // truefalse chooses on or off; MoveUnitToHex uses this event both to hide and
                    // to restore highlights around a move.
                    Ptr_CombatEngine.HighLightValidTargets(E.units[0], E.truefalse);
                    E.delete = true;
                    break;
                case EVENTS.SET_UNIT_DETAILS_VISIBILITY:
                    // The same truefalse is applied to every unit in the list within one frame.
                    foreach (CombatUnitClass U in E.units)
                    {
                        U.SetDetailsVisibilty(E.truefalse);
                    }
                    E.delete = true;
                    break;
                case EVENTS.SET_UNIT_SPRITE_VISIBILITY:
                    foreach (CombatUnitClass U in E.units)
                    {
                        // TakeHitMultiple queues this with false for units that died, after their
                        // death flash and wait.
                        U.SetVisibility(E.truefalse);
                    }
                    E.delete = true;
                    break;
                case EVENTS.CENTER_VIEW_ON_POS:
                    // Jumps the camera in one frame, with no smoothing.
                    Ptr_CombatEngine.CenterViewOnPos(E.positions[0]);
                    E.delete = true;
                    break;
                case EVENTS.SET_HEXLENSE_VISIBILITY:
                    Ptr_CombatGrid.SetHexLenseVisibility(E.truefalse);
                    E.delete = true;
                    break;
                case EVENTS.FLASH_HEXES:
                    // Each hex flashes with the mode in intvars[0]; Coords x is the column and y
                    // the row, cast to int before use.
                    foreach (Coords c in E.hexes)
                    {
                        Ptr_CombatGrid.SetHexToFlash((int)c.x, (int)c.y, E.intvars[0]);
                    }
                    E.delete = true;
                    break;
                case EVENTS.SET_HEXLENSE_COLOR:
                    // colors holds ByteColor values that are converted to Color32 here; only the
                    // first entry is used.
                    Ptr_CombatGrid.ChangeHexLenseColor(E.colors[0].ToColor32());
                    E.delete = true;
                    break;
                case EVENTS.VIEW_SPELL_AREA_EFFECT:
                    Ptr_CombatEngine.HighlightSpellEffectArea(E.spellinfo);
                    E.delete = true;
                    break;
                case EVENTS.VIEW_SPELL_AREA_RANGE:
                    Ptr_CombatEngine.HighlightSpellEffectRange(E.units[0], E.spellinfo);
                    E.delete = true;
                    break;
                case EVENTS.UPDATE_UNIT_BARS:
                    foreach (CombatUnitClass U in E.units)
                    {
                        // Every listed unit redraws its bars from the map engine's SkillLUT in one
                        // frame; HealMultiple and TakeHitMultiple gather all affected units into
                        // one such event.
                        U.UnitGFX.GetComponent<UnitGFXClass>().UpdateBars(Ptr_MapEngine.GetComponent<MapEngine>().SkillLUT);
                    }
                    E.delete = true;
                    break;
                case EVENTS.UPDATE_UNIT_BARS_FAKE:
                    // Draws the bars from the value in intvars[0] instead of from the unit's
                    // stats.
                    E.units[0].UnitGFX.GetComponent<UnitGFXClass>().UpdateBarsFake(E.intvars[0]);
                    E.delete = true;
                    break;
                case EVENTS.DISPLAY_RISING_TEXT:
                    // strings[i] is the text for hexes[i], so strings needs at least as many
                    // entries as hexes; colors[0], floatvars[0] and positions[0] are shared by
                    // every text.
                    for (int i = 0; i < E.hexes.Count; i++)
                    {
                        GameObject TextObj = MapEngine.MakeCopyOfObj(Ptr_CombatEngine.Ptr_UnitTextObj);
                        // Each copy of the engine's text template is parented to the hex object
                        // and placed at its local origin, so it sits over that hex and moves with
                        // the grid.
                        TextObj.transform.SetParent(Ptr_CombatGrid.Hexes[(int)E.hexes[i].y, (int)E.hexes[i].x].GetHexObj().transform);
                        TextObj.transform.localPosition = new Vector2(0f, 0f);
                        float delay = 0f;
                        // A start delay is optional and read from floatvars[1] only when present;
                        // otherwise the text starts at once.
                        if(E.floatvars.Count>1)
                        {
                            delay = E.floatvars[1];
                        }
                        TextObj.GetComponent<SpriteTextClass>().DisplayRisingText(delay, E.strings[i], "CombatFX", 30, E.floatvars[0], E.colors[0].ToColor32(),E.positions[0]);
                    }
                    E.delete = true;
                    break;
                case EVENTS.TINT_WHOLE_SCREEN_ENTER:
                    // E.time is passed on as the tint's time, and the event itself ends this
                    // frame.
                    Ptr_CombatEngine.Ptr_TintLayer.GetComponent<TintLayerClass>().TintEnter(E.time, E.colors[0].ToColor32());
                    E.delete = true;
                    break;
                case EVENTS.TINT_WHOLE_SCREEN_EXIT:
                    Ptr_CombatEngine.Ptr_TintLayer.GetComponent<TintLayerClass>().TintExit(E.time);
                    E.delete = true;
                    break;
                case EVENTS.FLASH_WHOLE_SCREEN:
                    // floatvars[0..2] are passed straight through, in order, with the first
                    // colour.
                    Ptr_CombatEngine.Ptr_FlashLayer.GetComponent<FlashLayerClass>().Flash(E.floatvars[0],E.floatvars[1],E.floatvars[2], E.colors[0].ToColor32());
                    E.delete = true;
                    break;
                case EVENTS.HEX_EFFECT_STATIC:
                    for (int i=0; i<E.hexes.Count; i++)
                    {
                        // One copy of SpecialEffects[intvars[0]] is made per hex and activated
                        // before use.
                        GameObject HexEffect = MapEngine.MakeCopyOfObj(Ptr_CombatEngine.SpecialEffects[E.intvars[0]]);
                        HexEffect.SetActive(true);
                        
                        Vector2 offset = new Vector2(0f,0f);
                        // positions[0] is an optional offset from the hex, zero when absent.
                        if (E.positions.Count > 0) { offset = E.positions[0]; }
                        float delay = 0f;
                        // When floatvars has any entries it is read per hex as floatvars[i], so it
                        // must then hold one delay for each hex.
                        if (E.floatvars.Count > 0) { delay = E.floatvars[i]; }
                        // E.time is handed to the effect; the event itself is deleted this frame,
                        // so the queue does not wait for the effect.
                        HexEffect.GetComponent<HexEffectClass>().InitStatic(delay, E.time, Ptr_CombatGrid.Hexes[(int)E.hexes[i].y, (int)E.hexes[i].x].GetHexObj(), "法术", offset); 
                        // An optional second intvars entry is a sound played when the effect
                        // starts.
                        if (E.intvars.Count > 1)
                        {
                            HexEffect.GetComponent<HexEffectClass>().SetStartSound(E.intvars[1],Ptr_MapEngine.Sound);
                        }
                        // The copy takes the template's rotation; a set angle, when flagged, is
                        // applied after that.
                        HexEffect.transform.rotation = Ptr_CombatEngine.SpecialEffects[E.intvars[0]].transform.rotation;
                        if (E.setangle)
                        {
                            HexEffect.GetComponent<HexEffectClass>().SetAngle(E.angle);
                        }
                    }
                    E.delete = true;
                    break;
                case EVENTS.HEX_EFFECT_MOVING:
                    // Expects intvars[0] as the effect template, positions[0] and positions[1] as
                    // start and end points, floatvars[0] as a speed and E.time as a duration;
                    // AttackAnotherUnit fills them in that way.
                    if (!E.fired)
                    {
                        GameObject HexEffect = MapEngine.MakeCopyOfObj(Ptr_CombatEngine.SpecialEffects[E.intvars[0]]);
                        HexEffect.SetActive(true);

                        HexEffect.GetComponent<HexEffectClass>().InitMoving(E.time, Ptr_CombatGrid.gameObject, "法术", E.positions, E.floatvars, E.setangle, E.angle);
                        E.fired = true;
                        // With truefalse off the event is fire-and-forget: the effect is spawned
                        // and the queue moves on in the same frame.
                        if (!E.truefalse)
                        {
                            E.delete = true;
                        }
                    }

                    // With truefalse on, the event holds the queue for E.time seconds while moving
                    // the camera along the effect's path. Example: time 0.3 and speed 20 let the
                    // view travel at most 6 units before the event ends.
                    if (E.truefalse)
                    {
                        E.time -= time;
                        // positions[0] is overwritten in place as the camera point; it is the same
                        // list object handed to InitMoving above.
                        E.positions[0] = Vector2.MoveTowards(E.positions[0], E.positions[1], time * E.floatvars[0]);
                        Ptr_CombatEngine.CenterViewOnPos(E.positions[0]);
                        if (E.time <= 0f)
                        {
                            E.delete = true;
                        }
                    }
                    break;
                case EVENTS.CHANGE_HEX_COLOR:
                    foreach (Coords c in E.hexes)
                    {
                        // Each listed hex on the engine's grid, addressed [row, column], gets
                        // colors[0] with floatvars[0] passed along.
                        Ptr_CombatEngine.Grid.Hexes[c.y, c.x].ChangeColorTo(E.colors[0].ToColor32(), E.floatvars[0]);
                    }
                    E.delete = true;
                    break;
                case EVENTS.FLASH_TARGET_COLOR:

                    List<SpriteRenderer> sprites = new List<SpriteRenderer>();
                    // Null entries in objects are skipped; each remaining unit graphic supplies
                    // its sprite renderer.
                    foreach (GameObject c in E.objects)
                    {
                        if (c != null)
                        {
                            sprites.Add(c.GetComponent<UnitGFXClass>().Ptr_Sprite.GetComponent<SpriteRenderer>());
                        }
                    }
                    // The whole colour list, E.time and truefalse are passed on; TakeHitMultiple
                    // sets truefalse for its death flash, while the hit flashes leave it unset.
                    Ptr_GameEngine.FlashSpriteMaterial(sprites, E.colors, E.time, E.truefalse);
                    E.delete = true;
                    break;
                case EVENTS.PLAY_SOUND:
                    // intvars[0] is the sound index.
                    Ptr_MapEngine.Sound.Play(E.intvars[0]);
                    E.delete = true;
                    break;
                case EVENTS.OPEN_UNIT_LEVEL_UP_WINDOW:
                    // intvars[0] identifies the unit to the level-up window.
                    Ptr_CombatEngine.OpenUnitLevelupWindow(E.intvars[0]);
                    E.delete = true;
                    break;
                case EVENTS.MOVE_GRID_TO_POSOFFSET:
                    Vector2 p1 = Ptr_CombatGrid.GetPos();
                    // Same arrive-by-equality pattern as MOVE_UNIT_BY_COORD, with E.time as a
                    // speed, but the grid is moved through SetPosNoClip rather than MoveGridTo.
                    Vector2 p2 = Vector2.MoveTowards(p1, E.positions[0], E.time * time);
                    Ptr_CombatGrid.SetPosNoClip(p2);
                    if (p2 == E.positions[0])
                    {
                        E.delete = true;

                    }
                    break;
                case EVENTS.DELETE_UNIT_FROM_COMBAT:
                    // The engine's DeleteUnit runs only when this event reaches the head, so the
                    // unit stays in combat until the events before it have played.
                    Ptr_CombatEngine.DeleteUnit(E.units[0]);
                    E.delete = true;
                    break;
                case EVENTS.LOAD_CHAT:
                    // strings[0] is passed to the combat dialog's Load.
                    Ptr_CombatEngine.Ptr_CombatDialog.GetComponent<CombatDialogWindow>().Load(E.strings[0]);
                    E.delete = true;
                    break;
                case EVENTS.SHAKE_COMBAT_SCREEN:
                    // Parameters map as floatvars[0] delay, intvars[0] shake count, floatvars[1]
                    // shake delay, floatvars[2] amount and floatvars[3] add, in
                    // ShakeCombatScreen's order.
                    ShakeCombatScreen(E.floatvars[0], E.intvars[0], E.floatvars[1], E.floatvars[2], E.floatvars[3]);
                    E.delete = true;
                    break;
                case EVENTS.HEX_EFFECT_BOMBARDMENT:
                    // Layout set by HexBombAnims: intvars hold effect template, start sound and
                    // hit sound; floatvars hold hit sound time and the minimum and maximum gap;
                    // positions[0] is the offset.
                    if (!E.fired)
                    {
                        E.fired = true;
                        float ot = 0.0f;
                        // Only sound indices above 0 play, so 0 or a negative value skips the
                        // start sound; the hit sound below follows the same rule.
                        if (E.intvars[1] > 0)
                        {
                            Ptr_MapEngine.Sound.Play(E.intvars[1]);
                        }
                        for (int i = 0; i < E.hexes.Count; i++)
                        {
                            GameObject HexEffect = MapEngine.MakeCopyOfObj(Ptr_CombatEngine.SpecialEffects[E.intvars[0]]);
                            HexEffect.SetActive(true);

                            // Effects start staggered, the first at delay 0 and each later one
                            // after a random gap between floatvars[1] and floatvars[2]; each is
                            // given 1 as its time and positions[0] as offset.
                            HexEffect.GetComponent<HexEffectClass>().InitStatic(ot, 1f, Ptr_CombatGrid.Hexes[(int)E.hexes[i].y, (int)E.hexes[i].x].GetHexObj(), "法术", E.positions[0]);
                            if (E.intvars[2] > 0)
                            {
                                HexEffect.GetComponent<HexEffectClass>().SetHitSound(E.intvars[2], E.floatvars[0], Ptr_MapEngine.Sound);
                            }
                            HexEffect.transform.rotation = Ptr_CombatEngine.SpecialEffects[E.intvars[0]].transform.rotation;
                            ot += UnityEngine.Random.Range(E.floatvars[1], E.floatvars[2]);
                        }
                        // The event lasts the sum of all gaps, including the one added after the
                        // last hex, plus 0.5 s. Example: three hexes with gaps of 0.1 start at 0,
                        // 0.1 and 0.2, ot ends at 0.3, so the event lasts 0.8 s.
                        E.time = ot + 0.5f;
                        if (E.truefalse)
                        {
                            // The shake started here is stopped when the countdown ends; the same
                            // truefalse flag decides both.
                            Ptr_CombatGrid.StartShakingGrid(0.02f, 0.005f, 0.005f);
                        }

                    }

                    // The countdown starts in the firing frame itself.
                    E.time -= time;
                    if (E.time <= 0f)
                    {
                        if (E.truefalse)
                        {
                            Ptr_CombatGrid.StopShakingGrid();

                        }
                        E.delete = true;
                    }
                    break;
                case EVENTS.UNIT_SHAPESHIFT_ANIM:
                    // Runs two 0.3 s stages tracked in intvars[0]: 1 while the old look flashes, 0
                    // after the switch to the new look.
                    if (!E.fired)
                    {
                        E.fired = true;
                        E.time = 0.3f;
                        // The stage marker is read back as intvars[0], which relies on intvars
                        // being empty when the event is queued; ShapeShiftAnim adds nothing to it.
                        E.intvars.Add(1);
                        List<SpriteRenderer> sp = new List<SpriteRenderer>();
                        foreach (CombatUnitClass c in E.units)
                        {
                            sp.Add(c.UnitGFX.GetComponent<UnitGFXClass>().Ptr_Sprite.GetComponent<SpriteRenderer>());
                        }
                        // Nine flash colours, bright ones alternating with black, are appended to
                        // E.colors, which FlashSpriteMaterial then plays over E.time.
                        E.colors.Add(new ByteColor((byte)255, (byte)0, (byte)0, (byte)(255)));
                        E.colors.Add(new ByteColor((byte)0, (byte)0, (byte)0, (byte)(255)));
                        E.colors.Add(new ByteColor((byte)255, (byte)255, (byte)0, (byte)(255)));
                        E.colors.Add(new ByteColor((byte)0, (byte)0, (byte)0, (byte)(255)));
                        E.colors.Add(new ByteColor((byte)255, (byte)0, (byte)255, (byte)(255)));
                        E.colors.Add(new ByteColor((byte)0, (byte)0, (byte)0, (byte)(255)));
                        E.colors.Add(new ByteColor((byte)0, (byte)255, (byte)255, (byte)(255)));
                        E.colors.Add(new ByteColor((byte)0, (byte)0, (byte)0, (byte)(255)));
                        E.colors.Add(new ByteColor((byte)0, (byte)0, (byte)255, (byte)(255)));
                        Ptr_GameEngine.FlashSpriteMaterial(sp, E.colors, E.time, E.truefalse);
                    }
                    if (E.fired)
                    {
                        if (E.intvars[0] == 1)
                        {
                            E.time -= time;
                            if (E.time <= 0f)
                            {
                                // The first stage ends: the marker goes to 0 and a fresh 0.3 s
                                // timer starts for the second flash.
                                E.intvars[0] = 0;
                                E.time = 0.3f;
                                List<SpriteRenderer> sp = new List<SpriteRenderer>();
                                foreach (CombatUnitClass c in E.units)
                                {
                                    // Units get red unless aligned HOMETOWN, which gets blue; the
                                    // colour goes with Ptr_ShapeShift into SetForCombat, which is
                                    // called before the second flash starts.
                                    Color alignmentcolor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
                                    if (c.alignment == ALIGNMENTS.HOMETOWN) { alignmentcolor = new Color(0.0f, 0.0f, 1.0f, 1.0f); }
                                    c.UnitGFX.GetComponent<UnitGFXClass>().SetForCombat(c.Ptr_ShapeShift, alignmentcolor);
                                    sp.Add(c.UnitGFX.GetComponent<UnitGFXClass>().Ptr_Sprite.GetComponent<SpriteRenderer>());
                                }
                                E.colors.Add(new ByteColor((byte)255, (byte)0, (byte)0, (byte)(255)));
                                E.colors.Add(new ByteColor((byte)0, (byte)0, (byte)0, (byte)(255)));
                                E.colors.Add(new ByteColor((byte)255, (byte)255, (byte)0, (byte)(255)));
                                E.colors.Add(new ByteColor((byte)0, (byte)0, (byte)0, (byte)(255)));
                                E.colors.Add(new ByteColor((byte)255, (byte)0, (byte)255, (byte)(255)));
                                E.colors.Add(new ByteColor((byte)0, (byte)0, (byte)0, (byte)(255)));
                                E.colors.Add(new ByteColor((byte)0, (byte)255, (byte)255, (byte)(255)));
                                E.colors.Add(new ByteColor((byte)0, (byte)0, (byte)0, (byte)(255)));
                                E.colors.Add(new ByteColor((byte)0, (byte)0, (byte)255, (byte)(255)));
                                Ptr_GameEngine.FlashSpriteMaterial(sp, E.colors, E.time, E.truefalse);
                            }
                        }
                        else
                        {
                            // Second stage: once its 0.3 s run out the event ends, about 0.6 s
                            // after it fired.
                            E.time -= time;
                            if (E.time <= 0f)
                            {
                                E.delete=true;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // Checked again because CHANGE_PHASE and SELECT_UNIT can empty the queue inside the
            // switch.
            if(Events.Count>0)
            {
                // Timed events end when their time runs out even if their case never set delete,
                // so E.time doubles as their lifetime.
                if (Events[0].timed)
                {
                    Events[0].time -= time;
                    if (Events[0].time <= 0.0f)
                    {
                        Events[0].delete = true;
                    }
                }
                if (Events[0].delete)
                {

                    // At most one event is removed per call; the next one starts on the following
                    // frame.
                    Events.RemoveAt(0);
                }
            }
        }
        else
        {
            // Control is handed back on every Update call made while the queue stays empty.
            Ptr_CombatEngine.SetPhase(return_to_phase, UNIT_ACTIONS.NOTHING);
        }
    }

    /// <summary>
    /// Forwards straight to the grid and acts at once, outside the queue; the SHAKE_COMBAT_SCREEN
    /// event calls it when that event reaches the head.
    /// </summary>
    public void ShakeCombatScreen(float delay, int shakes, float shakedelay, float amount, float add)
    {
        Ptr_CombatGrid.ShakeTheGrid(delay, shakes, shakedelay, amount, add);

    }

    /// <summary>
    /// Queues a single floating text over hex after delay seconds, in a fixed green.
    /// </summary>
    public void DisplayPoisonText(float delay, Coords hex)
    {
        CombatEventClass FlashTextEvent = new CombatEventClass();
        FlashTextEvent.FloatHexTextSingle(delay, hex, "中毒！", 0.05f, new ByteColor((byte)(0), (byte)(200), (byte)(60), (byte)255));
        AddEvent(FlashTextEvent);

    }

    /// <summary>
    /// Queues, in order: the defender's label with the given delay, the amount over the attacker's
    /// hex with no delay, a 0.3 s colour flash on the attacker, and a bar refresh for the defender.
    /// </summary>
    public void DisplayLeechText(float delay, int amount, CombatUnitClass attacker, CombatUnitClass defender)
    {
        CombatEventClass FlashTextEvent = new CombatEventClass();
        FlashTextEvent.FloatHexTextSingle(delay, defender.hex, "吸血！", 0.05f, new ByteColor((byte)(160), (byte)(30), (byte)(180), (byte)255));
        AddEvent(FlashTextEvent);

        CombatEventClass FlashTextEvent2 = new CombatEventClass();
        FlashTextEvent2.FloatHexTextSingle(0.0f, attacker.hex, amount.ToString(), 0.05f, new ByteColor((byte)(140), (byte)(255), (byte)(200), (byte)255));
        AddEvent(FlashTextEvent2);

        CombatEventClass HitFlash = new CombatEventClass();
        HitFlash.type = EVENTS.FLASH_TARGET_COLOR;
        HitFlash.colors.Add(new ByteColor((byte)(140), (byte)(255), (byte)(0), (byte)(200)));
        HitFlash.colors.Add(new ByteColor((byte)(140), (byte)(0), (byte)(160), (byte)(100)));
        HitFlash.colors.Add(new ByteColor((byte)(200), (byte)(60), (byte)(0), (byte)(200)));
        HitFlash.colors.Add(new ByteColor((byte)(60), (byte)(0), (byte)(190), (byte)(100)));
        HitFlash.colors.Add(new ByteColor((byte)(60), (byte)(160), (byte)(20), (byte)(200)));
        HitFlash.colors.Add(new ByteColor((byte)(140), (byte)(0), (byte)(200), (byte)(100)));
        HitFlash.time = 0.3f;
        HitFlash.objects.Add(attacker.UnitGFX);
        AddEvent(HitFlash);

        CombatEventClass UpdateBars = new CombatEventClass();
        UpdateBars.type = EVENTS.UPDATE_UNIT_BARS;
        UpdateBars.units.Add(defender);
        AddEvent(UpdateBars);
    }

    /// <summary>
    /// The weapon type comes from the attacker's Ptr_ShapeShift for info.hand and picks a sound
    /// plus either a static effect on the defender's hex or a moving effect from attacker to
    /// defender; a type not listed gets only the swing frame.
    /// </summary>
    public void AttackAnotherUnit(CombatUnitClass.AttackResultClass info, CombatUnitClass attacker,CombatUnitClass defender, Coords attackhex, Coords defendhex,float speedmod)
    {
        // The swing frame is queued first, so it shows before the weapon effect starts.
        SwingWeapon(attacker, info.hand);
        switch (attacker.Ptr_ShapeShift.GetWeaponType(info.hand))
        {
            case 18:
                //Laser
                CombatEventClass endlessSwingSound = new CombatEventClass();
                endlessSwingSound.type = EVENTS.PLAY_SOUND;
                endlessSwingSound.intvars.Add(6);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(endlessSwingSound);


                // Hex positions in grid space are the path ends; the effect angle is the line's
                // angle plus 90 degrees, and truefalse keeps the queue on this event for 0.3 s
                // while the camera follows it.
                Vector2 startlaser = Ptr_CombatGrid.GetPosForHex(attackhex);
                Vector2 endlaser = Ptr_CombatGrid.GetPosForHex(defendhex);
                CombatEventClass lasereffect = new CombatEventClass();
                lasereffect.type = EVENTS.HEX_EFFECT_MOVING;
                lasereffect.truefalse = true;
                lasereffect.time = 0.3f;
                lasereffect.intvars.Add(5);//simple anim index
                lasereffect.floatvars.Add(20.0f);
                lasereffect.setangle = true;
                lasereffect.angle = UsefulFunctions.GetAngleBetween2Points(startlaser, endlaser) + 90.0f;
                lasereffect.positions.Add(startlaser);
                lasereffect.positions.Add(endlaser);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(lasereffect);
                break;
            case 16:
                //Beam SOUND EFFECT ANIMATION
                CombatEventClass laserSound = new CombatEventClass();
                laserSound.type = EVENTS.PLAY_SOUND;
                laserSound.intvars.Add(2);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(laserSound);
                

                // Static effects are handed 0.5 as their time and leave the queue in the frame
                // they spawn, so the next event does not wait for them.
                CombatEventClass lightningeffect = new CombatEventClass();
                lightningeffect.type = EVENTS.HEX_EFFECT_STATIC;
                lightningeffect.time = 0.5f;
                lightningeffect.intvars.Add(0);
                lightningeffect.hexes.Add(new Coords(defendhex.x, defendhex.y, 0));
                AddEvent(lightningeffect);
                break;
            case 23:
                //Fist
                CombatEventClass fistSwingSound = new CombatEventClass();
                fistSwingSound.type = EVENTS.PLAY_SOUND;
                fistSwingSound.intvars.Add(6);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(fistSwingSound);


                Vector2 startpoint = Ptr_CombatGrid.GetPosForHex(attackhex);
                Vector2 endpoint = Ptr_CombatGrid.GetPosForHex(defendhex);
                CombatEventClass punch = new CombatEventClass();
                punch.type = EVENTS.HEX_EFFECT_MOVING;
                punch.truefalse = true;
                punch.time = 0.3f;
                punch.intvars.Add(5);//simple anim index
                punch.floatvars.Add(20.0f);
                punch.setangle = true;
                punch.angle = UsefulFunctions.GetAngleBetween2Points(startpoint, endpoint) + 90.0f;
                punch.positions.Add(startpoint);
                punch.positions.Add(endpoint);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(punch);
                break;
            case 12:
                //Biter
                CombatEventClass biterBiteSound = new CombatEventClass();
                biterBiteSound.type = EVENTS.PLAY_SOUND;
                biterBiteSound.intvars.Add(35);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(biterBiteSound);


                CombatEventClass biteeffect = new CombatEventClass();
                biteeffect.type = EVENTS.HEX_EFFECT_STATIC;
                biteeffect.time = 0.5f;
                biteeffect.intvars.Add(7);
                biteeffect.hexes.Add(new Coords(defendhex.x, defendhex.y, 0));
                AddEvent(biteeffect);
                break;
            case 26:
                //Incendiary
                CombatEventClass incendiarySound = new CombatEventClass();
                incendiarySound.type = EVENTS.PLAY_SOUND;
                incendiarySound.intvars.Add(4);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(incendiarySound);


                CombatEventClass flameeffect = new CombatEventClass();
                flameeffect.type = EVENTS.HEX_EFFECT_STATIC;
                flameeffect.time = 0.5f;
                flameeffect.intvars.Add(2);
                flameeffect.hexes.Add(new Coords(defendhex.x, defendhex.y, 0));
                AddEvent(flameeffect);
                break;
            case 10:
                //Acid
                CombatEventClass acidSound = new CombatEventClass();
                acidSound.type = EVENTS.PLAY_SOUND;
                acidSound.intvars.Add(2);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(acidSound);


                CombatEventClass acideffect = new CombatEventClass();
                acideffect.type = EVENTS.HEX_EFFECT_STATIC;
                acideffect.time = 0.5f;
                acideffect.intvars.Add(0);
                acideffect.hexes.Add(new Coords(defendhex.x, defendhex.y, 0));
                AddEvent(acideffect);
                break;
            case 0:
                //claw
                CombatEventClass clawSound = new CombatEventClass();
                clawSound.type = EVENTS.PLAY_SOUND;
                clawSound.intvars.Add(47);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(clawSound);


                CombatEventClass clawEffect = new CombatEventClass();
                clawEffect.type = EVENTS.HEX_EFFECT_STATIC;
                clawEffect.time = 0.5f;
                clawEffect.intvars.Add(4);
                clawEffect.hexes.Add(new Coords(defendhex.x, defendhex.y, 0));
                AddEvent(clawEffect);
                break;
            case 11:
                //Gaseous
                CombatEventClass gasSound = new CombatEventClass();
                gasSound.type = EVENTS.PLAY_SOUND;
                gasSound.intvars.Add(4);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(gasSound);


                CombatEventClass gasEffect = new CombatEventClass();
                gasEffect.type = EVENTS.HEX_EFFECT_STATIC;
                gasEffect.time = 0.5f;
                gasEffect.intvars.Add(2);
                gasEffect.hexes.Add(new Coords(defendhex.x, defendhex.y, 0));
                AddEvent(gasEffect);
                break;
            case 13:
                //Copper Coil
                CombatEventClass zapSound = new CombatEventClass();
                zapSound.type = EVENTS.PLAY_SOUND;
                zapSound.intvars.Add(43);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(zapSound);


                CombatEventClass zapEffect = new CombatEventClass();
                zapEffect.type = EVENTS.HEX_EFFECT_STATIC;
                zapEffect.time = 0.5f;
                zapEffect.intvars.Add(1);
                zapEffect.hexes.Add(new Coords(defendhex.x, defendhex.y, 0));
                AddEvent(zapEffect);
                break;
            case 19:
                //Spikes
                CombatEventClass woodSound = new CombatEventClass();
                woodSound.type = EVENTS.PLAY_SOUND;
                woodSound.intvars.Add(4);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(woodSound);


                CombatEventClass woodEffect = new CombatEventClass();
                woodEffect.type = EVENTS.HEX_EFFECT_STATIC;
                woodEffect.time = 0.5f;
                woodEffect.intvars.Add(2);
                woodEffect.hexes.Add(new Coords(defendhex.x, defendhex.y, 0));
                AddEvent(woodEffect);
                break;
            case 14:
                //ThornyBall

                CombatEventClass ballSwingSound = new CombatEventClass();
                ballSwingSound.type = EVENTS.PLAY_SOUND;
                ballSwingSound.intvars.Add(45);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(ballSwingSound);


                Vector2 startballchain = Ptr_CombatGrid.GetPosForHex(attackhex);
                Vector2 endballchain = Ptr_CombatGrid.GetPosForHex(defendhex);
                CombatEventClass chainswing = new CombatEventClass();
                chainswing.type = EVENTS.HEX_EFFECT_MOVING;
                chainswing.truefalse = true;
                chainswing.time = 0.3f;
                chainswing.intvars.Add(6);//simple anim index
                chainswing.floatvars.Add(20.0f);
                chainswing.setangle = true;
                chainswing.angle = UsefulFunctions.GetAngleBetween2Points(startballchain, endballchain) + 90.0f;
                chainswing.positions.Add(startballchain);
                chainswing.positions.Add(endballchain);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(chainswing);
                break;
            case 3:
                //jaws
                CombatEventClass jawsSound = new CombatEventClass();
                jawsSound.type = EVENTS.PLAY_SOUND;
                jawsSound.intvars.Add(4);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(jawsSound);
                CombatEventClass jawsEffect = new CombatEventClass();
                jawsEffect.type = EVENTS.HEX_EFFECT_STATIC;
                jawsEffect.time = 0.5f;
                jawsEffect.intvars.Add(2);
                jawsEffect.hexes.Add(new Coords(defendhex.x, defendhex.y, 0));
                AddEvent(jawsEffect);
                break;
            case 5:
                //Nuclear
                CombatEventClass nucSound = new CombatEventClass();
                nucSound.type = EVENTS.PLAY_SOUND;
                nucSound.intvars.Add(2);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(nucSound);


                Vector2 startpoint2 = Ptr_CombatGrid.GetPosForHex(attackhex);
                Vector2 endpoint2 = Ptr_CombatGrid.GetPosForHex(defendhex);
                CombatEventClass chop = new CombatEventClass();
                chop.type = EVENTS.HEX_EFFECT_MOVING;
                chop.truefalse = true;
                chop.time = 0.3f;
                chop.intvars.Add(3);//simple anim index
                chop.floatvars.Add(20.0f);
                chop.setangle = true;
                chop.angle = UsefulFunctions.GetAngleBetween2Points(startpoint2, endpoint2) + 90.0f;
                chop.positions.Add(startpoint2);
                chop.positions.Add(endpoint2);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(chop);
                break;
            case 4:
                //radiation
                CombatEventClass radSound = new CombatEventClass();
                radSound.type = EVENTS.PLAY_SOUND;
                radSound.intvars.Add(4);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(radSound);


                CombatEventClass radeffect = new CombatEventClass();
                radeffect.type = EVENTS.HEX_EFFECT_STATIC;
                radeffect.time = 0.5f;
                radeffect.intvars.Add(2);
                radeffect.hexes.Add(new Coords(defendhex.x, defendhex.y, 0));
                AddEvent(radeffect);
                break;
            case 6:
                //Zapper
                CombatEventClass zapperSound = new CombatEventClass();
                zapperSound.type = EVENTS.PLAY_SOUND;
                zapperSound.intvars.Add(43);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(zapperSound);


                CombatEventClass zappereffect = new CombatEventClass();
                zappereffect.type = EVENTS.HEX_EFFECT_STATIC;
                zappereffect.time = 0.5f;
                zappereffect.intvars.Add(1);
                zappereffect.hexes.Add(new Coords(defendhex.x, defendhex.y, 0));
                AddEvent(zappereffect);
                break;
        }
        // The hit or miss reaction is queued after the weapon effect, so it plays once that effect
        // has started.
        if (info.washit)
        {
            if (info.wascritical)
            {
                // A critical hit adds a short sequence before the damage: a sound, a red screen
                // tint, text over the attacker's hex showing the critical chance, a 0.03 s wait,
                // then the tint's exit.
                CombatEventClass CritSound = new CombatEventClass();
                CritSound.type = EVENTS.PLAY_SOUND;
                CritSound.intvars.Add(14);
                Ptr_CombatEngine.CombatEventHandler.AddEvent(CritSound);


                CombatEventClass Freeze = new CombatEventClass();
                Freeze.type = EVENTS.TINT_WHOLE_SCREEN_ENTER;
                Freeze.time = 0.01f;
                Freeze.colors.Add(new ByteColor((byte)(255), (byte)0, (byte)0, (byte)(150)));
                AddEvent(Freeze);
                Freeze = new CombatEventClass();
                Freeze.FloatHexTextSingle(0.0f, new Coords(attackhex.x, attackhex.y, 0), "暴击！" + info.criticalchance + "%", 0.04f, new ByteColor((byte)(255), (byte)(160), (byte)(20), (byte)255));
                AddEvent(Freeze);
                Freeze = new CombatEventClass();
                Freeze.Wait(0.03f);
                AddEvent(Freeze);
                Freeze = new CombatEventClass();
                Freeze.type = EVENTS.TINT_WHOLE_SCREEN_EXIT;
                Freeze.time = 0.01f;
                AddEvent(Freeze);
            }
            // A fresh list is built on each attack from the engine's PhysicalHitFlash colours;
            // TakeHitSingle stores it directly in its flash event.
            List<ByteColor> Flash = new List<ByteColor>();
            foreach(UnityEngine.Color C in Ptr_CombatEngine.PhysicalHitFlash)
            {
                Flash.Add(new ByteColor(C));
            }
            // Always treated as physical damage, with white text over the defender's hex.
            TakeHitSingle(EffectsClass.DAMAGE_PHYSICAL, defender, defendhex, info.damage, speedmod, Flash, new Color32((byte)(255), (byte)(255), (byte)(255), (byte)(255)));

        }
        else
        {
            // The angle is computed with the defender hex first and the attacker hex second, the
            // same argument order MoveUpTowardHex uses.
            Dodge(defender, info.dodgechance, defendhex, Ptr_CombatEngine.Grid.GetAngleBetween2Hexes(defendhex, attackhex), speedmod);
        }

    }

    /// <summary>
    /// Queues the lens and grid move to the spell's centre hex (info.x, info.y), then clears the
    /// hex cover, flashes the caster's hex with mode 3 and shows the spell's area.
    /// </summary>
    public void SelectSpellAreaHex(CombatUnitClass Ptr_U, SpellInfoClass info)
    {
        CombatEventClass MoveHex = new CombatEventClass();
        Coords GridCenter = new Coords(info.x, info.y, 0);
        Vector2 HexPos = Ptr_CombatGrid.Hexes[GridCenter.y, GridCenter.x].GetPos();
        // Arguments are the hex's position, the grid position TranslateHexToGridPos derives from
        // it, the hex's draw order and a speed of 30.
        MoveHex.MoveHexLense( HexPos, Ptr_CombatGrid.TranslateHexToGridPos(HexPos), Ptr_CombatGrid.GetDrawOrderForHex(GridCenter),30.0f);
        AddEvent(MoveHex);
        CombatEventClass ClrHex = new CombatEventClass();
        ClrHex.type = EVENTS.CLEAR_HEX_COVER;
        AddEvent(ClrHex);
        CombatEventClass FHX = new CombatEventClass();
        FHX.FlashOneHex(Ptr_U.hex.x, Ptr_U.hex.y, 3);
        AddEvent(FHX);
        CombatEventClass HSAE = new CombatEventClass();
        HSAE.type = EVENTS.VIEW_SPELL_AREA_EFFECT;
        HSAE.spellinfo = info;
        AddEvent(HSAE);
    }

    /// <summary>
    /// Everything is queued, the path included: SetValidCrossingHexes and FindPath run now, but
    /// AddPathToEvents is given this queue, so the step events land between the hiding events above
    /// and the restoring events below.
    /// </summary>
    public void MoveUnitToHex(CombatUnitClass unit, Coords hex,float speedmod)
    {
        CombatEventClass TintUp = new CombatEventClass();
        TintUp.type = EVENTS.SET_HEXLENSE_VISIBILITY;
        TintUp.truefalse = false;
        AddEvent(TintUp);

        CombatEventClass ClrHex = new CombatEventClass();
        ClrHex.type = EVENTS.HIGHLIGHT_VALID_TARGETS;
        ClrHex.units.Add(unit);
        ClrHex.truefalse = false;
        AddEvent(ClrHex);

        CombatEventClass SDLE = new CombatEventClass();
        SDLE.type = EVENTS.SET_UNIT_DETAILS_VISIBILITY;
        SDLE.truefalse = false;
        SDLE.units.Add(unit);
        Ptr_CombatEngine.CombatEventHandler.AddEvent(SDLE);

        // Crossing hexes are set for the unit before FindPath runs.
        Ptr_CombatEngine.SetValidCrossingHexes(unit);
        Ptr_CombatEngine.Pathfind.FindPath(unit.hex.x, unit.hex.y, hex.x, hex.y, false, true, false, Ptr_CombatEngine);
        Ptr_CombatEngine.Pathfind.AddPathToEvents(unit, this,speedmod);


        CombatEventClass CM2 = new CombatEventClass();
        CM2.type = EVENTS.CENTER_VIEW_ON_POS;
        // After the last step the camera jumps to the destination hex.
        CM2.positions.Add(Ptr_CombatGrid.GetPosForHex(new Coords(hex.x, hex.y, 0)));
        AddEvent(CM2);

        CombatEventClass MID = new CombatEventClass();
        MID.type = EVENTS.CLEAR_HEX_COVER;
        AddEvent(MID);

        CombatEventClass vm = new CombatEventClass();
        vm.type = EVENTS.HIGHLIGHT_VALID_TARGETS;
        vm.units.Add(unit);
        vm.truefalse = true;
        AddEvent(vm);

        SDLE = new CombatEventClass();
        SDLE.type = EVENTS.SET_UNIT_DETAILS_VISIBILITY;
        SDLE.truefalse = true;
        SDLE.units.Add(unit);
        Ptr_CombatEngine.CombatEventHandler.AddEvent(SDLE);
    }

    /// <summary>
    /// Queues frame 0, then a forward move along the hex-to-hex angle with 0.2 and a speed of 2 ×
    /// speedmod.
    /// </summary>
    public void MoveUpTowardHex(CombatUnitClass unit,Coords attackerhex, Coords defenderhex, float speedmod)
    {
        CombatEventClass SprFrame = new CombatEventClass();
        SprFrame.SetSpriteFrame(unit, 0);
        AddEvent(SprFrame);
        SprFrame = new CombatEventClass();
        SprFrame.MoveUnitForward(unit, Ptr_CombatGrid.GetAngleBetween2Hexes(defenderhex, attackerhex), 0.2f, (2.0f*speedmod));
        AddEvent(SprFrame);
    }

    /// <summary>
    /// Pairs with MoveUpTowardHex: frame 0, then MoveUnitBack at the same speed of 2 × speedmod.
    /// </summary>
    public void ReturnToHomeHex(CombatUnitClass unit, float speedmod)
    {
        CombatEventClass SprFrame = new CombatEventClass();
        SprFrame.SetSpriteFrame(unit, 0);
        AddEvent(SprFrame);
        SprFrame = new CombatEventClass();
        SprFrame.MoveUnitBack(unit, 2.0f * speedmod);
        AddEvent(SprFrame);
    }

    public void SwingWeapon(CombatUnitClass unit, int hand)
    {
        CombatEventClass SprFrame = new CombatEventClass();
        // Frame 2 for hand 0, frame 3 for hand 1.
        SprFrame.SetSpriteFrame(unit, 2 + hand);
        AddEvent(SprFrame);
    }

    /// <summary>
    /// unitlist and heallist pair by index, so heallist needs an entry per unit; an empty unitlist
    /// queues nothing.
    /// </summary>
    public void HealMultiple(List<CombatUnitClass> unitlist, List<int> heallist, float speedmod, List<ByteColor> flash, Color32 TextColor)
    {
        if (unitlist.Count < 1) { return; }

        CombatEventClass HitFlash = new CombatEventClass();
        HitFlash.type = EVENTS.FLASH_TARGET_COLOR;
        // The caller's flash list is stored as is, not copied.
        HitFlash.colors = flash;
        HitFlash.time = 0.3f;

        CombatEventClass FeatureUpdateEvent = new CombatEventClass();
        FeatureUpdateEvent.type = EVENTS.UPDATE_UNIT_BARS;
        CombatEventClass Headup = new CombatEventClass();
        List<Coords> HexList = new List<Coords>();
        List<string> TextList = new List<string>();
        // Each unit's animation is frozen and set to frame 0 before any result shows; the shared
        // bar, text and flash events then cover all units at once.
        for (int i = 0; i < unitlist.Count; i++)
        {
            CombatEventClass freeze_anim = new CombatEventClass();
            freeze_anim.FreezeUnitAnimUpdate(unitlist[i], true);
            AddEvent(freeze_anim);
            CombatEventClass SprFrame = new CombatEventClass();
            SprFrame.SetSpriteFrame(unitlist[i], 0);
            AddEvent(SprFrame);
            HexList.Add(unitlist[i].hex);
            // The text is ToMiniStat of the heal amount, as a string.
            TextList.Add(UsefulFunctions.ToMiniStat(heallist[i], false).ToString());
            HitFlash.objects.Add(unitlist[i].UnitGFX);
            FeatureUpdateEvent.units.Add(unitlist[i]);
        }
        AddEvent(FeatureUpdateEvent);
        Headup.FloatHexTextMultiple(HexList, TextList, 0.05f, new ByteColor(TextColor));
        AddEvent(Headup);

        AddEvent(HitFlash);
        // Unfreezing is queued last, after the flash event.
        for (int i = 0; i < unitlist.Count; i++)
        {
            CombatEventClass freeze_anim = new CombatEventClass();
            freeze_anim.FreezeUnitAnimUpdate(unitlist[i], false);
            AddEvent(freeze_anim);
        }
    }

    /// <summary>
    /// Same index pairing as HealMultiple, with damagetype choosing which armour effect counts as a
    /// shield.
    /// </summary>
    public void TakeHitMultiple(int damagetype, List<CombatUnitClass> unitlist, List<int> damagelist, float speedmod, List<ByteColor> flash, Color32 TextColor)
    {
        if (unitlist.Count < 1) { return; }

        CombatEventClass Hit = new CombatEventClass();
        Hit.type = EVENTS.HEX_EFFECT_STATIC;
        Hit.time = 0.5f;
        if (damagetype == EffectsClass.DAMAGE_PHYSICAL)
        {
            // Effect template 27 for physical damage, 28 for any other type; the offset is zero.
            Hit.intvars.Add(27);
        }
        else
        {
            Hit.intvars.Add(28);
        }
        Hit.positions.Add(new Vector2(0f, 0f));
        CombatEventClass HitFlash = new CombatEventClass();
        HitFlash.type = EVENTS.FLASH_TARGET_COLOR;
        HitFlash.colors = flash;
        HitFlash.time = 0.3f;

        CombatEventClass FeatureUpdateEvent = new CombatEventClass();
        FeatureUpdateEvent.type = EVENTS.UPDATE_UNIT_BARS;

        CombatEventClass ShieldUpSound = new CombatEventClass();
        ShieldUpSound.type = EVENTS.PLAY_SOUND;
        ShieldUpSound.intvars.Add(1);
        // Makes the shield sound queue at most once, at the first shielded unit, however many
        // units have shields.
        bool shieldsoundon = false;

        CombatEventClass Headup = new CombatEventClass();
        List<Coords> HexList = new List<Coords>();
        List<string> TextList = new List<string>();
        for (int i = 0; i < unitlist.Count; i++)
        {
            if (damagetype == EffectsClass.DAMAGE_PHYSICAL)
            {
                if (unitlist[i].Ptr_ShapeShift.Effects.HasEffect(EffectsClass.TYPE_WALL))
                {
                    Hit.hexes.Add(unitlist[i].hex);
                    if (!shieldsoundon) { AddEvent(ShieldUpSound); shieldsoundon = true; }
                }
            }
            else if(damagetype == EffectsClass.DAMAGE_MAGICAL)
            {
                if (unitlist[i].Ptr_ShapeShift.Effects.HasEffect(EffectsClass.TYPE_SHIELD))
                {
                    Hit.hexes.Add(unitlist[i].hex);
                    if (!shieldsoundon) { AddEvent(ShieldUpSound); shieldsoundon = true; }
                }
            }
            CombatEventClass freeze_anim = new CombatEventClass();
            freeze_anim.FreezeUnitAnimUpdate(unitlist[i], true);
            AddEvent(freeze_anim);
            CombatEventClass SprFrame = new CombatEventClass();
            SprFrame.SetSpriteFrame(unitlist[i], 0);
            AddEvent(SprFrame);
            HexList.Add(unitlist[i].hex);
            TextList.Add(UsefulFunctions.ToMiniStat(damagelist[i],false).ToString());
            // Units that took no damage still get a number, but no flash and no shake.
            if (damagelist[i] > 0)
            {
                HitFlash.objects.Add(unitlist[i].UnitGFX);
            }
            FeatureUpdateEvent.units.Add(unitlist[i]);
        }

        // Hit holds hexes only for shielded units; with none, it spawns nothing and leaves the
        // queue at once.
        AddEvent(Hit);
        AddEvent(FeatureUpdateEvent);
        Headup.FloatHexTextMultiple(HexList, TextList, 0.05f, new ByteColor(TextColor));
        AddEvent(Headup);
        AddEvent(HitFlash);
        // Seven shake events with alternating sides: sprite x targets +0.035, -0.07, +0.07, -0.07,
        // +0.07, -0.07, +0.035, the two ends halved, each reached at 3 × speedmod units per
        // second.
        int right = 0;
        for (int u = 0; u < 7; u++)
        {
            CombatEventClass MoveClearEvent = new CombatEventClass();
            MoveClearEvent.type = EVENTS.MOVE_UNIT_BY_UNIT_PIXEL;
            MoveClearEvent.time = 3.0f * speedmod;
            // Only damaged units shake; if none took damage, each shake event has no units and
            // ends in one frame.
            for (int i = 0; i < unitlist.Count; i++)//move units by pixel
            {
                if (damagelist[i] > 0)
                {
                    MoveClearEvent.units.Add(unitlist[i]);
                }
            }

            Vector2 movepos = new Vector2(0.0f, 0.0f);
            float div = 0.07f;
            if (u == 0 || u == 6) { div = div / 2.0f; }
            if (right == 0)
            {
                movepos.x += div;
                right = 1;
            }
            else
            {
                movepos.x -= div;
                right = 0;
            }
            MoveClearEvent.positions.Add(movepos);
            AddEvent(MoveClearEvent);
        }

        bool deadcheck = false;
        List<CombatUnitClass> shapeshiftlist = new List<CombatUnitClass>();
        for (int i = 0; i < unitlist.Count; i++)
        {
            // Survivors are unfrozen right away; dead units stay frozen for the death sequence
            // below.
            if (!unitlist[i].Ptr_ShapeShift.IsFlagOn(UNIT_FLAGS.ALIVE))
            {
                deadcheck = true;//at least one dead
            }
            else
            {
                CombatEventClass freeze_anim = new CombatEventClass();
                freeze_anim.FreezeUnitAnimUpdate(unitlist[i], false);
                AddEvent(freeze_anim);
            }
            if (unitlist[i].needsshapeshiftanim)
            {
                shapeshiftlist.Add(unitlist[i]);
            }

        }
        // Death sequence for all dead units together: sound 16, a 0.5 s flash in the engine's
        // DeathFlash colours with truefalse set, a 0.5 s wait, then their sprites are hidden.
        if (deadcheck)
        {
            CombatEventClass SoundEvent = new CombatEventClass();
            SoundEvent.type = EVENTS.PLAY_SOUND;
            SoundEvent.intvars.Add(16);
            AddEvent(SoundEvent);
            CombatEventClass deadflash = new CombatEventClass();
            deadflash.type = EVENTS.FLASH_TARGET_COLOR;
            foreach (UnityEngine.Color C in Ptr_CombatEngine.DeathFlash)
            {
                // Each Color is cast to Color32 before its bytes are stored as a ByteColor.
                Color32 col = (Color32)C;
                deadflash.colors.Add(new ByteColor(col.r, col.g, col.b, col.a));
            }
            deadflash.time = 0.5f;
            deadflash.truefalse = true;

            CombatEventClass Delete = new CombatEventClass();
            Delete.type = EVENTS.SET_UNIT_SPRITE_VISIBILITY;
            Delete.truefalse = false;
            for (int i = 0; i < unitlist.Count; i++)
            {
                if (!unitlist[i].Ptr_ShapeShift.IsFlagOn(UNIT_FLAGS.ALIVE))
                {
                    deadflash.objects.Add(unitlist[i].UnitGFX);
                    Delete.units.Add(unitlist[i]);

                }
            }
            AddEvent(deadflash);
            CombatEventClass Wait = new CombatEventClass();
            Wait.Wait(0.5f);
            AddEvent(Wait);
            AddEvent(Delete);
        }
        // Queued after the death sequence; ShapeShiftAnim returns early for an empty list.
        ShapeShiftAnim(shapeshiftlist, 51);
    }

    /// <summary>
    /// Single-unit form of TakeHitMultiple, queued in order: an optional shield effect and sound,
    /// frame 0, a flash and sound 27 when damage is positive, the damage number over hex, then
    /// seven shakes or a 0.3 s wait, and a shapeshift animation if the unit needs one.
    /// </summary>
    public void TakeHitSingle(int damagetype, CombatUnitClass unit, Coords hex, int damage, float speedmod, List<ByteColor> flash, Color32 TextColor)
    {
        // The shield effect and sound appear only when the armour matches the damage type:
        // TYPE_WALL for physical, TYPE_SHIELD for magic.
        if (damagetype == EffectsClass.DAMAGE_PHYSICAL)
        {
            if (unit.Ptr_ShapeShift.Effects.HasEffect(EffectsClass.TYPE_WALL))
            {
                CombatEventClass Hit = new CombatEventClass();
                // Effect over the unit's own hex with a zero offset; the matching shield sound
                // follows it.
                Hit.type = EVENTS.HEX_EFFECT_STATIC;
                Hit.time = 0.5f;
                if (damagetype == EffectsClass.DAMAGE_PHYSICAL)
                {
                    Hit.intvars.Add(27);
                }
                else
                {
                    Hit.intvars.Add(28);
                }
                Hit.positions.Add(new Vector2(0f, 0f));
                Hit.hexes.Add(unit.hex);

                AddEvent(Hit);
                CombatEventClass ShieldUpSound = new CombatEventClass();
                ShieldUpSound.type = EVENTS.PLAY_SOUND;
                ShieldUpSound.intvars.Add(1);
                AddEvent(ShieldUpSound);
            }
        }
        else if (damagetype == EffectsClass.DAMAGE_MAGICAL)
        {
            if (unit.Ptr_ShapeShift.Effects.HasEffect(EffectsClass.TYPE_SHIELD))
            {
                CombatEventClass Hit = new CombatEventClass();
                Hit.type = EVENTS.HEX_EFFECT_STATIC;
                Hit.time = 0.5f;
                if (damagetype == EffectsClass.DAMAGE_PHYSICAL)
                {
                    Hit.intvars.Add(27);
                }
                else
                {
                    Hit.intvars.Add(28);
                }
                Hit.positions.Add(new Vector2(0f, 0f));
                Hit.hexes.Add(unit.hex);
                AddEvent(Hit);
                CombatEventClass ShieldUpSound = new CombatEventClass();
                ShieldUpSound.type = EVENTS.PLAY_SOUND;
                ShieldUpSound.intvars.Add(1);
                AddEvent(ShieldUpSound);
            }
        }
        CombatEventClass SprFrame = new CombatEventClass();
        SprFrame.SetSpriteFrame(unit, 0);
        AddEvent(SprFrame);

        // With zero or negative damage there is no flash or hit sound, but the number still shows.
        if (damage > 0)
        {
            CombatEventClass HitFlash = new CombatEventClass();
            HitFlash.type = EVENTS.FLASH_TARGET_COLOR;
            HitFlash.colors = flash;
            HitFlash.time = 0.3f;
            HitFlash.objects.Add(unit.UnitGFX);
            AddEvent(HitFlash);

            CombatEventClass SoundEvent = new CombatEventClass();
            SoundEvent.type = EVENTS.PLAY_SOUND;
            SoundEvent.intvars.Add(27);
            AddEvent(SoundEvent);
        }
        CombatEventClass Headup = new CombatEventClass();
        // The number appears over hex, the argument, which can differ from unit.hex.
        Headup.FloatHexTextSingle(0f, hex, UsefulFunctions.ToMiniStat(damage, false).ToString(), 0.05f, new ByteColor(TextColor));
        AddEvent(Headup);

        if (damage > 0)
        {
            CombatEventClass ShakeClear = new CombatEventClass();
            ShakeClear.type = EVENTS.MOVE_UNIT_BY_UNIT_PIXEL;
            int right = 0;
            // Same seven targets as TakeHitMultiple, built through MoveUnitByPixel with a speed of
            // 3 × speedmod.
            for (int u = 0; u < 7; u++)
            {
                CombatEventClass MoveClearEvent = new CombatEventClass();
                MoveClearEvent.units.Add(unit);

                Vector2 movepos = new Vector2(0.0f, 0.0f);
                float div = 0.07f;
                if (u == 0 || u == 6) { div = div / 2.0f; }
                if (right == 0)
                {
                    movepos.x += div;
                    right = 1;
                }
                else
                {
                    movepos.x -= div;
                    right = 0;
                }

                MoveClearEvent.MoveUnitByPixel(new Vector2(movepos.x, movepos.y), 3.0f * speedmod);
                AddEvent(MoveClearEvent);

            }
        }
        else
        {
            CombatEventClass ShakeClear = new CombatEventClass();
            ShakeClear.Wait(0.3f);//give the user time to read damage amount
            AddEvent(ShakeClear);
        }
        // ShapeShiftAnim clears needsshapeshiftanim, so the animation is queued only once per
        // raised flag.
        if (unit.needsshapeshiftanim)
        {
            List<CombatUnitClass> shapeshiftlist = new List<CombatUnitClass>();
            shapeshiftlist.Add(unit);

            ShapeShiftAnim(shapeshiftlist, 51);
        }

    }

    /// <summary>
    /// Queues frame 0, the dodge text with the chance, a forward move along angle with 0.4 at 3 ×
    /// speedmod, then the move back at the same speed.
    /// </summary>
    public void Dodge(CombatUnitClass unit, int chance, Coords hex, float angle, float speedmod)
    {
        CombatEventClass SprFrame = new CombatEventClass();
        SprFrame.SetSpriteFrame(unit, 0);
        AddEvent(SprFrame);

        CombatEventClass Headup = new CombatEventClass();
        Headup.FloatHexTextSingle(0f, hex, "闪躲！" + chance + "%", 0.04f, new ByteColor((byte)(100), (byte)(255), (byte)(170), (byte)255));
        AddEvent(Headup);


        Headup = new CombatEventClass();
        Headup.MoveUnitForward(unit, angle, 0.4f, (3.0f*speedmod));
        AddEvent(Headup);

        Headup = new CombatEventClass();
        Headup.MoveUnitBack(unit, (3.0f * speedmod));
        AddEvent(Headup);
    }


    /// <summary>
    /// Flags are cleared now, at queue time rather than when the animation plays, so a second hit
    /// before then does not queue another.
    /// </summary>
    public void ShapeShiftAnim(List<CombatUnitClass> units, int sound)
    {
        if (units.Count < 1) { return; }
        foreach (CombatUnitClass Unit in units)
        {
            Unit.needsshapeshiftanim = false;
        }
        CombatEventClass SoundEvent = new CombatEventClass();
        SoundEvent.type = EVENTS.PLAY_SOUND;
        SoundEvent.intvars.Add(sound);
        AddEvent(SoundEvent);
        CombatEventClass Anim = new CombatEventClass();
        Anim.type = EVENTS.UNIT_SHAPESHIFT_ANIM;
        // The event keeps the caller's list itself; adding to that list before the event runs
        // changes which units animate.
        Anim.units = units;
        AddEvent(Anim);
    }

    /// <summary>
    /// Packs its arguments into a HEX_EFFECT_BOMBARDMENT event in the layout Update reads; the
    /// hexes list is stored by reference, not copied.
    /// </summary>
    public void HexBombAnims(int anim, int startsound, float hitsoundtime, int hitsound, float delaymin, float delaymax,bool shake, List<Coords> hexes, Vector2 offset)
    {
        CombatEventClass Anim = new CombatEventClass();
        Anim.truefalse = shake;
        Anim.type = EVENTS.HEX_EFFECT_BOMBARDMENT;
        Anim.floatvars.Add(hitsoundtime);
        Anim.floatvars.Add(delaymin);
        Anim.floatvars.Add(delaymax);
        Anim.hexes = hexes;
        Anim.intvars.Add(anim);
        Anim.intvars.Add(startsound);
        Anim.intvars.Add(hitsound);
        Anim.positions.Add(offset);
        AddEvent(Anim);

    }

}
