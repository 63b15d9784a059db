/*
 * Sets up a portrait-only launcher activity that takes its device ID from the application's static
 * field and its menu from Environment. A static constructor on Resource.Style refreshes resource
 * id values before Style is first used.
 */
using Android.App;
using Android.Content.PM;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;

namespace Sugar.Uzlet
{
    public partial class Resource
    {
        
        public partial class Style
        {
            static Style()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            Style()
            {
            }
        }
    }


    [Activity(
        ScreenOrientation = ScreenOrientation.Portrait,
        MainLauncher = true)]
    public class UzletActivity: SugarActivity
    {

        override public string GetDeviceId()
        {
            // Holds null if read before UzletApplication.OnCreate has run.
            return UzletApplication.DeviceID;
        }

        /// <summary>
        /// Gives null when Environment is null.
        /// </summary>
        protected override MenuOption[] Config => Environment?.Menu;

    }
}
