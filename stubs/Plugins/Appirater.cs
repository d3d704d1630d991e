// Stand-in for the app-rating prompt plug-in (mobile builds only; the game uses it only under
// UNITY_ANDROID / UNITY_IPHONE). It keeps the settings it is given and never prompts.
namespace Appirater_Android
{
	public static class AppiraterAndroid
	{
		public static string _AppId;
		public static int _DaysUntilPrompt;
		public static int _UsesUntilPrompt;
		public static int _SignificantEventsUntilPrompt;
		public static int _TimeBeforeReminding;
		public static bool _Debug;
		public static void Init() { }
	}
}

namespace Appirater_iOS
{
	public static class AppiraterIOS
	{
		public static string _AppId;
		public static int _DaysUntilPrompt;
		public static int _UsesUntilPrompt;
		public static int _SignificantEventsUntilPrompt;
		public static int _TimeBeforeReminding;
		public static bool _Debug;
		public static void Init() { }
	}
}
