/*
 * Holds one map party: a serializable group of units with a tile position, an alignment, an AI
 * mode, a single goal and a queue of actions. Create builds the party through the map engine's
 * party templates, with the level, item and member ranges adjusted by the save's difficulty. The
 * map engine calls Update each tick: when the action queue is empty, CheckGoal turns the goal into
 * queued actions or a pathfinding request, and DoCurrentAction then runs the action at the head of
 * the queue. Movement eases location.next toward location.now, and a who value of 1 adds the
 * player's exploration, event, battle and poison handling.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PartyClass {

	/// <summary>
	/// Excluded from serialization, so a deserialized party has this null until something assigns
	/// it again.
	/// </summary>
	[System.NonSerialized]
	public GameObject Ptr_MapGraphic;

	/// <summary>
	/// Stays -1 until Create assigns an ID; meet goals look other parties up by this value.
	/// </summary>
	public int UniqueID = -1;

	public int Dialog;
	public int WinEvent;
	public int LoseEvent;
	public int MeetEvent;
	public int Quest;

	/// <summary>
	/// Only index 0 is ever run; Update asks for a new goal only once this list is empty.
	/// </summary>
	public List<PartyActionClass> ActionList = new List<PartyActionClass>();
	public PartyGoalClass Goal;

	public PartyCoords location = new PartyCoords();

	public short graphic;
	public byte frame;


	public byte AI; // 0 = standstill 1 = random 2 = aggro
	public byte alignment; // 0 = friend 1 = neutral 2 = enemy
	/// <summary>
	/// Leash radius around location.anchor; CanMoveOnTile rejects tiles farther than this on either
	/// axis, and a negative value skips that check but also stops enemy chasing, since no absolute
	/// difference can be at most a negative number.
	/// </summary>
	public short distance;

	/// <summary>
	/// Index 0 supplies the graphic in SetGraphic; RefreshLeaderGraphic uses the first living
	/// member.
	/// </summary>
	public List<UnitClass> members = new List<UnitClass>();

	/// <summary>
	/// Resets state and action queue, adjusts the ranges for difficulty, has FillParty populate
	/// members, strips charms from generated units on the two lowest difficulties, then takes the
	/// leader graphic.
	/// </summary>
	public void Create(bool isally, bool diff_effect, int ID, int index, byte ai, byte align, int memmin, int memmax, int lvlmin, int lvlmax, int itemmin, int itemmax, int skillmax, MapEngine Ptr_ME) {

		AI = ai;
		alignment = align;

		frame = 0;
		graphic = 0;
		distance = 0;
		UniqueID = ID;

		ClearActionsAndGoals();

		// Difficulty 0 lowers max level and max items, 1 lowers only max level, 3 raises max level
		// and both member bounds, and 2 changes nothing; for example, level 3..3 on difficulty 0
		// becomes 2..2 because lvlmin is clamped down to the new lvlmax.
		if (diff_effect == true) {
			if (Ptr_ME.SaveData.difficulty == 0) {
				lvlmax--;
				if (lvlmax < 1) lvlmax = 1;
				if (lvlmin > lvlmax) lvlmin = lvlmax;
				
				itemmax--;
				if (itemmax < 0) itemmax = 0;
				if (itemmin > itemmax) itemmin = itemmax;
			}
			else if (Ptr_ME.SaveData.difficulty == 1) {
				lvlmax--;
				if (lvlmax < 1) lvlmax = 1;
				if (lvlmin > lvlmax) lvlmin = lvlmax;
			}
			else if (Ptr_ME.SaveData.difficulty == 3) {
				lvlmax++;
				memmin++;
				memmax++;
			}
		}
		
		// The members list itself is passed in, so whatever FillParty puts in it becomes this
		// party's roster.
		Ptr_ME.PartyTemplates.FillParty(isally, index, memmin, memmax, lvlmin, lvlmax, itemmin, itemmax, skillmax, members, Ptr_ME);

		// Units flagged as the player keep their charms; on difficulty 1, Range(1,101) yields
		// 1..100 and < 50 passes for 49 of those values, so each charm is cleared independently
		// with a 49% chance.
		if (diff_effect == true) {
			if (Ptr_ME.SaveData.difficulty == 0) {
				foreach (UnitClass unit in members) {
					if (!unit.IsFlagOn(GlobalHelp.UNIT_FLAG_PLAYER)) {
						unit.Charm1.Clear();
						unit.Charm2.Clear();
					}
				}
			}
			else if (Ptr_ME.SaveData.difficulty == 1) {
				foreach (UnitClass unit in members) {
					if (!unit.IsFlagOn(GlobalHelp.UNIT_FLAG_PLAYER)) {
						if (UnityEngine.Random.Range(1,101) < 50) unit.Charm1.Clear();
						if (UnityEngine.Random.Range(1,101) < 50) unit.Charm2.Clear();
					}
				}
			}
		}

		SetGraphic();
	}

	/// <summary>
	/// A fresh PartyGoalClass carries type 0, ID -1 and zero positions, so the whole old goal is
	/// discarded rather than just its type.
	/// </summary>
	public void ClearActionsAndGoals() {
		Goal = new PartyGoalClass();
		ActionList.Clear();
	}

	/// <summary>
	/// Unlike ClearActionsAndGoals, this keeps the goal's position, ID and rank and leaves the
	/// action queue untouched.
	/// </summary>
	public void ClearGoal() {
		Goal.type = 0; // basically do nothing
	}

	public void SetGraphic() {
		if (members.Count < 1) return;
		graphic = members[0].graphic;
		return;
	}

	/// <summary>
	/// If no member is alive the graphic is left as it was.
	/// </summary>
	public void RefreshLeaderGraphic() {
		if (members.Count < 1) return;
		foreach (UnitClass unit in members) {
			if (unit.IsFlagOn(GlobalHelp.UNIT_FLAG_ALIVE)) {
				graphic = unit.graphic;
				break;
			}
		}
	}

	public Coords GetMapPos() {
		return new Coords((int)location.GetTileNowX(), (int)location.GetTileNowY(), 0);
	}

	public void Debug_PrintClass(int p) {
		Debug.Log("party " + p + " graphic = " + graphic);
		Debug.Log("party " + p + " frame = " + frame);
		Debug.Log("party " + p + " AI = " + AI);
		Debug.Log("party " + p + " alignment = " + alignment);
		Debug.Log("party " + p + " distance = " + distance);
		Debug.Log("party " + p + " anchorx = " + location.anchor.x);
		Debug.Log("party " + p + " anchory = " + location.anchor.y);
		Debug.Log("party " + p + " mapposx = " + location.GetTileNowX());
		Debug.Log("party " + p + " mapposy = " + location.GetTileNowY());
		Debug.Log("party " + p + " nextposx = " + location.GetTileNextX());
		Debug.Log("party " + p + " nextposy = " + location.GetTileNextY());
	}

	/// <summary>
	/// An unmatched alignment returns the default Color32, which is all zeros, so it is fully
	/// transparent.
	/// </summary>
	public Color32 GetColorForAlignment() {
		Color32 col = new Color32();
		switch(alignment) {
		case GlobalHelp.PARTY_ALIGNMENT_ENEMY:
			col = new Color32(255,0,0,255);
			break;
		case GlobalHelp.PARTY_ALIGNMENT_NEUTRAL:
			col = new Color32(255,255,0,255);
			break;
		case GlobalHelp.PARTY_ALIGNMENT_FRIENDLY:
			col = new Color32(0,255,0,255);
			break;
		default:
			break;
		}

		return col;
	}

	public void AddMember(UnitClass Ptr_Unit) {
		members.Add(Ptr_Unit);
	}

	/// <summary>
	/// Returns the index in members, not the ID, or -1 when no member matches.
	/// </summary>
	public int FindMemberWithID(int ID) {
		for (int i=0; i<members.Count; i++) {
			if (members[i].UnitID == ID) return i;
		}
		return -1;
	}

	/// <summary>
	/// Every member gets the full amount, with no check of the alive flag.
	/// </summary>
	public void GiveExp(int exp) {
		for (int i=0; i<members.Count; i++) {
			members[i].GiveExperience(exp, false);
		}
	}

	public int CountLivingMembers() {
		int count = 0;
		for (int i=0; i<members.Count; i++) {
			if (members[i].IsFlagOn(GlobalHelp.UNIT_FLAG_ALIVE)) count++;
		}
		return count;
	}

	/// <summary>
	/// A head action that is not yet done is performed and removed as soon as it completes; one
	/// that was already marked done on entry instead counts PA.time down by the elapsed time before
	/// it is removed.
	/// </summary>
	private void DoCurrentAction(int who, float time, MapClass Map, MapEngine Ptr_MapEngineScript) {
		if (ActionList.Count < 1) return;
		PartyActionClass PA = ActionList[0];

		if (!PA.done) {

			// The target tile is written into location.now first, and Move then eases
			// location.next toward it; speed is 10 times the settings speed with a minimum of 1,
			// so 0.5 gives 5, neutral parties drop to 2 while no events run, and standstill
			// parties use 20 times the settings speed with a minimum of 2, overriding the neutral
			// case.
			if (PA.type == GlobalHelp.PARTY_ACTION_MOVE) {
				location.SetTileNowX(PA.posx);
				location.SetTileNowY(PA.posy);
				float spd = Ptr_MapEngineScript.Window_Settings.GetComponent<SettingsWindow>().Settings.speed;
				int speed = (int)(10.0f * spd);
				if (speed < 1) speed = 1;

				if ((alignment == GlobalHelp.PARTY_ALIGNMENT_NEUTRAL)&&(Ptr_MapEngineScript.ThereAreEvents() == false)) speed = 2;

				if (AI == GlobalHelp.PARTY_AI_STANDSTILL) {
					speed = (int)(20.0f * spd);
					if (speed < 2) speed = 2;
				}
				// Regeneration happens once per completed tile step, for every member.
				if (Move(speed)) {
					PA.done = true;
					for (int i=0; i<members.Count; i++) {
						members[i].RegenerateHealth();
						members[i].RegenerateMagic();
					}
					
					// A who value of 1 marks the player's party: it counts the step, reveals the
					// map, fires tile events and checks for battles, and poisoned members take
					// damage, advance their effects by 100 and get a popup on their party button.
					if (who == 1) {
						Ptr_MapEngineScript.SaveData.steps_taken++;
						Ptr_MapEngineScript.ExploreMap(location.GetTileNowX(), location.GetTileNowY());
						Ptr_MapEngineScript.CheckForTileEvents(location.GetTileNowX(), location.GetTileNowY());
						Ptr_MapEngineScript.CheckForPlayerBattleWithAI();

						if (members.Count > 0) {
							for (int i=0; i<members.Count; i++) {
								if (members[i].Effects.HasEffect(EffectsClass.TYPE_POISON)) {
									string pop_text = string.Empty;
									pop_text += UsefulFunctions.ToMiniStat(members[i].TakePoisonDamage(true), false);
									members[i].Effects.AdvanceTimeOnEffects(100);
									Ptr_MapEngineScript.PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().PopupTextOnPartyButton(i, pop_text, 0.04f, new Color32(255,255,255,255), new Vector2(0.001f, 0.006f));
									Ptr_MapEngineScript.PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().RefreshPartyBars();
									Ptr_MapEngineScript.PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().ReloadPartyButtons();
								}
							}
						}
						Ptr_MapEngineScript.PlayerUnitPanel.GetComponent<PlayerUnitPanelClass>().RefreshPartyBars();
					}
					else {
						// Non-player parties check instead whether their step brought them into
						// battle with the player.
						Ptr_MapEngineScript.CheckForAIBattleWithPlayer(this);
					}
				}
			}
			else if (PA.type == GlobalHelp.PARTY_ACTION_CHECK_EVENT) {
				// Clearing the whole queue drops any later actions as well, which is why the
				// removal below checks the count first.
				Ptr_MapEngineScript.UseTileOrObjAt(PA.posx, PA.posy, who);
				ActionList.Clear();
				PA.done = true;
			}
			else if (PA.type == GlobalHelp.PARTY_ACTION_MAP_MEET) {
				// The position was taken when the action was queued, so whatever party
				// CheckForPartyAtPos finds there now is passed on.
				Ptr_MapEngineScript.MapMeetWithNPC(Map.CheckForPartyAtPos(PA.posx, PA.posy));
				PA.done = true;
			}
			else {
				PA.done = true;
			}
			
			if (PA.done) {
				PA.time = 0.0f;
				if (ActionList.Count > 0) ActionList.RemoveAt(0);
			}
		} else {
			PA.time -= time;
			if (PA.time <= 0.0f) {
				PA.time = 0.0f;
				if (ActionList.Count > 0) ActionList.RemoveAt(0);
			}
		}
		return;
	}

	/// <summary>
	/// When the queue is empty, the new goal's actions are queued and the first one starts in the
	/// same tick.
	/// </summary>
	public void Update(int who, float time, Coords playerpos, MapClass Map, MapEngine Ptr_MapEngineScript) {
		if (ActionList.Count < 1) CheckGoal(who, playerpos, Map, Ptr_MapEngineScript);
		DoCurrentAction(who, time, Map, Ptr_MapEngineScript);
		return;
	}

	/// <summary>
	/// Reports the side the player is on: a player one tile to the right of the party gives
	/// DIR_RIGHT, and a player one tile higher in y gives DIR_UP.
	/// </summary>
	private int IsNextToPlayer(Coords playerpos) {
		if ((playerpos.x - 1 == location.GetMapPos().x)&&(playerpos.y == location.GetMapPos().y)) return GlobalHelp.DIR_RIGHT;
		if ((playerpos.x + 1 == location.GetMapPos().x)&&(playerpos.y == location.GetMapPos().y)) return GlobalHelp.DIR_LEFT;
		if ((playerpos.x == location.GetMapPos().x)&&(playerpos.y - 1 == location.GetMapPos().y)) return GlobalHelp.DIR_UP;
		if ((playerpos.x == location.GetMapPos().x)&&(playerpos.y + 1 == location.GetMapPos().y)) return GlobalHelp.DIR_DOWN;
		return GlobalHelp.DIR_NONE;
	}
	
	/// <summary>
	/// Parties farther than 12 tiles horizontally or 10 vertically from the player keep their goal
	/// and queue frozen.
	/// </summary>
	private void CheckGoal(int who, Coords playerpos, MapClass Map, MapEngine Ptr_MapEngineScript) {
		if (!IsCloseToPosition(playerpos.x, playerpos.y, 12, 10)) return; // ignore goals if the party is outside the visible map

		switch(Goal.type) {
			// Swaps the goal for an empty one and queues a raw action type 1 with a time of 1.
			case GlobalHelp.PARTY_GOAL_CHECKEVENT:
			{
				Goal = new PartyGoalClass();
				PartyActionClass PA = new PartyActionClass();
				PA.type = 1;
				PA.time = 1.0f;
				ActionList.Add(PA);
			}
			break;
			case GlobalHelp.PARTY_GOAL_GOTO:
			{
				// On arrival the goal ends, and only the player's party then checks for doors or
				// portals; if pathfinding fails, the goal is dropped.
				if ((location.GetTileNowX() == Goal.posx)&&(location.GetTileNowY() == Goal.posy)) {
					Goal.type = GlobalHelp.PARTY_GOAL_NONE;
					if (who == 1) Ptr_MapEngineScript.CheckForDoorsOrPortals(location.GetTileNowX(), location.GetTileNowY());
				} else {
					if (!Ptr_MapEngineScript.PathfindPartyToPos(new Coords((int)Goal.posx, (int)Goal.posy, 0), who, this, false, false)) Goal.type = GlobalHelp.PARTY_GOAL_NONE;	
				}
			}
			break;
			case GlobalHelp.PARTY_GOAL_APPROACH:
			{
				// Once adjacent to the target, an event check on that tile is queued and the goal
				// is cleared; otherwise it pathfinds with the first flag set to true, unlike GOTO.
				if (MapClass.IsNextToTile((int)location.GetTileNowX(), (int)location.GetTileNowY(), Goal.posx, Goal.posy)) {
					PartyActionClass PA = new PartyActionClass();
					PA.type = GlobalHelp.PARTY_ACTION_CHECK_EVENT;
					PA.posx = Goal.posx;
					PA.posy = Goal.posy;
					ActionList.Add(PA);
					Goal = new PartyGoalClass();
				} else {
					if (!Ptr_MapEngineScript.PathfindPartyToPos(new Coords((int)Goal.posx, (int)Goal.posy, 0), who, this, true, false)) Goal.type = GlobalHelp.PARTY_GOAL_NONE;	
				}
			}
			break;
			case GlobalHelp.PARTY_GOAL_MEET:
			{
				// The target is looked up again on every check because it may have moved; if it no
				// longer exists the goal ends.
				PartyClass Ptr_P = Ptr_MapEngineScript.FindPartyByUniqueID(Goal.ID, -1); // find the party with this goal ID
				if (Ptr_P != null) {
					if (MapClass.IsNextToTile((int)location.GetTileNowX(), (int)location.GetTileNowY(), Ptr_P.location.GetTileNowX(), Ptr_P.location.GetTileNowY())) {
						PartyActionClass PA = new PartyActionClass();
						PA.type = GlobalHelp.PARTY_ACTION_MAP_MEET;
						PA.posx = (short)Ptr_P.location.GetTileNowX();
						PA.posy = (short)Ptr_P.location.GetTileNowY();
						ActionList.Add(PA);
						Goal = new PartyGoalClass();
					} else {
						if (!Ptr_MapEngineScript.PathfindPartyToPos(new Coords(Ptr_P.location.GetTileNowX(), Ptr_P.location.GetTileNowY(), 0), who, this, true, false)) Goal.type = GlobalHelp.PARTY_GOAL_NONE;	
					}
				} else {
					Goal.type = GlobalHelp.PARTY_GOAL_NONE;
				}
			}
			break;
			
			default:
			{
				// Standstill parties stay idle when they have no goal.
				if (AI != GlobalHelp.PARTY_AI_STANDSTILL) PickRandomMapGoal(who, playerpos, Map); 
			}
			break;
		}

		return;
	}

	/// <summary>
	/// Only the single best living member counts and only that member trains; 0 comes back when
	/// nobody qualifies.
	/// </summary>
	public int UsePartySkill(byte type, bool train) {
		MemberSkillSearchClass mss = FindMemberWithTheHighestSkillOf(type);
		if (mss.who != -1) {
			if (train) members[mss.who].TrainSkill(type, 0);
			return mss.level;
		}
		return 0;
	}

	/// <summary>
	/// Sums the current skill of every living member who has it, training each one that counted.
	/// </summary>
	public int GetCombinedPartySkill(byte type, bool train) {
		int score = 0;
		foreach (UnitClass unit in members) {
			if (unit.Skills[type].Has(true) && unit.IsFlagOn(GlobalHelp.UNIT_FLAG_ALIVE)) {
				score += unit.Skills[type].GetCurrent();
				if (train) unit.TrainSkill(type, 0);
			}
		}
		return score;
	}

	/// <summary>
	/// The strict comparison keeps the earliest member on ties, and since the level starts at 0, a
	/// skill of 0 never selects anyone, leaving who at -1.
	/// </summary>
	public MemberSkillSearchClass FindMemberWithTheHighestSkillOf(byte type) {
		MemberSkillSearchClass mss = new MemberSkillSearchClass();
		for (int i=0; i<members.Count; i++) {
			if (members[i].Skills[type].Has(true) && members[i].IsFlagOn(GlobalHelp.UNIT_FLAG_ALIVE)) {
				short num = (short)members[i].Skills[type].GetCurrent();
				if (num > mss.level) {
					mss.level = num;
					mss.who = i;
				}
			}
		}
		return mss;
	}

	/// <summary>
	/// With distance 3 and anchor x 10, tile x 14 is rejected even if the map allows it.
	/// </summary>
	private bool CanMoveOnTile(int who, Coords playerpos, int x, int y, MapClass Map) {
		if (!Map.CanMoveOnTile(who, playerpos, x, y).possible) return false;
		if (distance >= 0) {
			if (Mathf.Abs(location.anchor.x - x) > distance) return false;
			if (Mathf.Abs(location.anchor.y - y) > distance) return false;
		}
		return true;
	}

	/// <summary>
	/// The relation is symmetric, and only pairs that include the enemy alignment count, so
	/// friendly and neutral parties are never enemies, and neither is a party of the same
	/// alignment.
	/// </summary>
	public bool IsEnemyOfAlignment(byte a) {
		if ((a == GlobalHelp.PARTY_ALIGNMENT_ENEMY)&&(alignment == GlobalHelp.PARTY_ALIGNMENT_FRIENDLY)) return true;
		if ((a == GlobalHelp.PARTY_ALIGNMENT_ENEMY)&&(alignment == GlobalHelp.PARTY_ALIGNMENT_NEUTRAL)) return true;
		if ((a == GlobalHelp.PARTY_ALIGNMENT_FRIENDLY)&&(alignment == GlobalHelp.PARTY_ALIGNMENT_ENEMY)) return true;
		if ((a == GlobalHelp.PARTY_ALIGNMENT_NEUTRAL)&&(alignment == GlobalHelp.PARTY_ALIGNMENT_ENEMY)) return true;
		return false;
	}

	/// <summary>
	/// Builds a list where duplicates act as weights: the stay entry counts once, or four times
	/// when the player is not adjacent, and each open neighbour counts once. When the player is
	/// adjacent, the step toward the player counts six times and the step directly away is left
	/// out. For example, a non-adjacent party with four open neighbours stays half the time (4 of 8
	/// entries).
	/// </summary>
	private void PickRandomMapGoal(int who, Coords playerpos, MapClass Map) {
		int pdir = IsNextToPlayer(playerpos);

		List<PartyGoalClass> Poss = new List<PartyGoalClass>();

		PartyGoalClass PG = new PartyGoalClass();
		PG.type = GlobalHelp.PARTY_GOAL_CHECKEVENT;
		PG.posx = (short)location.GetTileNowX();
		PG.posy = (short)location.GetTileNowY();
		Poss.Add(PG);

		if (pdir == GlobalHelp.DIR_NONE) {
			Poss.Add(PG);
			Poss.Add(PG);
			Poss.Add(PG);
		}

		int mapx = location.GetTileNowX();
		int mapy = location.GetTileNowY();
		if (CanMoveOnTile(who, playerpos, mapx + 1, mapy, Map)) {
			PartyGoalClass PG2 = new PartyGoalClass();
			PG2.type = GlobalHelp.PARTY_GOAL_GOTO;
			PG2.posx = (short)(mapx + 1);
			PG2.posy = (short)mapy;
			if (pdir != GlobalHelp.DIR_LEFT) {
				Poss.Add(PG2);
			}
			if (pdir == GlobalHelp.DIR_RIGHT) {
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
			}
		}
		if (CanMoveOnTile(who, playerpos, mapx - 1, mapy, Map)) {
			PartyGoalClass PG2 = new PartyGoalClass();
			PG2.type = GlobalHelp.PARTY_GOAL_GOTO;
			PG2.posx = (short)(mapx - 1);
			PG2.posy = (short)mapy;
			if (pdir != GlobalHelp.DIR_RIGHT) {
				Poss.Add(PG2);
			}
			if (pdir == GlobalHelp.DIR_LEFT) {
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
			}
		}
		if (CanMoveOnTile(who, playerpos, mapx, mapy + 1, Map)) {
			PartyGoalClass PG2 = new PartyGoalClass();
			PG2.type = GlobalHelp.PARTY_GOAL_GOTO;
			PG2.posx = (short)mapx;
			PG2.posy = (short)(mapy + 1);
			if (pdir != GlobalHelp.DIR_DOWN) {
				Poss.Add(PG2);
			}
			if (pdir == GlobalHelp.DIR_UP) {
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
			}
		}
		if (CanMoveOnTile(who, playerpos, mapx, mapy - 1, Map)) {
			PartyGoalClass PG2 = new PartyGoalClass();
			PG2.type = GlobalHelp.PARTY_GOAL_GOTO;
			PG2.posx = (short)mapx;
			PG2.posy = (short)(mapy - 1);
			if (pdir != GlobalHelp.DIR_UP) {
				Poss.Add(PG2);
			}
			if (pdir == GlobalHelp.DIR_DOWN) {
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
				Poss.Add(PG2);
			}
		}

		int pick = 0;

		// Enemies chase only while the player is inside their leash square; the entry with the
		// smallest Manhattan distance to the player wins, and ties keep the earliest entry. Poss
		// is never empty because the check-event entry is always added; it ranks as the party's
		// own tile, where the party stays.
		if ((alignment == GlobalHelp.PARTY_ALIGNMENT_ENEMY)&&(Mathf.Abs(playerpos.x - location.anchor.x) <= distance)&&(Mathf.Abs(playerpos.y - location.anchor.y) <= distance)) {
			for (int j=0; j<Poss.Count; j++) Poss[j].rank = (Mathf.Abs(playerpos.x - Poss[j].posx) + Mathf.Abs(playerpos.y - Poss[j].posy));
			int bestrank = Poss[pick].rank;
			for (int d=0; d<Poss.Count; d++) {
				if (Poss[d].rank < bestrank) {
					pick = d;
					bestrank = Poss[d].rank;
				}
			}
		} else {
			pick = Random.Range(0, Poss.Count);
		}

		// The same goal object can appear several times in Poss, so only the chosen object is
		// marked and stored.
		Poss[pick].priority = GlobalHelp.PARTY_PRIORITY_LOW;
		Goal = Poss[pick];
		return;
	}

	/// <summary>
	/// Only the queue matters here; a pending goal still counts as ready, unlike IsntDoingAnything.
	/// </summary>
	public bool IsReadyToAcceptNewObjectives() {
		if (ActionList.Count < 1) return true;
		return false;
	}

	/// <summary>
	/// Each axis moves next toward now by speed and snaps to it once it reaches or passes it; the
	/// result is true when any axis snapped in this call, for example next.x 0 toward 32 at speed
	/// 10 goes 10, 20, 30, then snaps to 32 and returns true.
	/// </summary>
	private bool Move(int speed) {

		bool is_done = false;

		if (location.next.x < location.now.x) {
			location.next.x += speed;
			if (location.next.x >= location.now.x) {
				location.next.x = location.now.x;
				is_done = true;
			}
		}
		if (location.next.x > location.now.x) {
			location.next.x -= speed;
			if (location.next.x <= location.now.x) {
				location.next.x = location.now.x;
				is_done = true;
			}
		}
		if (location.next.y < location.now.y) {
			location.next.y += speed;
			if (location.next.y >= location.now.y) {
				location.next.y = location.now.y;
				is_done = true;
			}
		}
		if (location.next.y > location.now.y) {
			location.next.y -= speed;
			if (location.next.y <= location.now.y) {
				location.next.y = location.now.y;
				is_done = true;
			}
		}

		return is_done;
	}

	/// <summary>
	/// Both bounds are inclusive.
	/// </summary>
	public bool IsCloseToPosition(int posx, int posy, int xdist, int ydist) {
		int distx = Mathf.Abs(posx - location.GetTileNowX());
		int disty = Mathf.Abs(posy - location.GetTileNowY());
		if ((distx <= xdist)&&(disty <= ydist)) return true;
		return false;
	}

	public bool IsntDoingAnything() {
		if (Goal.type != GlobalHelp.PARTY_GOAL_NONE) return false;
		if (ActionList.Count > 0) return false;
		return true;
	}

	/// <summary>
	/// posx and posy hold the target tile, and time is the countdown used once the action is marked
	/// done.
	/// </summary>
	[System.Serializable]
	public class PartyActionClass {
		public byte type;
		public short posx;
		public short posy;
		public float time;
		public bool done;
	}

	/// <summary>
	/// ID names the party a meet goal follows, and rank is scratch space for the chase scoring in
	/// PickRandomMapGoal.
	/// </summary>
	[System.Serializable]
	public class PartyGoalClass {
		public byte priority;
		public byte type;
		public short posx;
		public short posy;
		public int ID = -1;
		public int rank;
	}

	/// <summary>
	/// who stays -1 and level 0 when no living member has the skill above 0.
	/// </summary>
	public class MemberSkillSearchClass {
		public short level;
		public int who = -1;
	}
}
