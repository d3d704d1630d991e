/*
 * Blinks a sprite by toggling its SpriteRenderer's enabled flag. Flash stores the color and
 * intervals, then each UpdateFlashLayer call with elapsed time alternates between a hidden wait
 * interval and a visible stay interval until the total time runs out.
 */
using UnityEngine;

public class FlashLayerClass : MonoBehaviour
{
	//STATES
	const int PHASE_NONE = 0;
	const int PHASE_WAIT = 1;
	const int PHASE_STAY = 2;
	/// <summary>
	/// Holds one of the PHASE_ constants; NONE makes updates do nothing.
	/// </summary>
	int phase = 0;

	float Total_Timer = 0;
	float Timer = 0;

	//Screen Flash
	float totaltime;
	float waittime;
	float durationtime;

	public void Flash(float wait, float duration, float total, Color32 color)
{
    Total_Timer = 0;
    Timer = 0;     
    phase = PHASE_STAY;

    waittime = wait;
    durationtime = duration;
    totaltime = total;
    SetColor(new Color32(color.r, color.g, color.b, color.a));
    SetVisibility(false);
}

public void UpdateFlashLayer(float time)
{
	if( phase == PHASE_NONE )
		return;

	//If total phase is done
	Total_Timer += time;
	// Once the total is reached the phase becomes NONE, so the switch below matches no case this
	// call and later calls return early.
	if( Total_Timer >= totaltime )
	{
		phase = PHASE_NONE;
		SetVisibility(false);
	}

	switch(phase)
	{
		case PHASE_WAIT:
			Timer += time;
			if( Timer >= waittime )
			{
				Timer = 0;
				phase = PHASE_STAY;
				SetVisibility(true);
			}
			break;
		case PHASE_STAY:
			Timer += time;
			if( Timer >= durationtime )
			{
				Timer = 0;
				phase = PHASE_WAIT;
				SetVisibility(false);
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

}
