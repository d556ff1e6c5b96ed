namespace GoogleMobileAds.Api
{
    // Gender of the user for the purposes of ad targeting.
    public enum Gender
    {
        // Gender unknown.
        Unknown = 0,
        // Gender male.
        Male = 1,
        // Gender female.
        Female = 2
    }
}
