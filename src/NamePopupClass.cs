/*
 * Replaces the text of the Text component on the referenced name object.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class NamePopupClass : MonoBehaviour
{
	public GameObject Ptr_Name;
	
	public void ChangeName(string n)
	{
		Ptr_Name.GetComponent<Text>().text = n;
	}
}
