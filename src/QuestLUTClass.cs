using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class QuestLUTClass {
	public const int TABLE_MAX = 100;
	
	public const int TYPE_NONE=0;
	public const int TYPE_MAPKILLPARTIES=1;
	public const int TYPE_NPCKILLPARTIES=2;
	public const int TYPE_NPCGIVEITEMS=3;
	public const int TYPE_NPCRESCUE = 4;
	public const int TYPE_MAPBRINGITEMS = 5;
	
	/// <summary>
	/// The meaning of vars depends on type: party IDs still to be killed for TYPE_MAPKILLPARTIES,
	/// item numbers for the item quests.
	/// </summary>
	[System.Serializable]
	public class QuestClass{
		public int type;
		public int map;
		public bool completed;
		
		public int complete_event;
		public int experience;
		
		public List<int> vars = new List<int>();
		public QuestClass()
		{
		}
	}
	
	/// <summary>
	/// Every slot must be filled by Init before any check runs, since the loops below read all
	/// TABLE_MAX entries.
	/// </summary>
	public QuestClass[] Table = new QuestClass[TABLE_MAX];
	
	public QuestLUTClass()
	{
	}
	
	/// <summary>
	/// Called when a party dies; removes it from every open kill quest on the current map and fires
	/// the completion event once the list empties.
	/// </summary>
	public void MapQuestKillPartiesCheck(int partyID, MapEngine Ptr_MapEngine)
	{
		//loop thru the quest lut for any quests that match this map
		for(int q=0; q<Table.Length; q++)
		{
			if(Table[q].type == TYPE_MAPKILLPARTIES && !Table[q].completed)
			{
				if(Ptr_MapEngine.SaveData.currentmap == Table[q].map)
				{
					// RemoveAll also drops duplicates of the ID, and an ID that is not listed
					// leaves the list unchanged.
					Table[q].vars.RemoveAll(i => i == partyID);
					
					// Setting completed first keeps a later death on the same map from running the
					// event a second time.
					if(Table[q].vars.Count < 1)
					{
						Table[q].completed = true;
						//its completed.  Run the completed map event
						Ptr_MapEngine.MapEventSystemObj.GetComponent<MapEventSystem>().RunEventSequence(Table[q].complete_event);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Checks every item before taking any, so items are removed only when the whole set is
	/// present.
	/// </summary>
	public bool HasItemsForQuest(int quest, bool takeitems, MapEngine Ptr_MapEngine)
	{
		bool haveitems = true;
		
		foreach(int itemnum in Table[quest].vars) //find items
		{
			if(!Ptr_MapEngine.FindItemOnPlayer(itemnum,true,false))
			{
				haveitems = false;
			}
		}
		
		if(takeitems && haveitems)//take the items
		{
			foreach(int itemnum in Table[quest].vars)
			{
				Ptr_MapEngine.FindItemOnPlayer(itemnum,true,true);
			}
		}
		
		return(haveitems);
	}
	
	public int CompleteQuest(int quest)
	{
		Table[quest].completed = true;
		return(Table[quest].experience);
	}
	
	/// <summary>
	/// Returns the event to run, or 0 for none; a Quest below 1 skips the switch.
	/// </summary>
	public int CheckNPCForQuest(PartyClass NPC, MapEngine Ptr_MapEngine)
	{
		int event_call = 0;
		if(NPC.Quest >= 1)
		switch(Table[NPC.Quest].type)
		{
			// Only checks for the items here; taking them and granting experience are left to the
			// event or caller.
			case TYPE_NPCGIVEITEMS: // find items on player and complete quest
				if(HasItemsForQuest(NPC.Quest, false, Ptr_MapEngine))
				{
					event_call = Table[NPC.Quest].complete_event; //completed
				}
			break;
			default://anything else, just complete it when talked to.	
				// Clearing NPC.Quest means the completion event is returned only once per NPC.
				if(Table[NPC.Quest].completed)
				{
					event_call = Table[NPC.Quest].complete_event; //completed, NPC now has 0 quest.
					NPC.Quest = 0;
				}
			break;
		}
		return(event_call);
	}
	
	/// <summary>
	/// Quest numbers are the indices used by NPC.Quest and by events, so an entry must keep its
	/// index.
	/// </summary>
	public void Init()
	{
		for(int q=0; q<TABLE_MAX; q++)
		{
			Table[q] = new QuestClass();
		}
		
		//kill all enemies quest map 1
		int quest = 1;
		Table[quest].type = TYPE_MAPKILLPARTIES;
		Table[quest].map = 1;  // town of steepleton
		Table[quest].complete_event = 8;
		Table[quest].vars.Add(100);
		Table[quest].vars.Add(101);
		Table[quest].vars.Add(102);
		Table[quest].experience = 0;
		
		//NPC Item Quest 1 (Find Dr EWerkll papers)
		quest = 2;
		Table[quest].type = TYPE_NPCGIVEITEMS;
		Table[quest].map = 1;
		Table[quest].complete_event = 10;
		Table[quest].vars.Add(2502);
		Table[quest].experience = UnitClass.GetExpForNextLevel(2);
		
		//NPC Item Quest 2 (Brae find directions to riis isle)
		quest = 3;
		Table[quest].type = TYPE_NPCGIVEITEMS;
		Table[quest].map = 1;
		Table[quest].complete_event = 12;
		Table[quest].vars.Add(2502);
		Table[quest].experience = UnitClass.GetExpForNextLevel(2);  //Don't move
		
		//Automatic quest.  Rescue prisoner on map 2
		quest = 4;
		Table[quest].type = TYPE_NPCRESCUE;
		Table[quest].map = 2;
		Table[quest].complete_event = 37;
		Table[quest].experience = UnitClass.GetExpForNextLevel(7);
		
		//NPC Quest, foudn bad apple bring to relasa
		quest = 5;
		Table[quest].type = TYPE_NPCGIVEITEMS;
		Table[quest].map = 2;
		Table[quest].complete_event = 40;
		Table[quest].vars.Add(2600);
		Table[quest].experience = UnitClass.GetExpForNextLevel(7); //Don't move
			
		//NPC Quest, bring facial mask to tom map 3
		quest = 6;
		Table[quest].type = TYPE_NPCGIVEITEMS;
		Table[quest].map = 3;
		Table[quest].complete_event = 80;
		Table[quest].vars.Add(2500);
		Table[quest].experience = UnitClass.GetExpForNextLevel(12);
		
		//NPC Quest find torch on map 3's side area and give it to Tom out on his hill
		quest = 7;
		Table[quest].type = TYPE_NPCGIVEITEMS;
		Table[quest].map = 3;
		Table[quest].complete_event = 85;
		Table[quest].vars.Add(2602);
		Table[quest].experience = UnitClass.GetExpForNextLevel(12);
		
		//Bring the items in map 3
		quest = 8;
		Table[quest].type = TYPE_MAPBRINGITEMS;
		Table[quest].map = 3;
		Table[quest].complete_event = 92;
		Table[quest].vars.Add(2600);
		Table[quest].vars.Add(2601);
		Table[quest].experience = 0;
		
		//Rescue imoprisoned in map 4
		quest = 9;
		Table[quest].type = TYPE_NPCRESCUE;
		Table[quest].map = 4;
		Table[quest].complete_event = 121;
		Table[quest].experience = UnitClass.GetExpForNextLevel(18);
		
		//Find the key
		quest = 10;
		Table[quest].type = TYPE_MAPBRINGITEMS;
		Table[quest].map = 4;
		Table[quest].complete_event = 126;
		Table[quest].vars.Add(2602);
		Table[quest].experience = 0;
		
		
		
		
	}
}
