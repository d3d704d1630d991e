/*
 * Fades a sprite's tint in over a set time, holds it, and fades it out on request. TintEnter and
 * TintExit only set the phase, and the caller moves the fade forward by passing elapsed time to
 * UpdateTintLayer each frame.
 */
using UnityEngine;

public class TintLayerClass : MonoBehaviour
{
    private const int PHASE_NONE = 0;
    private const int PHASE_FADEIN = 1;
    private const int PHASE_STAY = 2;
    private const int PHASE_FADEOUT = 3;

    public void TintEnter(float fintime, Color32 color)
    {
        phase = PHASE_FADEIN;
        fadeintime = fintime;
        desiredcolor = color;
        // The fade-in keeps the target's RGB values but starts from zero alpha.
        SetColor(new Color32(desiredcolor.r, desiredcolor.g, desiredcolor.b, 0));
        SetVisibility(true);
    }

    public void TintExit(float fouttime)
    {
        phase = PHASE_FADEOUT;
        fadeouttime = fouttime;
    }

    public void UpdateTintLayer(float time)
    {
        switch (phase)
        {
			case PHASE_FADEIN:
				Timer += time;
				if (Timer >= fadeintime)
				{
					Timer = 0.0f;
					phase = PHASE_STAY;
					gameObject.GetComponent<SpriteRenderer>().color = desiredcolor;
				}
				else
				{
                    Color32 col = desiredcolor;
                    // Alpha grows in proportion to elapsed time: a target alpha of 200 at 0.5 of a
                    // 2-second fade gives 50.
                    col.a = (byte)(desiredcolor.a * Timer / fadeintime);
					gameObject.GetComponent<SpriteRenderer>().color = col;
				}
				break;
			case PHASE_STAY:
				// While in the stay phase the colour is left alone until TintExit is called.
				break;
			case PHASE_FADEOUT:
				Timer += time;
				if (Timer >= fadeouttime)
				{
					Timer = 0.0f;
					phase = PHASE_NONE;
					// The renderer is disabled at the end of the fade-out, and the phase returns
					// to none so updates do nothing.
					SetVisibility(false);
				}
				else
				{
					Color32 col = desiredcolor;
					col.a = (byte)(desiredcolor.a * (fadeouttime - Timer) / fadeouttime);
					gameObject.GetComponent<SpriteRenderer>().color = col;
				}
				break;
		}
    }
    public void SetColor(Color32 color)
    {
        gameObject.GetComponent<SpriteRenderer>().color = color;
    }
    public void SetVisibility(bool visibility)
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = visibility;
    }

    private int phase;
    private float Timer;
    private float fadeintime;
    private float fadeouttime;
    private Color32 desiredcolor;
}
