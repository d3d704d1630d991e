/*
 * Shows the end screen: Load plays a sound and opens window 18. Close is reached by the OK button,
 * or by Escape, Return, D or Space while OK is active; it opens window 1 and hands QuitToMainMenu
 * to the map event system with black as the colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingWindow : MonoBehaviour {
	public GameObject Ptr_MapEngine;
	public GameObject OK_Btn;
	
	public void Load()
	{
		
		Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(44);
		Ptr_MapEngine.GetComponent<MapEngine>().OpenWindow(18);
	}
	
	void Update () {
		if(!OK_Btn.activeSelf) return;
		
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.Space))
		{
			Close();
			return;
		}
	}
	
	public void Close()
	{
		Ptr_MapEngine.GetComponent<MapEngine>().Sound.Play(12);
		Ptr_MapEngine.GetComponent<MapEngine>().OpenWindow(1);
		Ptr_MapEngine.GetComponent<MapEngine>().MapEventSystemObj.GetComponent<MapEventSystem>().FinFunctionFout(new Color(0, 0, 0), new MapEventClass.Ptr_Func(Ptr_MapEngine.GetComponent<MapEngine>().QuitToMainMenu));
	}
}
