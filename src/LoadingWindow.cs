/*
 * Shows loading progress; SetSliderPercent divides by 100, so 45 becomes 0.45.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingWindow : MonoBehaviour
{
   public Slider slider;

   public void SetSliderPercent(float percent)
   {
      slider.value = percent / 100;
   }
}
