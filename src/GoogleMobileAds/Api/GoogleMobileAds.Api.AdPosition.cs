namespace GoogleMobileAds.Api
{
    // Public enum which maps to the corrisponding GADAdPosition constants.
    public enum AdPosition
    {
        Top,
        Bottom,
    }
}
