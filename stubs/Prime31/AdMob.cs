// Stand-in for Prime31's AdMob plug-in: prints the banner a phone would show; no ad network answers here.
using System;
using UnityEngine;

namespace Prime31
{
	public enum AdMobBanner
	{
		SmartBanner,
		SmartBannerPortrait
	}

	public enum AdMobLocation
	{
		BottomCenter
	}

	public static class AdMob
	{
		public static event Action<string> failedToReceiveAdEvent;

		public static void setTestDevices(string[] testDevices)
		{
			Debug.Log("[AdMob] test devices: " + string.Join(", ", testDevices));
		}

		public static void createBanner(string phoneAdUnitId, string tabletAdUnitId, AdMobBanner type, AdMobLocation placement)
		{
			Debug.Log("[AdMob] banner shown: " + type + " at " + placement);
			Engine.NextFrame(() => failedToReceiveAdEvent?.Invoke("no ad network answers here"));
		}

		public static void destroyBanner()
		{
			Debug.Log("[AdMob] banner removed");
		}
	}
}
