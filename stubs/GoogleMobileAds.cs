// Stand-in for the Google Mobile Ads service: ads load at once and showing one prints it; a
// rewarded video raises its rewarded then closed events and is not loaded again until LoadAd.
// A plain replacement written for this project from its calls.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static AdSize Banner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
		public void LoadAd(AdRequest request) { }
		public void Show() { Console.WriteLine("(banner ad)"); }
		public void Hide() { }
	}

	public class InterstitialAd
	{
		bool loaded;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("(interstitial ad)");
		}
	}

	public class Reward : EventArgs { }

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance;
		bool loaded;
		public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }
		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("(rewarded video ad)");
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
