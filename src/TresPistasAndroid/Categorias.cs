/*
 * Shows the category picker. OnCreate walks the layout recursively and treats every button with a
 * Tag as a subcategory, the tag giving its category and the text its name. Each such button gets a
 * background image chosen from its saved record. Its click handler resets that subcategory's
 * questions, sets Gameplay's static Cat, SubCat and Record, plays a sound and opens Gameplay. The
 * same walk counts subcategories and sums their records, and OnCreate turns these into the home
 * button's overall progress image.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Classes;
using Helpers;

using TresPistas.Classes;

namespace TresPistasAndroid
{
    [Activity(Label = "Tres Pistas", MainLauncher = false, Icon = "@drawable/ic_launcher",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class Categorias : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.Categorias);

            // This must run before the totals below, because it fills CATS and tot.
            SetEvent(FindViewById<LinearLayout>(Resource.Id.LL));

            var btnCategoryHome = FindViewById<Button>(Resource.Id.btnCategoryHome);

            var totalPoints = 0;
            try
            {
                var total = "total0";
                // Full marks for the screen are TARGET × MAX_POINTS per subcategory, for example
                // 15 × 100 = 1500 each, or 6000 for 4 subcategories. With no tagged buttons CATS
                // is 0, the division below throws, and the catch reports it.
                totalPoints = Constants.TARGET * CATS * Constants.MAX_POINTS;
                var percentTotal = tot * 100 / totalPoints;
                // This turns the percent into a step from 0 to 10: a tot of 1800 out of 6000 is
                // 30%, which gives step 3 and the image "total3".
                var rec = percentTotal / 10;
                if(rec < 1) rec = 0;
                // Capped at 10 in case the records add up to more than the full total.
                if(rec > 10) rec = 10;

                total = "total" + rec;
                // A missing drawable gives id 0, the lookup throws, and the catch handles it.
                btnCategoryHome.SetBackgroundDrawable(this.Resources.GetDrawable(total.ToLower()));
            }
            catch (Exception e)
            {
                // On any failure the home button shows the values used in the calculation and a
                // dialog shows the exception.
                btnCategoryHome.Text = "ERROR |tot:" + tot + "-CATS:" + CATS + "-totalPoints:" + totalPoints;
                AlertDialog alert = new AlertDialog.Builder(this).Create();
                alert.SetMessage(e.ToString());
                alert.Show();
            }
        }

        /// <summary>
        /// Running sums filled by SetEvent: tot adds each record above 0, and CATS counts every
        /// tagged button.
        /// </summary>
        int tot = 0;
        int CATS = 0;
        private void SetEvent(LinearLayout linearLayout)
        {
            for (int i = 0; i < linearLayout.ChildCount; i++)
            {
                var v = linearLayout.GetChildAt(i);
                if (v is Button)
                {
                    
                    {
                        var btn = v as Button;
                        if (btn.Tag != null)
                        {
                            // Tag and text are upper-cased to match the keys built by LoadWords;
                            // an unknown category or subcategory throws here.
                            string cat = btn.Tag.ToString().ToUpper();
                            string subcat1 = btn.Text.ToUpper();

                            // With no record above 0, the button shows the category's step-0
                            // image.
                            string catToAsset = cat + "0";

                            CATS++;
                            if (TresPistasCore.Preguntas[cat].First(a => a.Name == subcat1).Record > 0)
                            {
                                int record = TresPistasCore.Preguntas[cat].First(a => a.Name == subcat1).Record;
                                tot += record;
                                // The record as a share of one subcategory's full marks: 600 out
                                // of 1500 is 40%, which gives step 4.
                                int PercentCat = record * 100 / (Constants.TARGET * Constants.MAX_POINTS); //Percent
                                int RecIndex = PercentCat / 10;
                                // Any positive record shows at least step 1, setting it apart from
                                // the unplayed image; 100 gives 6%, then 0, which is raised to 1.
                                if (RecIndex < 1) RecIndex = 1;
                                if (RecIndex > 10) RecIndex = 10;

                                catToAsset = cat + RecIndex;
                            }
                                                        

                            // The lookup lowercases the name and strips ".png", so "CAT3.png"
                            // loads drawable cat3.
                            btn.SetBackgroundDrawable(Resources.GetDrawable(catToAsset.ToLower() + ".png"));

                            btn.Click += (object y, EventArgs b) => {
                                string c = btn.Tag.ToString().ToUpper();
                                string subcat = btn.Text.ToUpper();
                                // The handler checks the subcategory again at click time, so a
                                // button whose subcategory is missing does nothing.
                                if (TresPistasCore.Preguntas.ContainsKey(c) && TresPistasCore.Preguntas[c].Where(a => a.Name == subcat).Count() > 0)
                                {
                                    Gameplay.Cat = c;
                                    Gameplay.SubCat = subcat;
                                    // Gameplay reads these statics, so they are set before
                                    // navigating; each round starts with Record at 0.
                                    Gameplay.Record = 0;
                                    // Clears the answered marks so the new round can draw from
                                    // every question.
                                    TresPistasCore.ResetCategoria(c, subcat);
                                    SoundHelper.Play(SoundHelper.Sounds.Aceptar);
                                    NavigationHelper.Navigate(NavigationHelper.AppScreens.Gameplay, this, NavigationHelper.NavigationTypes.Forward);
                                }
                            };
                        }
                    }
                }
                // Nested layouts are searched recursively, so buttons at any depth are found;
                // other view types are skipped.
                if (v is LinearLayout)
                {
                    SetEvent(v as LinearLayout);
                }
            }
        }
    }
}
