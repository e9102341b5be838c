// Stand-in for the AdMob plug-in (GoogleMobileAds.Api): ads load only when the phone is online and
// raise their events; showing or hiding one prints `ad: ...`, and an interstitial closes at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId)
		{
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize { name = "Banner" };

		public static readonly AdSize MediumRectangle = new AdSize { name = "MediumRectangle" };

		internal string name;
	}

	public enum AdPosition
	{
		Bottom,
		BottomLeft
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;

		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private readonly AdSize size;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.size = size;
		}

		public void LoadAd(AdRequest request)
		{
			// Offline, nothing is raised at all, where the plug-in would report a failed load.
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				this.OnAdLoaded?.Invoke(this, EventArgs.Empty);
			}
		}

		public void Show()
		{
			Console.WriteLine("ad: banner " + this.size.name + " shown");
		}

		public void Hide()
		{
			Console.WriteLine("ad: banner " + this.size.name + " hidden");
		}

		public void Destroy()
		{
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				this.loaded = true;
				this.OnAdLoaded?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool IsLoaded()
		{
			return this.loaded;
		}

		/// <summary>
		/// The ad closes at once and raises OnAdClosed; a real interstitial closes only when the
		/// player dismisses it.
		/// </summary>
		public void Show()
		{
			if (this.loaded)
			{
				this.loaded = false;
				Console.WriteLine("ad: interstitial");
				this.OnAdClosed?.Invoke(this, EventArgs.Empty);
			}
		}

		public void Destroy()
		{
			this.loaded = false;
		}
	}
}
