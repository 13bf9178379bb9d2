/*
 * Start screen that sends the player to the categories screen or the suggestion screen and toggles
 * music. Once its buttons are wired, it requests a full-page ad that shows itself when loaded.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Helpers;
using admobDemo.AndroidPhone.ad;

namespace TresPistasAndroid
{
    [Activity(Label = "Tres Pistas", Icon = "@drawable/ic_launcher", ScreenOrientation=ScreenOrientation.Portrait)]
    public class Main : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
                       
            SetContentView(Resource.Layout.Main); 

            FindViewById<Button>(Resource.Id.mainButton).Click += delegate
            {
                SoundHelper.Play(SoundHelper.Sounds.Aceptar, false);
                NavigationHelper.Navigate(NavigationHelper.AppScreens.Categorias, this, NavigationHelper.NavigationTypes.Forward);
            };

            FindViewById<Button>(Resource.Id.sugerir).Click += delegate
            {
                SoundHelper.Play(SoundHelper.Sounds.Aceptar, false);
                NavigationHelper.Navigate(NavigationHelper.AppScreens.Sugerir, this, NavigationHelper.NavigationTypes.Forward);
            };
            var btnMusic = FindViewById<Button>(Resource.Id.music);
            // Flips App.MusicOff and swaps the icon to match. The confirmation sound plays only
            // when music is turned back on.
            btnMusic.Click += delegate
            {
                App.MusicOff = !App.MusicOff;
                if (App.MusicOff)
                {
                    btnMusic.SetBackgroundDrawable(ImageSourceHelper.GetDrawable(Resources, "musicoff"));
                }
                else
                {
                    SoundHelper.Play(SoundHelper.Sounds.Aceptar, false);
                    btnMusic.SetBackgroundDrawable(ImageSourceHelper.GetDrawable(Resources, "musicon"));
                }
            };
            LoadAd();
            
            
        }



        /// <summary>
        /// Builds a full-page ad and attaches a listener before building the request. The ad shows
        /// only when AdLoaded fires and IsLoaded is true.
        /// </summary>
        private void LoadAd()
        {
            var FinalAd = AdWrapper.ConstructFullPageAdd(this, "YOUR_AD_UNIT_ID");
            var listen = new AdListenWrapper();
            listen.AdLoaded += () =>
            {
                if (FinalAd.IsLoaded)
                {
                    FinalAd.Show();
                }
            };
            FinalAd.AdListener = listen;
            AdWrapper.CustomBuild(FinalAd);
        }
    }
}
