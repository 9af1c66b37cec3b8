namespace GoogleMobileAds.Api
{
    // Enum for supported genders for GoogleMobileAds.Api.AdRequest.
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }
}
