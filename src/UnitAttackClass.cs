/*
 * Resolves a skill attack against every unit standing on a list of target hexes, then queues the
 * sounds, screen tints, floating texts, hit flashes and waits that present the outcome. Init
 * stores the combat engine and lookup tables in static fields that AttackUnitsWithSkill reads, so
 * it must be called first. Each attack is first resolved into an AttackInfoClass pairing a target
 * with its result. Those results are then grouped into parallel hex and text lists and handed to
 * the engine's event handler in a fixed order. In simulation mode the attacks are resolved but
 * nothing is queued.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitAttackClass {
	
	private static CombatEngine Ptr_CombatEngine=null;
	private static SkillLUTClass Ptr_SkillLUT;
	private static UnitClassLUTClass Ptr_UnitLUT;
	
	
	/// <summary>
	/// Pairs a target unit with the result of the attack made on it, so the presentation pass can
	/// work from the stored results without attacking again.
	/// </summary>
	public class AttackInfoClass{
		public CombatUnitClass unit;
		public CombatUnitClass.AttackResultClass result;
	}
	
	public static void Init(SkillLUTClass Ptr_S, UnitClassLUTClass Ptr_U, CombatEngine Ptr_CE){
		Ptr_CombatEngine=Ptr_CE;
		Ptr_SkillLUT = Ptr_S;
		Ptr_UnitLUT = Ptr_U;
	}
	
	/// <summary>
	/// Resolves the attacks and queues their presentation; fromhex is where the skill is aimed
	/// from, and it is also the projectile's destination for skill type 53.
	/// </summary>
	public static void AttackUnitsWithSkill(bool simulation, SpellInfoClass skill, CombatUnitClass attacker, Coords fromhex, List<Coords> targethexes, List<CombatUnitClass> Ptr_UnitList){
		List<AttackInfoClass> attacklist=new List<AttackInfoClass>();
		// One hand is chosen for the whole skill, and every target is attacked with it.
		int hand=attacker.Ptr_ShapeShift.GetSpecialAttackHand();
		
		//defener information
		foreach(Coords tcoor in targethexes){
			CombatUnitClass target=null;
			// A linear search that takes the first unit found on the hex; a hex with no unit is
			// skipped and gets no attack or text.
			foreach(CombatUnitClass combatUnit in Ptr_UnitList){
				if(combatUnit.hex.x==tcoor.x&&combatUnit.hex.y==tcoor.y){
					target=combatUnit;
					break;
				}
			}
			if(target!=null){
				AttackInfoClass newinfo=new AttackInfoClass();
				newinfo.unit = target;
				attacklist.Add (newinfo);
				
				CombatUnitClass.AttackBonusClass bonus = new CombatUnitClass.AttackBonusClass ();
				// Range stays 1 except for type 53, where it is the hex distance to the target.
				int range=1;
				switch (skill.spell.type){
					case 51:
						// Integer division: a skill bonus of 10 gives +2 damage, +2 critical and
						// +10 to hit, with a base hit penalty of 20; a bonus below 4 adds nothing
						// to damage or critical.
						bonus.bonustodamage = skill.bonus/4;
						bonus.bonustocritical = skill.bonus/4;
						bonus.bonustohit = skill.bonus;
						bonus.basepenaltytohit = 20;
					break;
					case 53:
						bonus.bonustodamage = skill.bonus/4;
						bonus.bonustocritical = skill.bonus/4;
						bonus.bonustohit = skill.bonus;
						bonus.basepenaltytohit = 20;
						range = CombatUnitClass.GetDistanceBetween2Units(fromhex, tcoor, Ptr_CombatEngine);
					break;
				}
				
				newinfo.result=attacker.AttackWithHand (true, 100, simulation, false, hand, range, fromhex, attacker,newinfo.unit , Ptr_SkillLUT,Ptr_UnitLUT,Ptr_CombatEngine, bonus);
				// In a real attack, a killed unit that carries effect 13 reverts its form instead,
				// and the kill flag is cleared so later steps treat it as alive.
				if(!simulation&&newinfo.result.killedunit&&newinfo.unit.Ptr_ShapeShift.Effects.HasEffect(13/*HASTED*/)){
					newinfo.unit.RevertForm ();
					newinfo.result.killedunit = false;
				}
				
			}
		}
		//effects
		//yell, for now no coroutine
		if(simulation)
			return;
		// Skill-specific opening effects come first in the queue, ahead of any hit or evade
		// feedback.
		switch(skill.spell.type){
		//yell
		case 51:
			CombatEventClass shout = new CombatEventClass ();
			shout.type = EVENTS.PLAY_SOUND;
			shout.intvars.Add (Actions.YELLING);
			Ptr_CombatEngine.CombatEventHandler.AddEvent (shout);
			CombatEventClass burst = new CombatEventClass ();
			burst.type = EVENTS.HEX_EFFECT_STATIC;
			burst.time = .25f;
			burst.intvars.Add(PrefabLUTOffset.STATIC+PrefabLUTStatic.DUST_AOE);
			burst.positions.Add(new Vector2(0,0));
			burst.hexes.Add (new Coords(fromhex.x,fromhex.y,0));
			Ptr_CombatEngine.CombatEventHandler.AddEvent(burst);
		break;
		case 53:
			int weapontype = attacker.Ptr_ShapeShift.GetWeaponType(hand);
			// The sprite defaults to 5, so weapon types not listed below use the stone sprite.
			int sprite = 5;
			switch (weapontype) {
			//stone
				case ItemClass.WeaponType.THROWING_STONE:
					sprite = 5;
					break;
			//dagger
				case ItemClass.WeaponType.THROWING_KNIFE:
					sprite = 6;
					break;
				default:
					break;
			}
			CombatEventClass throwanim = new CombatEventClass ();
			throwanim.type = EVENTS.PLAY_SOUND;
			throwanim.intvars.Add (Actions.THROWING);
			Ptr_CombatEngine.CombatEventHandler.AddEvent (throwanim);
			Vector2 originpos = Ptr_CombatEngine.Grid.GetPosForHex (attacker.hex);
			// The projectile flies from the attacker's own hex to fromhex, and the +90 offsets the
			// computed angle for the sprite's orientation.
			Vector2 destpos = Ptr_CombatEngine.Grid.GetPosForHex (fromhex);
			CombatEventClass projectileanim = new CombatEventClass();
			projectileanim.type = EVENTS.HEX_EFFECT_MOVING;
			projectileanim.truefalse = true;
			projectileanim.time = 0.3f;
			projectileanim.intvars.Add(sprite);		
			projectileanim.floatvars.Add(20);
			projectileanim.setangle = true;
			projectileanim.angle = UsefulFunctions.GetAngleBetween2Points (originpos, destpos) + 90;
			projectileanim.positions.Add(originpos);
			projectileanim.positions.Add(destpos);
			Ptr_CombatEngine.CombatEventHandler.AddEvent(projectileanim);
			break;
		}
		
		
		//effect failures
		List<CombatUnitClass> damagedunits = new List<CombatUnitClass> ();
		// Each hex list is matched by index with its string list, so they must always be added to
		// together.
		List<int> damagedamounts = new List<int> ();
		
		List<Coords> evadehexes = new List<Coords> ();
		List<string> evadestrings=new List<string>();
		
		List<Coords> crithexes = new List<Coords> ();
		List<string> critstrings=new List<string>();

		List<Coords> poisonhexes = new List<Coords> ();
		List<string> poisonstrings=new List<string>();

		List<Coords> blessinghexes = new List<Coords> ();
		List<string> blessingstrings=new List<string>();
		
		List<Coords> leechhexes = new List<Coords> ();
		List<string> leechstrings=new List<string>();

		bool damaging=false;
		bool crit=false;
		bool blessing = false;
		
		int totaldamage=0;
		//effects
		foreach(AttackInfoClass attack in attacklist){
			// A hit adds the unit's damage to the shared total and may add blessing, critical,
			// poison and leech entries; a miss adds only an evade entry with the dodge chance.
			if(attack.result.washit){
				
				
				damagedunits.Add(attack.unit);
				damagedamounts.Add(attack.result.damage);
				totaldamage += attack.result.damage;
				
				damaging=true;
				if (attack.unit.Ptr_ShapeShift.Effects.HasEffect(5/*BLESSED*/)) {
					blessing=true;
					blessinghexes.Add (new Coords(attack.unit.hex.x,attack.unit.hex.y,0));			
				}
				
				if(attack.result.wascritical){
					crit=true;
					crithexes.Add(new Coords(attack.unit.hex.x,attack.unit.hex.y,0));
					critstrings.Add("暴击！"+attack.result.criticalchance+"%");
				}
				
				if(attack.result.poisoned){	
					poisonhexes.Add(new Coords(attack.unit.hex.x,attack.unit.hex.y,0));
					poisonstrings.Add("中毒！");
				}
				
				if(attack.result.leeched){
					leechhexes.Add(new Coords(attack.unit.hex.x,attack.unit.hex.y,0));
					leechstrings.Add("吸血！");
				}
			}
			else{	
				evadehexes.Add(new Coords(attack.unit.hex.x,attack.unit.hex.y,0));
				evadestrings.Add("闪躲！"+attack.result.dodgechance+"%");
			}
			// Defenses are trained for every attacked unit, whether hit or missed, with washit
			// passed through.
			attack.unit.TrainDefenses (false, false, attack.result.washit, attack.unit, new Coords (attack.unit.hex.x, attack.unit.hex.y,0), Ptr_SkillLUT, Ptr_CombatEngine);
		}
		
		if(damaging){
			// A critical takes precedence: its flash-enter, texts, wait and flash-exit are queued
			// in that order so the red tint frames the critical texts, and the plain take-hit
			// sound is then skipped even when damage was dealt.
			if(crit){
				CombatEventClass shout = new CombatEventClass ();
				shout.type = EVENTS.PLAY_SOUND;
				shout.intvars.Add (14);
				Ptr_CombatEngine.CombatEventHandler.AddEvent (shout);
				CombatEventClass flash = new CombatEventClass ();
				flash.type = EVENTS.TINT_WHOLE_SCREEN_ENTER;
				flash.time = .01f;
				flash.colors.Add (new ByteColor(255,0,0,150));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(flash);
				CombatEventClass floatcritstrings = new CombatEventClass ();
				floatcritstrings.FloatHexTextMultiple(crithexes,critstrings,.04f,new ByteColor(255,160,20,255));
				Ptr_CombatEngine.CombatEventHandler.AddEvent(floatcritstrings);
				CombatEventClass cwait = new CombatEventClass ();
				cwait.Wait (0.03f);
				Ptr_CombatEngine.CombatEventHandler.AddEvent (cwait);
				flash = new CombatEventClass ();	
				flash.type = EVENTS.TINT_WHOLE_SCREEN_EXIT;
				flash.time = .01f;
				Ptr_CombatEngine.CombatEventHandler.AddEvent(flash);
				
			} else if(totaldamage>0){
				CombatEventClass iltakehit = new CombatEventClass ();
				iltakehit.type = EVENTS.PLAY_SOUND;
				iltakehit.intvars.Add (Actions.IL_TAKEHIT);
				Ptr_CombatEngine.CombatEventHandler.AddEvent (iltakehit);

			}

			// A blessed unit is only recorded on a hit, so this sound always plays together with
			// the blessing burst below.
			if (blessing) {
				CombatEventClass healanim = new CombatEventClass ();
				healanim.type = EVENTS.PLAY_SOUND;
				healanim.intvars.Add (Actions.HEALED);
				Ptr_CombatEngine.CombatEventHandler.AddEvent (healanim);
			}
		}
		if (blessing) {
			CombatEventClass blessburst = new CombatEventClass ();
			blessburst.type = EVENTS.HEX_EFFECT_STATIC;
				blessburst.time = .5f;
				blessburst.intvars.Add(PrefabLUTOffset.STATIC+PrefabLUTStatic.TEXTFLIT);
				blessburst.positions.Add(new Vector2(0,0));
				// The burst uses the blessinghexes list itself, so one effect covers every blessed
				// target.
				blessburst.hexes = blessinghexes;
				Ptr_CombatEngine.CombatEventHandler.AddEvent(blessburst);
		}
		//float the evasion and damage effects
		
		
		CombatEventClass floattext = new CombatEventClass ();
		// These float events are queued even when their lists are empty, for example when every
		// target was hit and none evaded.
		floattext.FloatHexTextMultiple (evadehexes, evadestrings, .04f, new ByteColor (100, 255, 170, 255));
		Ptr_CombatEngine.CombatEventHandler.AddEvent (floattext);
		
		floattext = new CombatEventClass ();
		floattext.FloatHexTextMultiple (poisonhexes, poisonstrings, .05f, new ByteColor (0,200, 60, 255));
		Ptr_CombatEngine.CombatEventHandler.AddEvent (floattext);
		
		floattext = new CombatEventClass ();
		floattext.FloatHexTextMultiple (leechhexes, leechstrings, .05f, new ByteColor (160,30, 180, 255));
		Ptr_CombatEngine.CombatEventHandler.AddEvent (floattext);
		
		//take hit
		
		List<ByteColor> hitcolor = new List<ByteColor> ();
		// The engine's flash colours are converted to ByteColor for TakeHitMultiple, which gets
		// the damaged units and amounts as index-matched lists.
		foreach (Color c in Ptr_CombatEngine.PhysicalHitFlash) {
			hitcolor.Add(new ByteColor(c));
		}
		
		Ptr_CombatEngine.CombatEventHandler.TakeHitMultiple (0, damagedunits, damagedamounts,1f, hitcolor, new Color32(255,255,255,255));
		
		//wait
		CombatEventClass wait = new CombatEventClass ();
		wait.Wait (.5f);
		Ptr_CombatEngine.CombatEventHandler.AddEvent (wait);
		//unfreeze
		CombatEventClass unfreeze = new CombatEventClass ();
		// Unfreezing the attacker's animation is queued last, after the half-second wait.
		unfreeze.FreezeUnitAnimUpdate (attacker, false);
		Ptr_CombatEngine.CombatEventHandler.AddEvent (unfreeze);
	}
}
