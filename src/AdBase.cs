/*
 * Shared callback delegate types, plus two lazily created singletons that wrap Google Mobile Ads.
 * The first read of AdBanner.Ins builds a bottom banner and starts loading it. AdInterstitial does
 * nothing until RequestInterstitial creates and loads an ad. ShowInterstitial then shows that ad
 * only once it has finished loading.
 */
using UnityEngine;
using GoogleMobileAds.Api;

//----共通プロトタイプ
public delegate void TwoIntDelegate(int n1, int n2);
public delegate void ThreeIntDelegate(int n1, int n2, int n3);
public delegate void StrDubDelegate(string s1, double n1);
public delegate void OneIntDelegate(int n1);
public delegate void OneStrDelegate(string s1);
public delegate void BoolDelegate(bool b1);
public delegate void VoidDelegate();

/// <summary>
/// The bottom banner, made and loaded on first use.
/// </summary>
public class AdBanner
{
	static private AdBanner FIns;
	static public AdBanner Ins
	{
		get
		{
			if(FIns == null)
			{
				FIns = new AdBanner();
			}
			return FIns;
		}
	}

	private BannerView FBanner;

	public AdBanner()
	{
		FBanner = new BannerView("Banner", AdSize.Banner, AdPosition.Bottom);
		FBanner.LoadAd(new AdRequest());
	}

	public void ShowBanner()
	{
		FBanner.Show();
	}

	public void HideBanner()
	{
		FBanner.Hide();
	}
}

/// <summary>
/// A full-screen ad: requested before a battle, shown when it is left.
/// </summary>
public class AdInterstitial
{
	static private AdInterstitial FIns;
	static public AdInterstitial Ins
	{
		get
		{
			if(FIns == null)
			{
				FIns = new AdInterstitial();
			}
			return FIns;
		}
	}

	private InterstitialAd FAd;

	public void RequestInterstitial()
	{
		// Each call replaces FAd with a new ad and starts its load, so ShowInterstitial only ever
		// sees the most recent request.
		FAd = new InterstitialAd("Interstitial");
		FAd.LoadAd(new AdRequest());
	}

	public void ShowInterstitial()
	{
		// Before any request, or while the ad is still loading, nothing is shown and the call
		// returns quietly.
		if(FAd != null && FAd.IsLoaded())
		{
			FAd.Show();
		}
	}
}
