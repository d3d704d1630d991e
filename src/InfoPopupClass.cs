/*
 * Fills a popup's hex, ally and enemy count labels, hiding all three first so that only labels
 * with a positive count are shown, each number followed by its suffix.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class InfoPopupClass : MonoBehaviour {

	public GameObject Ptr_Allies;
	public GameObject Ptr_Enemies;
	public GameObject Ptr_Hexes;
	
	public void SetInfo(int hexes, int allies, int enemies)
	{
		Ptr_Allies.SetActive(false);
		Ptr_Enemies.SetActive(false);
		Ptr_Hexes.SetActive(false);
		// A zero or negative count leaves the label hidden.
		if (hexes > 0)
		{
			Ptr_Hexes.SetActive(true);
			Ptr_Hexes.GetComponent<Text>().text = hexes.ToString()+"格子";
		}
		if (allies > 0)
		{
			Ptr_Allies.SetActive(true);
			Ptr_Allies.GetComponent<Text>().text = allies.ToString()+"友军";
		}
		if (enemies > 0)
		{
			Ptr_Enemies.SetActive(true);
			Ptr_Enemies.GetComponent<Text>().text = enemies.ToString()+"敌军";
		}
	}
}
