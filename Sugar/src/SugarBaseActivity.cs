using Android.OS;
using AndroidX.AppCompat.App;

namespace Sugar
{
    /// <summary>
    /// Hands the device id to the pages as the "deviceId" web argument once the activity is created.
    /// </summary>
    public abstract class SugarBaseActivity : AppCompatActivity
    {
        public abstract string GetDeviceId();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Sugar.Web.WebView.SetArgument("deviceId", GetDeviceId());
        }
    }
}
