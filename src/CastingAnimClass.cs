using UnityEngine;

public class CastingAnimClass : MonoBehaviour
{	
	float Timer;
	float duration; 

	// Use this for initialization
	void Start ()
	{
        // The effect removes itself after a quarter of a second.
        duration = 0.25f;
        Timer = 0.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
        Timer += Time.deltaTime;

        if (Timer >= duration)
            Destroy(gameObject);
	}
}
