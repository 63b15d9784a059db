/*
 * On startup, the application stores the Android ID in a static field and registers itself for GPS
 * updates with zero minimum time and distance. Each fix is then passed to the web view as
 * latitude, longitude and accuracy arguments. The provider and status callbacks do nothing.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Locations;
using Android.OS;
using static System.FormattableString;

namespace Sugar.Uzlet
{

    [Application]
    public class UzletApplication: Android.App.Application, ILocationListener
    {
        public UzletApplication(IntPtr handle, JniHandleOwnership ownership)
          : base(handle, ownership)
        {
        }

        public static string DeviceID;

        public static string GMAP_API_KEY;

        public override void OnCreate()
        {
            base.OnCreate();
            // UzletActivity.GetDeviceId reads this static, so it is set here before any activity
            // asks for it.
            DeviceID = Android.Provider.Settings.Secure.GetString(this.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
            GMAP_API_KEY = "";
            ((LocationManager)GetSystemService(LocationService)).RequestLocationUpdates(LocationManager.GpsProvider, 0, 0, this);
        }

        // ILocationListener

        public void OnLocationChanged(Android.Locations.Location location)
        {
            // Invariant formatting keeps a dot as the decimal separator whatever the device
            // locale, so 47.5 stays "47.5" rather than "47,5".
            Sugar.Web.WebView.SetArgument("latitude", Invariant($"{location.Latitude}"));
            Sugar.Web.WebView.SetArgument("longitude", Invariant($"{location.Longitude}"));
            Sugar.Web.WebView.SetArgument("accuracy", Invariant($"{location.Accuracy}"));
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }
    }
}
