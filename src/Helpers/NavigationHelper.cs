/*
 * Starts the app's screens from an enum and opens web addresses in an outside app. Navigate maps
 * AppScreens to an activity type, falling back to Main for any unmatched value. It launches that
 * activity with ClearTop, so an existing instance in the back stack comes to the front and the
 * activities above it are closed.
 */
using System;
using Android.App;
using Android.Content;
using TresPistasAndroid;

namespace Helpers
{
    public class NavigationHelper
    {

        public static void Navigate(AppScreens ScreenTo, Activity Page, NavigationTypes NavType)
        {

            Intent toGoScreen = new Intent(Page, GetScreenType(ScreenTo));

            toGoScreen.AddFlags(ActivityFlags.ClearTop);

            Page.StartActivity(toGoScreen);
        }

        public enum AppScreens
        {
            Gameplay,
            MainPage,
            Categorias,
            Sugerir,
        }

        public enum NavigationTypes
        {
            Forward, Back
        }

        private static Type GetScreenType(AppScreens ScreenTo)
        {
            switch(ScreenTo)
            {
                case AppScreens.MainPage:
                    return typeof(Main);
                case AppScreens.Gameplay:
                    return typeof(Gameplay);
                case AppScreens.Categorias:
                    return typeof(Categorias);
                case AppScreens.Sugerir:
                    return typeof(TresPistas.Sugerir);
                default:
                    return typeof(Main);
            }
        }

        internal static void Navigate(string webUrl, Activity Page)
        {
            // ActionView with the parsed Uri lets the system choose an app that can show the
            // address, such as a browser.
            Android.Net.Uri uri = Android.Net.Uri.Parse(webUrl);

            Intent intent = new Intent(Intent.ActionView, uri);
            Page.StartActivity(intent);
        }
    }

}
