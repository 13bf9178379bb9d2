/*
 * Launcher screen that shows the splash layout in portrait and initializes the shared App state
 * with this activity and its assets. After a 500 ms delay it navigates forward to the main page.
 * NoHistory keeps it off the back stack.
 */
namespace Ixrovia.Android
{
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.OS;

    using Helpers;
    using TresPistas.Classes;
    
    using TresPistasAndroid;

    [Activity(
        Label = "Tres Pistas",
        Icon = "@drawable/ic_launcher",
        MainLauncher = true,
        ScreenOrientation = ScreenOrientation.Portrait,
        NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            App.Initialize(this, this.Assets);
			
			SetContentView(Resource.Layout.Splash);
            new Handler().PostDelayed(() => NavigationHelper.Navigate(NavigationHelper.AppScreens.MainPage, this, NavigationHelper.NavigationTypes.Forward), 500);
        }
    }
}
