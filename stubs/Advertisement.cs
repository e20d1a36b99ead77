// Stand-in for Unity Ads: an advert is always ready; showing one logs its placement and counts it.
namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static int shown;

		public static bool IsReady () {
			return true;
		}

		public static void Show (string placement) {
			shown++;
			Debug.Log("Advert: " + placement);
		}
	}
}
