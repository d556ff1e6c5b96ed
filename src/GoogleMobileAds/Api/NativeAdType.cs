namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad format types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Ad format with custom rendering.
        /// </summary>
        CustomTemplate = 0
    }    
}
