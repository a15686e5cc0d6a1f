// Stand-ins for the ad and billing plug-ins (not the real SDKs), as README.md lists: no network, and
// billing always answers unpaid.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool Ready = true;
		public static ShowResult Result = ShowResult.Finished;

		public static bool IsReady (string placementId) { return Ready; }

		/// <summary>
		/// The result callback runs at once inside Show. With the real Unity Ads SDK it runs later,
		/// when the ad closes.
		/// </summary>
		public static void Show (string placementId, ShowOptions options)
		{
			Debug.Log ("Unity Ads " + placementId + ": " + Result);
			options.resultCallback (Result);
		}
	}
}

namespace UnityEngine.AppAdvisory
{
	public static class AppAdvisoryStandIn { }
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation GameLoopEnd = new CBLocation ();
	}

	public static class Chartboost
	{
		public static bool hasInterstitial (CBLocation location) { return false; }
		public static void showInterstitial (CBLocation location) { }
		public static void cacheInterstitial (CBLocation location) { }
	}
}

public static class Vungle
{
	public static bool Available = true;

	/// <summary>Raised when an ad closes; true when it was watched to the end.</summary>
	public static event Action<bool> onAdFinishedEvent;

	public static bool isAdvertAvailable () { return Available; }

	public static void playAd (bool incentivized, string user, int orientation)
	{
		Debug.Log ("Vungle ad played");
		Engine.later.Add (() => onAdFinishedEvent?.Invoke (true));
	}
}

public static class AppLovin
{
	public static bool HasPreloadedInterstitial () { return false; }
	public static void ShowInterstitial () { }
	public static void PreloadInterstitial () { }
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public void ShowInterstitial () { Debug.Log ("AdMob interstitial shown"); }
}

public class InAppBtn : MonoBehaviour
{
	public void PurchaseCall (string sku) { Debug.Log ("Billing request " + sku + ": not paid, nothing granted"); }
}
