using UnityEngine;
using System.Collections.Generic;

public class CombatEventClass {

	//flags
	public bool fired; //event has been fired
	public bool timed; //control is on pause for a timer to finish
	public bool delete; //remove from combatEvents list
	/// <summary>
	/// truefalse is a general-purpose flag that rides alongside spellinfo for video events.
	/// </summary>
	public SpellInfoClass spellinfo; public bool truefalse; //save reference to spellinfo here for video events
	public float time;
	public bool setangle; public float angle; //for nonlinear movement from one spot to another purposefully
	/// <summary>
	/// Each builder below sets type; the handler uses it to read the lists, so a type must stay
	/// matched to what its builder puts in them.
	/// </summary>
	public int type; //1 - auto-attack damage unit, draw text
	//list of units
	public List<CombatUnitClass> units = new List<CombatUnitClass>();
	//list of positions
	public List<Vector2> positions = new List<Vector2>();
	//list of colors
	public List<ByteColor> colors = new List<ByteColor>();
	//list of hex coords
	public List<Coords> hexes = new List<Coords>();
	//list of sstrings
	public List<string> strings = new List<string>();
	public List<Object> objects = new List<Object>();
	public List<int> intvars = new List<int>();
	public List<float> floatvars = new List<float>();
	
	public void MoveUnitForward(CombatUnitClass Ptr_U, float a, float d, float t)
	{
		// Type 3 moves units[0] to positions[0] over the given time.
		units.Add (Ptr_U);
		type = 3;
		//calculate new position
		positions.Add (UsefulFunctions.PlotPointFromAngle(new Vector2(Ptr_U.UnitGFX.GetComponent<UnitGFXClass>().GetSpritePos().x,
		                                                          Ptr_U.UnitGFX.GetComponent<UnitGFXClass>().GetSpritePos().y), a, d));
		time = t;
	}
	
	public void MoveUnitBack(CombatUnitClass Ptr_U, float t)
	{
		units.Add (Ptr_U);
		type = 3;
		// A zero position, rather than a target point, stands for moving back in MoveUnitBack.
		positions.Add (new Vector2(0,0));
		time = t;
	}
	
	public void FreezeUnitAnimUpdate(CombatUnitClass Ptr_U, bool offon)
	{
		type = 6;
		units.Add (Ptr_U);
		if (offon)
		{
			// The on/off state is stored as 1 or 0 in intvars[0].
			intvars.Add (1);
		} else
		{
			intvars.Add (0);
		}
	}
	
	
	public void SetSpriteFrame(CombatUnitClass Ptr_U, int frame)
	{
		units.Add (Ptr_U);
		type = 4;
		intvars.Add (frame);
	}
	
	public void Wait(float t)
	{
		// Sets no type; it only holds control until the timer ends.
		timed = true;
		time = t;
	}
	
	public void MoveHexLense(Vector2 lensepos, Vector2 screenpos, int draworder, float speed)
	{
		type = 8;
		positions.Add (lensepos);
		positions.Add (screenpos);
		intvars.Add (draworder);
		floatvars.Add (speed);
	}
	
	public void WarpHexLense(Vector2 newpos, int order)
	{
		type = 25;
		intvars.Add (order);
		positions.Add (newpos);
	}
	
	public void FlashOneHex(int x, int y, int flash)
	{
		type = 15;
		hexes.Add (new Coords(x,y,0));
		intvars.Add (flash);
	}
	
	public void ChangeHexesColor(List<Coords> hxs, ByteColor newcolor, float time)
	{
		type = 26;
		foreach (Coords c in hxs)
		{
			hexes.Add (new Coords(c.x,c.y,0));
		}
		colors.Add (newcolor);
		floatvars.Add (time);
	}
	
	public void MoveUnitByPixel(Vector2 pos, float t)
	{
		type = 3;
		positions.Add (pos);
		// Unlike the other type 3 builders it adds no unit to the list.
		time = t;
	}
	
	//arrays with same lengths for draw text on hexes
	public void FloatHexTextMultiple(List<Coords> hxs, List<string> strs, float s, ByteColor c)
	{	
		type = 20;
		// The caller's lists are used directly, not copied, so later changes to them change this
		// event; hexes and strings must have the same length.
		hexes = hxs;
		colors.Add (c);
		strings = strs;
		floatvars.Add (s);
		// Both float-text builders put this same fixed offset in positions[0].
		positions.Add (new Vector2(0.006f,0.008f));
	}
	
	public void FloatHexTextSingle(float delay, Coords hx, string str, float s, ByteColor c)
	{	
		type = 20;
		hexes.Add (hx);
		colors.Add (c);
		strings.Add (str);
		floatvars.Add (s);
		// After the speed, the delay goes in floatvars[1]; the multiple form leaves that slot out.
		floatvars.Add (delay);
		positions.Add (new Vector2(0.006f,0.008f));
	}
	
	public void FlashScreen(float wait, float duration, float time, ByteColor c)
	{
		type = 23;
		colors.Add (c);
		// floatvars holds wait, duration and time, in that order.
		floatvars.Add (wait);
		floatvars.Add (duration);
		floatvars.Add (time);
	}
}
