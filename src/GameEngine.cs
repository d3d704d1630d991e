using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Global visual services: the shared walk-animation frame that unit sprites follow (held at 0
/// while the unit animation setting is off), the FPS counter shown from the settings, and timed
/// colour flashes of sprite materials.
/// </summary>
public class GameEngine : MonoBehaviour
{
	public const int WALKFRAMES = 3;			// frames per unit in MapEngine.UnitObjLUT
	public const float WALKFRAME_TIME = 0.2f;	// seconds each walk frame is shown
	public const float FPS_UPDATE_TIME = 0.5f;

	public GameObject Ptr_MapEngineObj;

	/// <summary>
	/// Object with a Text, switched on and off by SettingsWindow.UpdateShowFPS.
	/// </summary>
	public GameObject Ptr_FPS;

	/// <summary>
	/// 0 to WALKFRAMES-1; a unit's sprite for it is UnitObjLUT[graphic + GFX_WalkFrame].
	/// </summary>
	public int GFX_WalkFrame = 0;

	float walktimer = 0f;

	float fpstimer = 0f;
	int fpsframes = 0;

	/// <summary>
	/// One running flash: the sprites, their colour list, the time each colour holds and the
	/// material colours to restore.
	/// </summary>
	class FlashClass
	{
		public List<SpriteRenderer> sprites;
		public List<Color> origcolors = new List<Color>();
		public List<ByteColor> colors;
		public float steptime;
		public float timer;
		public bool keeplast;
	}

	List<FlashClass> Flashes = new List<FlashClass>();

	void Update()
	{
		// walk frame 0,1,2,0,1,2...
		walktimer += Time.deltaTime;
		if (!Ptr_MapEngineObj.GetComponent<MapEngine>().Window_Settings.GetComponent<SettingsWindow>().Settings.unitflipANIM)
		{
			GFX_WalkFrame = 0;
			walktimer = 0f;
		}
		else if (walktimer >= WALKFRAME_TIME)
		{
			walktimer -= WALKFRAME_TIME;
			GFX_WalkFrame++;
			if (GFX_WalkFrame >= WALKFRAMES)
			{
				GFX_WalkFrame = 0;
			}
		}

		UpdateFPS();
		UpdateFlashes(Time.deltaTime);
	}

	void UpdateFPS()
	{
		fpsframes++;
		fpstimer += Time.deltaTime;
		if (fpstimer < FPS_UPDATE_TIME)
		{
			return;
		}
		int fps = (int)(fpsframes / fpstimer + 0.5f);
		fpsframes = 0;
		fpstimer = 0f;
		if (Ptr_FPS.activeSelf)
		{
			Ptr_FPS.GetComponent<Text>().text = "FPS " + fps;
		}
	}

	/// <summary>
	/// Plays colors on the sprites' materials, each for time / colors.Count seconds. At the end the
	/// materials get their own colours back, or keep the last colour when keeplast is true (death
	/// flashes, after which the unit is removed).
	/// </summary>
	public void FlashSpriteMaterial(List<SpriteRenderer> sprites, List<ByteColor> colors, float time, bool keeplast)
	{
		if (sprites.Count < 1 || colors.Count < 1)
		{
			return;
		}

		FlashClass flash = new FlashClass();
		// Copies, because the callers go on adding colours to their event's list.
		flash.sprites = new List<SpriteRenderer>(sprites);
		flash.colors = new List<ByteColor>(colors);
		flash.steptime = time / colors.Count;
		flash.timer = 0f;
		flash.keeplast = keeplast;

		foreach (SpriteRenderer sr in flash.sprites)
		{
			// A sprite already flashing restores to the colour from before that flash.
			flash.origcolors.Add(GetOriginalColor(sr));
		}
		StopFlashesOn(flash.sprites);

		Flashes.Add(flash);
		SetFlashColor(flash, 0);
	}

	Color GetOriginalColor(SpriteRenderer sr)
	{
		foreach (FlashClass f in Flashes)
		{
			int i = f.sprites.IndexOf(sr);
			if (i != -1)
			{
				return f.origcolors[i];
			}
		}
		return sr.material.color;
	}

	void StopFlashesOn(List<SpriteRenderer> sprites)
	{
		foreach (FlashClass f in Flashes)
		{
			for (int i = f.sprites.Count - 1; i >= 0; i--)
			{
				if (sprites.Contains(f.sprites[i]))
				{
					f.sprites.RemoveAt(i);
					f.origcolors.RemoveAt(i);
				}
			}
		}
		Flashes.RemoveAll(f => f.sprites.Count == 0);
	}

	void SetFlashColor(FlashClass flash, int step)
	{
		Color col = flash.colors[step].ToColor();
		foreach (SpriteRenderer sr in flash.sprites)
		{
			// Renderers destroyed during the flash are skipped.
			if (sr != null)
			{
				sr.material.color = col;
			}
		}
	}

	void UpdateFlashes(float time)
	{
		for (int f = Flashes.Count - 1; f >= 0; f--)
		{
			FlashClass flash = Flashes[f];
			flash.timer += time;
			int step = (int)(flash.timer / flash.steptime);
			if (step < flash.colors.Count)
			{
				SetFlashColor(flash, step);
				continue;
			}

			if (flash.keeplast)
			{
				SetFlashColor(flash, flash.colors.Count - 1);
			}
			else
			{
				for (int i = 0; i < flash.sprites.Count; i++)
				{
					if (flash.sprites[i] != null)
					{
						flash.sprites[i].material.color = flash.origcolors[i];
					}
				}
			}
			Flashes.RemoveAt(f);
		}
	}
}
