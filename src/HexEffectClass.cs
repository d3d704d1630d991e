using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One copy of a spell or attack effect (CombatEngine.SpecialEffects). It either stays on a hex or
/// object, or flies along positions (projectiles), plays its start and hit sounds, and deletes
/// itself when its time is up. The object carries the effect's SpriteRenderer.
/// </summary>
public class HexEffectClass : MonoBehaviour
{
	bool running = false;		// set by InitStatic/InitMoving; the template itself stays idle
	float delaytimer = 0f;
	float lifetimer = 0f;
	bool started = false;

	// moving effects
	bool moving = false;
	List<Vector2> path = new List<Vector2>();
	int pathpos = 0;
	float speed = 0f;

	// sounds
	SoundClass Ptr_Sound;
	int startsound = -1;
	int hitsound = -1;
	float hittimer = 0f;

	/// <summary>
	/// Shows the effect on parent at offset after delay seconds, for time seconds.
	/// </summary>
	public void InitStatic(float delay, float time, GameObject parent, string sortinglayer, Vector2 offset)
	{
		gameObject.transform.SetParent(parent.transform);
		gameObject.transform.localPosition = offset;
		GetComponent<SpriteRenderer>().sortingLayerName = sortinglayer;

		running = true;
		moving = false;
		delaytimer = delay;
		lifetimer = time;
		started = false;
		GetComponent<SpriteRenderer>().enabled = false;
	}

	/// <summary>
	/// Flies from positions[0] through the later positions at floats[0] units per second under
	/// parent, for time seconds. setangle turns it to face angle.
	/// </summary>
	public void InitMoving(float time, GameObject parent, string sortinglayer, List<Vector2> positions, List<float> floats, bool setangle, float angle)
	{
		gameObject.transform.SetParent(parent.transform);
		// A copy: the combat event moves its own positions[0] along with the camera.
		path = new List<Vector2>(positions);
		pathpos = 1;
		speed = floats[0];
		gameObject.transform.localPosition = path[0];
		GetComponent<SpriteRenderer>().sortingLayerName = sortinglayer;
		if (setangle)
		{
			SetAngle(angle);
		}

		running = true;
		moving = true;
		delaytimer = 0f;
		lifetimer = time;
		started = false;
		GetComponent<SpriteRenderer>().enabled = false;
	}

	/// <summary>
	/// Turns the effect to angle degrees around the screen axis.
	/// </summary>
	public void SetAngle(float angle)
	{
		gameObject.transform.rotation = Quaternion.Euler(0f, 0f, angle);
	}

	/// <summary>
	/// Sound played when the effect appears.
	/// </summary>
	public void SetStartSound(int sound, SoundClass Ptr_S)
	{
		startsound = sound;
		Ptr_Sound = Ptr_S;
	}

	/// <summary>
	/// Sound played time seconds after the effect appears.
	/// </summary>
	public void SetHitSound(int sound, float time, SoundClass Ptr_S)
	{
		hitsound = sound;
		hittimer = time;
		Ptr_Sound = Ptr_S;
	}

	void Update()
	{
		if (!running)
		{
			return;
		}
		float time = Time.deltaTime;

		if (!started)
		{
			delaytimer -= time;
			if (delaytimer > 0f)
			{
				return;
			}
			started = true;
			GetComponent<SpriteRenderer>().enabled = true;
			if (startsound != -1)
			{
				Ptr_Sound.Play(startsound);
				startsound = -1;
			}
		}

		if (hitsound != -1)
		{
			hittimer -= time;
			if (hittimer <= 0f)
			{
				Ptr_Sound.Play(hitsound);
				hitsound = -1;
			}
		}

		if (moving && pathpos < path.Count)
		{
			Vector2 pos = Vector2.MoveTowards(gameObject.transform.localPosition, path[pathpos], speed * time);
			gameObject.transform.localPosition = pos;
			if (pos == path[pathpos])
			{
				pathpos++;
			}
		}

		lifetimer -= time;
		if (lifetimer <= 0f)
		{
			MapEngine.DeleteObj(gameObject);
		}
	}
}
