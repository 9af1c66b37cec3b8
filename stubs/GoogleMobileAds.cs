// Stand-in for the ad SDK's Unity plug-in (GoogleMobileAds.Api): no network and no ad, only the
// banner's state (loaded, shown or hidden, destroyed) for the start to print.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize ();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class BannerView
	{
		public readonly AdPosition position;
		public bool loaded, shown, destroyed;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }
		public void LoadAd (AdRequest request) { loaded = true; shown = true; }
		public void Show () { shown = true; }
		public void Hide () { shown = false; }
		public void Destroy () { destroyed = true; shown = false; }

		public override string ToString ()
		{
			return destroyed ? "destroyed" : (loaded ? "loaded, " : "not loaded, ") + (shown ? "shown" : "hidden") + " at " + position;
		}
	}
}
