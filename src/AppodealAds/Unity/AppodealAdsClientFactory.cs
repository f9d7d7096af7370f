/*
 * Supplies the ads client interface, always backed by the Android implementation, with no platform
 * check.
 */
namespace AppodealAds.Unity
{
    using Android;
    using Common;

    internal class AppodealAdsClientFactory
    {
        internal static IAppodealAdsClient GetAppodealAdsClient()
        {
            return new AndroidAppodealClient();
        }
    }
}
