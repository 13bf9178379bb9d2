/*
 * Runs the clue-guessing game one round at a time. Init fetches a question for the static Cat and
 * SubCat, shows the first clue, places the two answer options on the buttons in random order and
 * starts a one-second timer counting down from MAX_TIME. The player may reveal two more clues, in
 * order, before choosing, and fewer clues earn more points. A right answer adds points and counts
 * toward Constants.TARGET. A wrong answer or running out of time saves the best score, resets the
 * category and zeroes the run. Every outcome shows the gameRes panel, and its reset button calls
 * Init again.
 */
using System;
using System.Linq.Expressions;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using TresPistas.Classes;
using Classes;
using Helpers;
using System.Timers;
using admobDemo.AndroidPhone.ad;

namespace TresPistasAndroid
{
    [Activity(Label = "Tres Pistas", ScreenOrientation=ScreenOrientation.Portrait, Icon="@drawable/ic_launcher")]
    public class Gameplay : Activity
    {
        /// <summary>
        /// Seconds the player has to answer each question; Init copies it into MaxTime.
        /// </summary>
        private const int MAX_TIME = 30;
        /// <summary>
        /// Body of the report email, where {0} is filled with the current question's Id.
        /// </summary>
        private const String FORMAT = "QUIERO REPORTAR LA PISTA N°: {0}\r\nMOTIVO:";
                
        /// <summary>
        /// Cat and SubCat are static and must be assigned before this activity starts, because Init
        /// reads them at once. Joined together, they also form the key passed to App.SaveRecord.
        /// </summary>
        public static String SubCat;
        public static String Cat;
        /// <summary>
        /// Counts the correct answers in the current run and is shown as Record/TARGET. Because it
        /// is static, it survives across instances of the activity, and it is zeroed only when the
        /// player loses.
        /// </summary>
        public static int Record;
        public Pregunta Actual;
        /// <summary>
        /// Seconds left in the current round; timer_Elapsed decrements it once per tick.
        /// </summary>
        int MaxTime;
        /// <summary>
        /// Clues revealed so far, from 1 to 3, which picks the points tier in btn_Click.
        /// </summary>
        int Pistas;
        /// <summary>
        /// Accumulates across consecutive correct rounds and is cleared only on a wrong answer or
        /// timeout.
        /// </summary>
        int Puntos;
        /// <summary>
        /// gameResLoad also uses these names, through ToString, as drawable names for the result
        /// image.
        /// </summary>
        public enum Res { Categoria, Correcto, Incorrecto, Tiempo }

        /// <summary>
        /// Shared by every instance and created only on the first OnCreate.
        /// </summary>
        static Random random;
        Timer Timer;

        Button opcA, opcB, txt1, txt2, txt3;
        TextView txtCat, txtTime;
        TextView txtPoints;
        Button btnHome, btnShare, btnReset;
        TextView lblWord, txtWord;
        ImageView imgWinLost;
        TextView btnCat, txtLevel;
        Button btnReport;
        LinearLayout gameRes;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Gameplay);
            if (random == null)
            {
                random = new Random(DateTime.Now.Millisecond);
            }
            opcA = FindViewById<Button>(Resource.Id.btnA);
            opcB = FindViewById<Button>(Resource.Id.btnB);
            txt1 = FindViewById<Button>(Resource.Id.txt1);
            txt2 = FindViewById<Button>(Resource.Id.txt2);
            txt3 = FindViewById<Button>(Resource.Id.txt3);
            txtCat = FindViewById<TextView>(Resource.Id.txtCat);
            txtTime = FindViewById<TextView>(Resource.Id.txtTime);
            txt2.Click += new EventHandler(btn2_Click);
            txt3.Click += new EventHandler(btn3_Click);
            opcA.Click += new EventHandler(btn_Click);
            opcB.Click += new EventHandler(btn_Click);

            btnReset = FindViewById<Button>(Resource.Id.resReset);
            btnReset.Click += new EventHandler(res_ResetClicked);
            btnHome = FindViewById<Button>(Resource.Id.resHome);            
            btnHome.Click += new EventHandler(res_HomeClicked);
            btnShare = FindViewById<Button>(Resource.Id.resShare);            
            btnShare.Click += new EventHandler(res_ShareClicked);
            lblWord = FindViewById<TextView>(Resource.Id.lblWord);
            txtWord = FindViewById<TextView>(Resource.Id.txtWord);
            txtPoints = FindViewById<TextView>(Resource.Id.txtPoints);
            btnCat = FindViewById<TextView>(Resource.Id.catImg);
            txtLevel = FindViewById<TextView>(Resource.Id.textView1);
            gameRes = FindViewById<LinearLayout>(Resource.Id.gameRes);
            imgWinLost = FindViewById<ImageView>(Resource.Id.WinLost);
            btnReport = FindViewById<Button>(Resource.Id.reportar);
            // Opens an email composer prefilled with the current question's Id. Actual is already
            // set here, because Init runs before any tap can arrive.
            btnReport.Click += (s, e) =>
            {
                SoundHelper.Play(SoundHelper.Sounds.Aceptar, false);
                Intent email = new Intent(Intent.ActionSend);
                email.PutExtra(Intent.ExtraEmail, new string[] { "soporte@juego.example" });
                email.PutExtra(Intent.ExtraSubject, "Reporte - Tres Pistas Android");
                email.PutExtra(Intent.ExtraText, String.Format(FORMAT, Actual.Id));
                email.SetType("message/rfc822");
                StartActivity(email);
            };
            Init();            
        }

        private void Init()
        {
            Actual = TresPistasCore.ObtenerPregunta(Cat, SubCat);
            MaxTime = MAX_TIME;
            RefreshInterfaz();    
            gameRes.Visibility = ViewStates.Gone;
            // Shuffles the answer buttons. For an odd draw, option 0 goes on button A; for an even
            // draw, it goes on button B. The correct answer is later matched by button text, not
            // by position.
            if (random.Next() % 2 == 1)
            {
                opcA.Text = Actual.Opciones[0];
                opcB.Text = Actual.Opciones[1];
            }
            else
            {
                opcA.Text = Actual.Opciones[1];
                opcB.Text = Actual.Opciones[0];
            }
            Pistas = 1;
            // Each round gets a fresh Timer. Every path that shows the result panel stops the
            // running one first, so only one timer ticks at a time.
            Timer = new Timer() { Interval = 1000 };
            Timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            Timer.Start();
        }

        void timer_Elapsed(object sender, EventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a worker thread, so all view changes are
            // posted to the UI thread.
            RunOnUiThread(() =>
                {
                    // Ignores ticks that arrive after the round has already ended and the panel is
                    // showing.
                    if (gameRes.Visibility != ViewStates.Visible)
                    {
                        MaxTime--;
                        txtTime.Text = MaxTime.ToString();
                        if (MaxTime == 0)
                        {
                            Timer.Stop();
                            // The best score is saved before Puntos is zeroed a few lines later;
                            // the other order would lose it.
                            if (Actual.SubCategoria.Record < Puntos)
                            {
                                Actual.SubCategoria.Record = Puntos;
                                App.SaveRecord(Cat + SubCat, Puntos);
                            }
                            gameRes.Visibility = ViewStates.Visible;
                            gameResLoad(Gameplay.Res.Tiempo, Actual.OpcionCorrecta, Puntos, Cat);
                            Puntos = 0;
                            Record = 0;
                            TresPistasCore.ResetCategoria(Cat, SubCat);
                        }
                        else
                        {
                            // Picks the clock image for the seconds left; for example, 29 seconds
                            // loads "reloj_29".
                            txtTime.SetBackgroundDrawable(ImageSourceHelper.GetDrawable(Resources, "reloj_" + MaxTime));
                        }
                    }
                });
        }

        /// <summary>
        /// Fills the result panel. Incorrecto and Tiempo reveal the correct answer and offer
        /// REINICIAR. Correcto offers SIGUIENTE. Categoria hides the reset button, since the run is
        /// complete.
        /// </summary>
        private void gameResLoad(Res res, String answer, int puntos, String cat)
        {
            imgWinLost.SetImageDrawable(ImageSourceHelper.GetDrawable(Resources, res.ToString()));            
            txtWord.Text = answer;
            if (res == Gameplay.Res.Incorrecto || res == Gameplay.Res.Tiempo)
            {
                lblWord.Visibility = ViewStates.Visible;
                txtWord.Visibility = ViewStates.Visible;
                btnReset.Text = "REINICIAR";
            }
            else
            {
                lblWord.Visibility = ViewStates.Gone;
                txtWord.Visibility = ViewStates.Gone;
                if (res == Gameplay.Res.Categoria)
                {
                    btnReset.Visibility = ViewStates.Gone;
                }
                else
                {
                    btnReset.Visibility = ViewStates.Visible;
                    btnReset.Text = "SIGUIENTE";
                }
            }
            
            txtLevel.Text = puntos.ToString();
            // A score of zero uses the badge suffix "0".
            String id = cat + "0";
            if (puntos > 0)
            {
                // Converts the score into a percentage of the maximum possible run, then into
                // tens. For example, if TARGET*MAX_POINTS were 100 and puntos were 45, pc would be
                // 45, level 4, and the id cat+"4". Scores under 10% are raised to level 1.
                var pc = (puntos * 100) / (Constants.TARGET * Constants.MAX_POINTS);
                var level = pc / 10;
                if (level < 1)
                {
                    level = 1;
                }
                id = cat + level;
            }
            btnCat.SetBackgroundDrawable(ImageSourceHelper.GetDrawable(Resources, id));            
            btnCat.Text = SubCat;
            // A full-page ad is requested after losses, timeouts and completed categories, but not
            // between correct answers.
            if (res != Gameplay.Res.Correcto)
            {
                LoadAd();
            }
        }

        private void LoadAd()
        {
            // The ad is shown only from the AdLoaded callback and only if IsLoaded still reports
            // true.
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

        private void RefreshInterfaz()
        {
            // Only the first clue starts visible. An empty Text on txt2 and txt3 marks a clue as
            // hidden, and the click handlers test for that.
            txt1.Text = Actual.Pistas[0];
            txt2.Text = "";
            txt2.SetBackgroundDrawable(ImageSourceHelper.GetDrawable(Resources, "boton_c"));
            txt3.Text = "";
            txt3.SetBackgroundDrawable(ImageSourceHelper.GetDrawable(Resources, "boton_c"));
            txtTime.Text = MaxTime.ToString();
            txtPoints.Text = "Puntos: " + Puntos;
            txtCat.Text = SubCat + " (" + Record + "/" + Constants.TARGET + ")";
        }
        public override void OnBackPressed()
        {
            // Pauses the countdown while the dialog is open. "NO" restarts it, and "SI" leaves for
            // the categories screen.
            Timer.Stop();
            AlertDialog ad = new AlertDialog.Builder(this).Create();
            ad.SetMessage("SALIR DEL NIVEL? SE PEREDERAN TODOS LOS PUNTOS!");
            ad.SetTitle("ALERTA");
            ad.SetButton("SI", (s, args) =>
            {
                SoundHelper.Play(SoundHelper.Sounds.Cancelar, false);
                NavigationHelper.Navigate(NavigationHelper.AppScreens.Categorias, this, NavigationHelper.NavigationTypes.Forward);
            });
            ad.SetButton2("NO", (s, arg) =>
                {
                    ad.Dismiss();
                    Timer.Start();
                });
            SoundHelper.Play(SoundHelper.Sounds.Alerta, false);
            ad.Show();
        }
    

      
        

        #region EVENTHANDLER

        void btn2_Click(object sender, EventArgs e)
        {
            // Reveals the second clue only once; later taps find the text non-empty and do
            // nothing.
            if (txt2.Text == "")
            {
                Pistas++;
                txt2.Text = Actual.Pistas[1];
                SoundHelper.Play(SoundHelper.Sounds.Seleccionar, false);
                txt2.SetBackgroundDrawable(ImageSourceHelper.GetDrawable(Resources, "boton_a"));
            }                        
        }

        void btn3_Click(object sender, EventArgs e)
        {
            // The third clue can be revealed only after the second, so Pistas never skips a value.
            if (txt3.Text == "" && txt2.Text != "")
            {
                Pistas++;
                txt3.Text = Actual.Pistas[2];
                SoundHelper.Play(SoundHelper.Sounds.Seleccionar, false);
                txt3.SetBackgroundDrawable(ImageSourceHelper.GetDrawable(Resources, "boton_a"));
            }
        }

        void btn_Click(object sender, EventArgs e)
        {
            // Taps after the round has ended are ignored, so an answer cannot be scored twice.
            if (gameRes.Visibility != ViewStates.Visible)
            {
                Timer.Stop();
                var btn = sender as Button;
                if (btn != null)
                {
                    var selected = btn.Text;
                    if (selected == Actual.OpcionCorrecta)
                    {
                        SoundHelper.Play(SoundHelper.Sounds.Logro, false);
                        Record++;
                        // One clue earns MAX_POINTS, two earn MID_POINTS and three earn
                        // MIN_POINTS.
                        switch (Pistas)
                        {
                            case 1:
                                Puntos += Constants.MAX_POINTS;
                                break;
                            case 2:
                                Puntos += Constants.MID_POINTS;
                                break;
                            case 3:
                                Puntos += Constants.MIN_POINTS;
                                break;
                        }

                        if (Actual.SubCategoria.Record < Puntos)
                        {
                            Actual.SubCategoria.Record = Puntos;
                            App.SaveRecord(Cat + SubCat, Puntos);
                        }

                        // Reaching TARGET correct answers completes the category.
                        if (Record == Constants.TARGET)
                        {
                            gameRes.Visibility = ViewStates.Visible;
                            gameResLoad(Gameplay.Res.Categoria, Actual.OpcionCorrecta, Puntos, Cat);
                        }
                        else
                        {
                            gameRes.Visibility = ViewStates.Visible;
                            gameResLoad(Gameplay.Res.Correcto, Actual.OpcionCorrecta, Puntos, Cat);
                        }
                    }
                    else
                    {
                        SoundHelper.Play(SoundHelper.Sounds.Error, false);
                        if (Actual.SubCategoria.Record < Puntos)
                        {
                            Actual.SubCategoria.Record = Puntos;
                            App.SaveRecord(Cat + SubCat, Puntos);
                        }
                        // Resets the category, shows the result with the score just lost, and only
                        // then zeroes the run counters.
                        TresPistasCore.ResetCategoria(Cat, SubCat);
                        gameRes.Visibility = ViewStates.Visible;
                        gameResLoad(Gameplay.Res.Incorrecto, Actual.OpcionCorrecta, Puntos, Cat);
                        Puntos = 0;
                        Record = 0;
                    }
                }
            }
        }

        void res_ShareClicked(object sender, EventArgs e)
        {
            SoundHelper.Play(SoundHelper.Sounds.Aceptar, false);
            ShareHelper.Share("Estoy Jugando a Tres Pistas para Android. Pruebala Ahora!",
                "http://juego.example", "Tres Pistas", this);
        }

        void res_HomeClicked(object sender, EventArgs e)
        {
            SoundHelper.Play(SoundHelper.Sounds.Cancelar, false);
            NavigationHelper.Navigate(NavigationHelper.AppScreens.Categorias, this, NavigationHelper.NavigationTypes.Back);
        }

        void res_ResetClicked(object sender, EventArgs e)
        {
            SoundHelper.Play(SoundHelper.Sounds.Aceptar, false);
            gameRes.Visibility = ViewStates.Gone;
            // Starts a new round. Puntos and Record carry over, unless a loss already zeroed them.
            Init();
        }
        #endregion
    }
}
