/*
 * Models one skill as a base level (floor), a signed modifier (plus) and a drain (damage). Its max
 * is floor plus plus, clamped to 0..10000, and its current value is max minus damage. Training
 * builds experience that is reduced by accumulated boredom, and each 1000 experience adds 10 to
 * the floor. A separate level-up amount is rolled from the rng_low..rng_high range and applied by
 * LevelUpSkill. The static helpers scale a base value by bonus and penalty inputs.
 */
using UnityEngine;

[System.Serializable]
public class SkillClass
{
	/// <summary>
	/// A value of 1 or more marks the skill as learned; Has checks it, Learn sets it and Forget
	/// clears it.
	/// </summary>
	public byte placed;
	public byte order;
	public byte type;
	public byte AI = 1;
	short floor;
	short damage;
	short plus;
	public short levelup;
	short boredom;
	short experience;
	
	/// <summary>
	/// Bounds of the level-up roll; rng_high also makes Train slower and sets the minimum level
	/// granted by Learn.
	/// </summary>
	short rng_low = 30;
	short rng_high = 70;
	
	public SkillClass ()
	{
	
	}
	
	public void Create( byte t, byte o = 0, short baselevel = 0 )
	{
	
		type = t;
		AI = 1;
		order = o;
		levelup = 0;
		
		SetFloor( baselevel );
		boredom = 0;
		experience = 0;
		
		// Clears plus and damage, so a new skill starts with current equal to its floor.
		Reset();
	}

	public void Reset()
	{
	
		SetPlus( 0 );
		SetDamage( 0 );				
	}
	
	public void SetFloor( short l )
	{
	
		floor = l;
		if( floor > 10000 )
		{
			floor = 10000;
		}
		if( floor < 0 )
		{
			floor = 0;
		}
	}
	
	public void AddToFloor( short l )
	{
	
		SetFloor( (short)( floor + l ) );
	}
	
	public void SetDamage( short l )
	{
		
		damage = l;
		if( damage > 10000 )
		{
			damage = 10000;
		}
		if( damage < 0 )
		{
			damage = 0;						
		}		
	}
	
	public void AddToDamage( short l, bool allownegative = true )
	{
		
		SetDamage( (short)( damage + l ) );
		// When false, damage is capped at max. For example, max 500 and damage 700 leaves damage
		// 500, so any later restore raises current at once.
		if( allownegative == false )
		{
			if( GetDamage() > GetMax() )
			{
				SetDamage( (short)GetMax() );
			}
		}
	}
	
	public void SetPlus( short l )
	{
	
		plus = l;
		if( plus > 10000 )
		{
			plus = 10000;
		}
		if( plus < (-10000)  )
		{
			plus = (-10000);
		}
	}
		
	public void AddToPlus( short l )
	{
	
		SetPlus( (short)( plus + l ) );
	}
	
	
	public int GetFloor()
	{
	
		return (int)floor;
	}
	
	public int GetDamage()
	{
	
		return (int)damage;
	}
	
	public int GetPlus()
	{
	
		return (int)plus;
	}
	
	public int GetMax()
	{
	
		// Plus can push this below zero, e.g. floor 300 and plus -400 gives -100, which becomes 0.
		int a = GetFloor() + GetPlus();
		
		if( a < 0 ) {a = 0;}
		if( a > 10000 ) {a = 10000;}
		
		return (int)a;
	}
	
	public int GetCurrent()
	{
	
		int max = GetMax();
		int current = max - GetDamage();
		if( current < 0 ) { current = 0; }
		if( current > max ) { current = max; }
		
		return current;
	}

	public void RestorePercentToCurrent( int p )
	{
	
		int max = GetMax();
		// For example, max 500 and p 20 gives amt 100, so damage drops by 100, stopping at 0.
		int amt = max * p / 100;
		AddToDamage( (short)(0-amt), true );
	}
	
	public int GetLVLUpHigh()
	{
	
		return rng_high;
	}
	
	// Returns true if a level up occured.
	public bool Train( int bonuspercent )
	{
	
		int max = 200;
		// For example, rng_high 70 and bonus 30 give max 200, so gain is rolled in 66..200.
		max = max + ( rng_high - 100 );		// Harder skills take longer to train
		max = max + bonuspercent;
		int gain = UnityEngine.Random.Range( max/3, max+(1) );
		
		// Boredom eats into gain and then grows by a fifth to a half of what remains, so repeated
		// training yields less until boredom is lowered or reset.
		gain = gain - boredom;
		if( gain < 0 ) { gain = 0; }
			boredom = (short)( boredom + UnityEngine.Random.Range( gain/5, (gain/2)+(1) ) );

		experience = (short)(( experience + gain ));
		
		bool didlevel = false;
		
		// At most one level per call; any experience beyond 1000 carries over.
		if( experience >= 1000 )
		{
			experience = (short)(experience - 1000);
		
			didlevel = true;
		}
		
		if( didlevel == true )
		{
			AddToFloor(10);
		}
		
		return didlevel;
	}
	
	// Resets boredom to 0;
	public void ResetTrainResistance()
	{
		
		boredom = 0;	
	}
	
	// Lowers boredom by 50 to 75 percent		
	public void LowerTrainResistance()
	{
			
		int bo = (int)boredom;
			
		// Integer Range excludes the upper bound, so the cut is 50..75 percent.
		bo = bo - ( bo * UnityEngine.Random.Range( 50,76 ) / 100 );
			
		boredom = (short)bo;
	}	
	
	public float GetPercent()
	{
	
		float max = (float)GetMax();
		// Keeps a max of 0 from dividing by zero.
		if( max < (float)1 ) { max = (float)1; }
		float current = (float)GetCurrent() / max;
		if( current > (float)1 ) { current = (float)1; }
		return current;
	}

	public int GetPercentInt()
	{
		int a = GetCurrent();
		int b = GetMax();
		
		if( a < 1 ) { a = 0; }
		a = a * 100;
		// Divisor is at least 100, so current 50 of max 50 gives 5000/100 = 50, not 100.
		if( b < 100 ) { b = 100; }
		return a/b;
	}	
	
	public void SetLevelUpRange( short low, short high )
	{
	
		rng_low = low;			
		rng_high = high;		
		
		RollLevelUp();				
	}
	
	public void RollLevelUp()
	{
	
		// Plus one because integer Range excludes its upper bound.
		levelup = (short)UnityEngine.Random.Range( (int)rng_low,((int)rng_high)+(1) );
	}
	
	public void Learn( byte p, short l )
	{
	
		placed = p;
		short level = rng_high;
		if( level < l )
		{
			level = l;
		}
		SetFloor( level );
		Reset();
	}
	
	public void Forget()
	{
	
		placed = 0;
		SetFloor( 0 );
		Reset();		
	}
	
	public int GetLevelHigh()
	{
		return (int)rng_high;
	}
	
	public void LevelUpSkill( int p = 100 )
	{

		// p scales the rolled amount, e.g. levelup 50 with p 200 adds 100.
		int r = levelup * p / 100;
		
		AddToFloor( (short)r );
	}

	public bool HasOnItem()
	{

		if( type == (byte)0 )
		{
			return false;
		}

		if( GetFloor() < 1 )
		{
			return false;
		}

		return true;
	}
		
	// If modifiedOK is true, returns true if the skill is on, or if you have a modified skill level above 0.
	// This is for skills that can be cast without having the skill, but it lowers the max level or something.
	public bool Has( bool modifiedOK )
	{
	
		if( type == (byte)0 )
		{
			return false;
		}
		
		if( modifiedOK == true )
		{
			// A positive max counts even if the skill is not placed.
			if( GetMax() > 0 )
			{
				return true;
			}
		}
					
		if( placed < 1 ) 
		{ 
			return false; 
		}
		
		return true;
	}
	
	public int GetMaxCastLevelWithCost( int magic, SkillLUTClass Ptr_SkillLUT )
	{
		
		int r = 0;
		
		for( int i=0; i<1000; i++ )
		{
		
			int m = magic;
						
			if( m <= magic )
			{
				r = i;
			}
			else
			{
				break;
			}
		}
		return r;
	}
	
	//
	// Static, global functions
	//
	
	// This gives a ratio of skill ratio, given skillbase, skillplus, skillminus.
	public static int CalcSkillEffect( int sbase, int splus, int sminus )
	{	
	
		int skill = 0;
		
		// For example, sbase 200, splus 40 and sminus 0 give 10 and 1, then p 20 and m 1, so the
		// result is 219.
		splus = splus / 4;
		sminus = sminus / 4;
		
		if( splus < 1 ) { splus = 1; }
		if( sminus < 1 ) { sminus = 1; }
	
		int p = sbase * splus / 100;
		
		int m = sbase * sminus * 50 / 100 / 100;
		
		skill = sbase + p - m;
		
		if( skill < 1 ) { skill = 1; }
		
		return skill;
	}

	public static int CalcSkillRatio( int sbase, int splus, int sminus )
	{
		
		int r = 0;
		
		splus = splus / 4;
		sminus = sminus / 4;
		
		if( splus < 1 ) { splus = 1; }
		if( sminus < 1 ) { sminus = 1; }
		
		// For example, sbase 200, splus 40 and sminus 0 give 110 and 101, so r = 110*200/101 =
		// 217.
		splus = splus + 100;
		sminus = sminus + 100;
		
		r = splus * sbase / sminus;
		
		return r;
	}
	
	public static int GetStaminaLossFromDamage( int damage ) 
	{
		// Equal to damage divided by five, e.g. 50 gives 10.
		return (int)(damage*10/50);
	}
	
}
