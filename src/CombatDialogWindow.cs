using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The speech box of a battle; the LOAD_CHAT combat event shows one line in it.
/// </summary>
public class CombatDialogWindow : MonoBehaviour
{
	public GameObject Ptr_Text;

	public void Load(string text)
	{
		Ptr_Text.GetComponent<Text>().text = text;
		gameObject.SetActive(true);
	}
}
