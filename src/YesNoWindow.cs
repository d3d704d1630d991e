/*
 * Shows a yes/no prompt and calls whichever of the two callbacks given to Load matches the answer.
 * The answer can come from the buttons or from keys. The window hides itself before the callback,
 * so a callback that opens this window again is not undone.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoWindow : MonoBehaviour
{
	public delegate void Ptr_AnswerFunc();

	public GameObject Ptr_MapEngineObj;

	public GameObject Ptr_Text;

	public GameObject Yes_Btn;

	public GameObject No_Btn;

	private Ptr_AnswerFunc Ptr_YesFunc;

	private Ptr_AnswerFunc Ptr_NoFunc;

	public void Load(string text, Ptr_AnswerFunc YesFunc, Ptr_AnswerFunc NoFunc)
	{
		this.Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(this.Ptr_MapEngineObj.GetComponent<MapEngine>().Window_YesNo, true, true);
		this.Ptr_Text.GetComponent<Text>().text = text;
		Ptr_YesFunc = YesFunc;
		Ptr_NoFunc = NoFunc;
	}

	/// <summary>
	/// Keys count only while the No button is active and interactable. No is checked first, so it
	/// wins if both key groups are pressed in the same frame.
	/// </summary>
	private void Update()
	{
		if (!this.No_Btn.activeSelf || !this.No_Btn.GetComponent<Button>().enabled)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.N) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
		{
			No();
		}
		else if (Input.GetKeyDown(KeyCode.Y) || Input.GetKeyDown(KeyCode.Return))
		{
			Yes();
		}
	}

	public void Yes()
	{
		this.Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(this.Ptr_MapEngineObj.GetComponent<MapEngine>().Window_YesNo, false, false);
		this.Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		Ptr_YesFunc();
	}

	public void No()
	{
		this.Ptr_MapEngineObj.GetComponent<MapEngine>().SetWindowEnabled(this.Ptr_MapEngineObj.GetComponent<MapEngine>().Window_YesNo, false, false);
		this.Ptr_MapEngineObj.GetComponent<MapEngine>().Sound.Play(12);
		Ptr_NoFunc();
	}
}
