// A stand-in for the Unity ad service: no ads are fetched; Show prints a line in place of one.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		private static bool initialized;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool isReady()
		{
			return initialized;
		}

		public static void Show()
		{
			Engine.Print("ad: shown");
		}
	}
}
