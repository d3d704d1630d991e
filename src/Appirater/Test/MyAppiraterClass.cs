using UnityEngine;
using Appirater_iOS;
using Appirater_Android;

namespace Appirater.Test
{
	public class MyAppiraterClass : MonoBehaviour
	{
		public string AppId;
		public int DaysUntilPrompt;
		public int UsesUntilPrompt;
		public int SignificantEventsUntilPrompt;
		public int TimeBeforeReminding;
		public bool Debug = false;
		
		public void Init ()
		{
			if (!Application.isEditor) 
			{
#if UNITY_ANDROID || UNITY_IPHONE
				InitAppirater();
#endif
			}
		}
		
		#region Appirater

		private void InitAppirater() {
#if UNITY_ANDROID
			AppiraterAndroid._AppId = AppId;
			AppiraterAndroid._DaysUntilPrompt = DaysUntilPrompt;
			AppiraterAndroid._UsesUntilPrompt = UsesUntilPrompt;
			AppiraterAndroid._SignificantEventsUntilPrompt = SignificantEventsUntilPrompt;
			AppiraterAndroid._TimeBeforeReminding = TimeBeforeReminding;
			AppiraterAndroid._Debug = Debug;
			AppiraterAndroid.Init();
#elif UNITY_IPHONE
			AppiraterIOS._AppId = AppId;
			AppiraterIOS._DaysUntilPrompt = DaysUntilPrompt;
			AppiraterIOS._UsesUntilPrompt = UsesUntilPrompt;
			AppiraterIOS._SignificantEventsUntilPrompt = SignificantEventsUntilPrompt;
			AppiraterIOS._TimeBeforeReminding = TimeBeforeReminding;
			AppiraterIOS._Debug = Debug;
			AppiraterIOS.Init();
#endif
		}

		#endregion

	}
}
