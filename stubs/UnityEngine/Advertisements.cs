// Stand-in for Unity's ad service (UnityEngine.Advertisements). No ad plays here: Show takes the
// game's focus, as a full-screen ad does, reports the ad as finished and gives the focus back.
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool isReady(string zone)
		{
			return initialized;
		}

		public static void Show(string zone, ShowOptions options)
		{
			Host.Focus(false);
			options.resultCallback(ShowResult.Finished);
			Host.Focus(true);
		}
	}
}
