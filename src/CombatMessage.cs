/*
 * Repeatedly fades a UI Text in and out, each half-cycle taking speed seconds, and SetMessage sets
 * its text and colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatMessage : MonoBehaviour
{
    private float timer;
    /// <summary>
    /// 0 fades in and 1 fades out; any other value leaves alpha unchanged.
    /// </summary>
    private int phase;
    private float speed = 0.5f; // seconds

    // Input message of trigger
    public void SetMessage(string message, Color c) {
        gameObject.GetComponent<Text>().text = message;
        gameObject.GetComponent<Text>().color = c;
    }

    // Update is called once per frame
    void Update() {
        timer += Time.deltaTime;
        switch(phase){
            case 0: // fade in
            float percent = timer / speed;
            Color c = gameObject.GetComponent<Text>().color;
            // With speed 0.5, timer 0.25 gives alpha 0.5.
            c.a = percent;
            gameObject.GetComponent<Text>().color = c;
            if (timer >= speed){
                // Resetting timer makes the next phase start from zero alpha progress.
                timer = 0;
                phase = 1;
            }
            break;
            case 1: // fade out
            percent = 1-(timer / speed);
            c = gameObject.GetComponent<Text>().color;
            c.a = percent;
            gameObject.GetComponent<Text>().color = c;
            if (timer >= speed){
                timer = 0;
                phase = 0;
            }
            break;
            default:
            break;
        }
    
    }
}
