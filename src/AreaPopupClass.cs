/*
 * Fills a popup's range and area labels, hiding each label whose count is zero or negative and
 * appending a suffix to each shown number.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class AreaPopupClass : MonoBehaviour {

	public GameObject Ptr_Area;
	public GameObject Ptr_Range;
	
	public void SetInfo(int range, int area)
	{
		// Both are hidden first, so a label from an earlier call does not stay visible.
		Ptr_Area.SetActive(false);
		Ptr_Range.SetActive(false);
		if (area > 0)
		{
			Ptr_Area.SetActive(true);
			Ptr_Area.GetComponent<Text>().text = area.ToString()+"区域";
		}
		if (range > 0)
		{
			Ptr_Range.SetActive(true);
			Ptr_Range.GetComponent<Text>().text = range.ToString()+"范围";
		}
	}
}
