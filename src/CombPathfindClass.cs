/*
 * Finds a route between two hexes of the combat grid using an A*-style search, then exposes it for
 * drawing, movement events or a coordinate list. InitPathFindingNodes must run before FindPath.
 * FindPath repeatedly expands the cheapest open cell through ExporeAdjNodes, which asks the
 * CombatEngine which neighbours may be entered. On success, RetraceSteps fills Steps from parent
 * links, and the three output methods read Steps and numberofsteps afterwards.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CombPathfindClass
{
	/// <summary>
	/// Cells are indexed row-major as y * width + x, so with width 10 the hex (3,2) is slot 23.
	/// </summary>
	private int width;
	private int height;
	/// <summary>
	/// Count of valid entries at the front of Open; zero after an expansion ends the search.
	/// </summary>
	private int open_nodes = 0;
	private int startx = 0;
	private int starty = 0;
	private int endx = 0;
	private int endy = 0;

	private OpenNode[] Open; 
	private MapNode[] Grid;
	
	/// <summary>
	/// Only RetraceSteps sets this, so after FindPath returns -1 it still holds the previous path's
	/// count.
	/// </summary>
	private int numberofsteps = 0;
	private OpenNode[] Steps = new OpenNode[1000];
	
	
	
	public CombPathfindClass()
	{
	}
	
	/// <summary>
	/// Also fills every Steps slot, because that fixed array of 1000 starts out holding nulls.
	/// </summary>
	public void InitPathFindingNodes(int w, int h)
	{
		width = w;
		height = h;
		
		Grid = new MapNode[(width * height)];
		Open = new OpenNode[(width * height)];
		
		for(int i=0; i < Open.Length; i++)
		{
			Grid[i] = new MapNode();
			Open[i] = new OpenNode();
		}
		for(int i=0; i < Steps.Length; i++)
		{
			Steps[i] = new OpenNode();
		}
		
	}
	
	
	/// <summary>
	/// Returns the number of steps excluding the start hex, or -1 if the open list empties first.
	/// When stopnexttohex is set, the search succeeds on reaching a neighbour of the end even if
	/// the end itself cannot be entered.
	/// </summary>
	public int FindPath(int fromx, int fromy, int tox, int toy, bool unitblock, bool usevalidmoves, bool stopnexttohex,
	                CombatEngine Ptr_CombatEngine)
	{
		open_nodes = 0;
		
		startx = fromx;
		starty = fromy;
		endx = tox;
		endy = toy;

		// Only state is reset; G, H and parents are overwritten when a cell is first opened.
		for(int i=0; i < Grid.Length; i++)
		{
			Grid[i].state = 2;
		}
		
		Open[0].x = (short)startx;
		Open[0].y = (short)starty;
		bool finished = false;
		int finalmoves = -1;
		
		while (!finished)
		{
			if(ExporeAdjNodes(Open[0].x, Open[0].y, unitblock, usevalidmoves, stopnexttohex, Ptr_CombatEngine))
			{	
				finalmoves = RetraceSteps();
				finished = true;
			}
			if(!finished && open_nodes < 1)
			{
				finished = true;
			}
		}
		return finalmoves;
	}

	/// <summary>
	/// Follows parent links from the end back to the start, storing the end first. For example,
	/// start (0,0) and end (2,0) reached via (1,0) give Steps [(2,0),(1,0)] and a return of 2. A
	/// chain of more than 1000 cells returns 0.
	/// </summary>
	private int RetraceSteps()
	{
		numberofsteps = 0;
		bool finished = false;
		
		int sx = endx;
		int sy = endy;
		
		while(!finished)
		{
			if( (sx == startx) && (sy == starty))
			{
				finished = true;
			}
			else if(numberofsteps >= 1000)
			{
				numberofsteps = 0;
				finished = true;
			}
			else
			{
				Steps[numberofsteps].x = (short)sx;
				Steps[numberofsteps].y = (short)sy;
				numberofsteps++;
				
				int gridpos = (sy * width) + (sx);
				
				sx = Grid[gridpos].parentx;
				sy = Grid[gridpos].parenty;
			}
		}
		
		return numberofsteps;
	}
	
	/// <summary>
	/// Returns true once the end is reached; otherwise it opens or improves neighbours and re-sorts
	/// so that Open[0] is next.
	/// </summary>
	private bool ExporeAdjNodes(int posx, int posy, bool unitblock, bool usevalidmoves, bool stopnexttohex,
	                            CombatEngine Ptr_CombatEngine)
	{
		int gridpos = (posy * width) + (posx);
		Grid[gridpos].state = 0;
		foreach(Coords Nextcoord in Ptr_CombatEngine.Grid.Hexes[posy,posx].AdjHexes)
		{
			int adjx = Nextcoord.x;
			int adjy = Nextcoord.y;
			int adjgridpos = (adjy * width) + (adjx);
			
			// This runs before the passability checks, so the end hex may be blocked or occupied.
			if((stopnexttohex == true) && (adjx == endx) && (adjy == endy))
			{
				Grid[adjgridpos].parentx = (short)posx; 
				Grid[adjgridpos].parenty = (short)posy;
				return true;
			}
			
			if(Ptr_CombatEngine.Grid.CanPutUnitOnHex(adjx,adjy) == false)
				continue;
			if(usevalidmoves == true)
			{
				if(Ptr_CombatEngine.IsValidMove(adjx, adjy) == false)
					continue;
			}
			
			if(unitblock == true)
			{
				if(Ptr_CombatEngine.CheckHexForUnit(adjx,adjy) != -1)
					continue;
			}
			
			//Is it on the closed list?
			if(Grid[adjgridpos].state == 0)
				continue;
			
			int parentgridpos = (posy * width) + (posx);
			
			if( (adjx == endx) && (adjy == endy) )
			{
				Grid[adjgridpos].parentx = (short)posx;
				Grid[adjgridpos].parenty = (short)posy;
				return true;
			}
			
			
			// For an already-open neighbour, the parent and costs switch to the current cell only
			// when that gives a lower G + H; each move adds 1 to G.
			if((Grid[adjgridpos].state == 1))
			{
				double oldfcost = Grid[adjgridpos].G + Grid[adjgridpos].H;
				double newGCost = Grid[parentgridpos].G + 1;
				
				Vector2 adjpos = Ptr_CombatEngine.GetComponent<CombatEngine>().Grid.Hexes[adjy,adjx].GetPos();
				Vector2 endpos = Ptr_CombatEngine.GetComponent<CombatEngine>().Grid.Hexes[endy,endx].GetPos();
				
				double newHCost = CalculateHCost(adjpos, endpos);
				double newfcost = newGCost + newHCost;
				if((newfcost < oldfcost))
				{
					Grid[adjgridpos].G = newGCost;
					Grid[adjgridpos].H = newHCost;
					
					Grid[adjgridpos].parentx = (short)posx;
					Grid[adjgridpos].parenty = (short)posy;
				}
				
			}
			else
			{
				Grid[adjgridpos].G = Grid[parentgridpos].G + 1;
				Vector2 adjpos = Ptr_CombatEngine.GetComponent<CombatEngine>().Grid.Hexes[adjy,adjx].GetPos();
				Vector2 endpos = Ptr_CombatEngine.GetComponent<CombatEngine>().Grid.Hexes[endy,endx].GetPos();
				
				Grid[adjgridpos].H = CalculateHCost(adjpos, endpos);;
				
				Grid[adjgridpos].parentx = (short)posx;
				Grid[adjgridpos].parenty = (short)posy;
				
				Grid[adjgridpos].state = 1; //it's on the open list
			}
		}
		SortOpenNodes();
		
		return false;
	}
	
	private double CalculateHCost(Vector2 start, Vector2 end)
	{
		return ( Math.Sqrt( Math.Pow((start.x - end.x),2) + Math.Pow((start.y - end.y), 2)));
	}
	
	/// <summary>
	/// Rebuilds Open from all state 1 cells, then bubble-sorts them ascending by G + H, with ties
	/// going to the smaller H. Here sorted means a pass swapped something, so passes stop after one
	/// that changes nothing.
	/// </summary>
	private void SortOpenNodes()
	{
		open_nodes = 0;
		for(int i=0; i < Grid.Length; i++)
		{
			if(Grid[i].state == 1)
			{
				Open[open_nodes].x = (short)(i % width);
				Open[open_nodes].y = (short)(i / width);
				open_nodes++;
			}
		}
		
		bool sorted = true;
		
		OpenNode temp = new OpenNode();
		for(int a=1; a < open_nodes && sorted; a++)
		{
			sorted = false;
			for(int i=0; i < open_nodes-1; i++)
			{
				bool swap = false;
				int currentgridpos = (Open[i].y * width) + Open[i].x;
				double oldfcost = Grid[currentgridpos].G + Grid[currentgridpos].H;
				int nextgridpos = (Open[i+1].y * width) + Open[i+1].x;
				double newfcost = Grid[nextgridpos].G + Grid[nextgridpos].H;
				if(newfcost < oldfcost)
				{
					swap = true;
				}
				//Check H costs if F cost is the same
				if(newfcost == oldfcost && Grid[nextgridpos].H < Grid[currentgridpos].H)
				{
					swap = true;
				}
				
				if(swap)
				{
					temp = Open[i];
					Open[i] = Open[i+1];
					Open[i+1] = temp;
					sorted = true;
				}
			}
		}
	}
	
	public void DrawPath(CombatGridClass Ptr_Grid)
	{
		// The start hex is not in Steps, so it is not lit.
		Ptr_Grid.StopAllFlashingHexes();
		for(int i=0; i < numberofsteps; i++)
		{
			Ptr_Grid.SetHexToFlash(Steps[i].x,Steps[i].y,1 );
		}
	}
	
	public void AddPathToEvents(CombatUnitClass Ptr_U, CombatEventSystem eventsystem, float speedmod)
	{
		// Steps is stored end first, so walking it backward emits events in travel order; each
		// lasts 8 * speedmod, e.g. 4 for 0.5.
		for(int i=numberofsteps-1; i >=0; i--)
		{
			CombatEventClass NewEvent = new CombatEventClass();
			NewEvent.type = 1;
			NewEvent.positions.Add(new Vector2((float)Steps[i].x,(float)Steps[i].y));
			NewEvent.units.Add(Ptr_U);
			NewEvent.time = 8*speedmod;
			eventsystem.AddEvent(NewEvent);
		}
	}
	
	public List<Coords> AddPathToCoordList()
	{
		List<Coords> Path = new List<Coords>();
		for(int i=numberofsteps-1; i >=0; i--)
		{
			Path.Add(new Coords((int)Steps[i].x, (int)Steps[i].y,0));
		}
		return Path;
	}
	
	private class OpenNode
	{
		public short x;
		public short y;
	}
	
	private class MapNode
	{
		public double G = 1.0f;
		public double H; //estimated travel time to the destination
		public byte state = 2; //0 is closed, 1 is open, 2 is unused
		public short parentx = -1;
		public short parenty = -1;
	}
}
