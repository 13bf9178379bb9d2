/*
 * Screen that lets a player suggest a question by email. OnCreate binds the views and fills the
 * spinner with a placeholder followed by one "key->name" entry per group in
 * TresPistasCore.Preguntas. The send button shows an alert while the placeholder is still
 * selected. Otherwise it plays a sound and opens an email intent built from the selected category
 * and the five text fields.
 */
namespace TresPistas
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	using Android.App;
	using Android.Content;
	using Android.OS;
	using Android.Runtime;
	using Android.Views;
	using Android.Widget;

	using TresPistas.Classes;
	using Helpers;
	using TresPistasAndroid;

	[Activity(Label = "Sugerir")]
	public class Sugerir : Activity
	{
		/// <summary>
		/// Always the spinner's first item, so a fresh screen starts on it; btnSend_Click compares
		/// the selected text against it to detect that no category was chosen.
		/// </summary>
		const String ELEGIR = "ELEGIR CATEGORIA";
		/// <summary>
		/// Arguments fill {0} to {5} in order: selected category, clues one to three, correct
		/// answer, incorrect answer, one per CRLF-separated line.
		/// </summary>
		const String FORMAT = "CATEGORIA:{0}\r\nPISTA 1:{1}\r\nPISTA 2:{2}\r\nPISTA 3:{3}\r\nCORRECTA:{4}\r\nINCORRECTA:{5}";
		Spinner lpCat;
		EditText txt1;
		EditText txt2;
		EditText txt3;
		EditText txtA;
		EditText txtB;
		Button btnSend;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			
			SetContentView(Resource.Layout.Sugerir);

			lpCat = FindViewById<Spinner>(Resource.Id.lpCategoria);
			txt1 = FindViewById<EditText>(Resource.Id.txtP1);
			txt2 = FindViewById<EditText>(Resource.Id.txtP2);
			txt3 = FindViewById<EditText>(Resource.Id.txtP3);
			txtA = FindViewById<EditText>(Resource.Id.txtA);
			txtB = FindViewById<EditText>(Resource.Id.txtB);
			btnSend = FindViewById<Button>(Resource.Id.btnEnviar);
			btnSend.Click += btnSend_Click;

			this.CargarCategorias();
		}
		
		private void CargarCategorias()
		{
			List<String> categorias = new List<String>();
			
			categorias.Add(ELEGIR);
			
			foreach (String key in TresPistasCore.Preguntas.Keys) {
				// Grouping by Name yields one spinner entry per distinct name under each key, e.g.
				// key K with names X, X, Y adds "K->X" and "K->Y".
				var groupByCat = TresPistasCore.Preguntas[key].GroupBy(x => x.Name);
				
				foreach (var q in groupByCat) {
					categorias.Add(key + "->" + q.Key);
				}
			}
			
			ArrayAdapter<String> adapter = new ArrayAdapter<string>(this, Android.
			                                                        Resource.Layout.SimpleSpinnerItem, categorias);
			lpCat.Adapter = adapter;
		}

		void btnSend_Click(object sender, EventArgs e)
		{
			if (lpCat.SelectedItem.ToString() != ELEGIR) {
				SoundHelper.Play(SoundHelper.Sounds.Aceptar, false);
				var email = new Intent(Android.Content.Intent.ActionSend);
				email.PutExtra(Android.Content.Intent.ExtraEmail, new String[] { "feedback@mail.example" });
				email.PutExtra(Android.Content.Intent.ExtraSubject, "Sugerencia - Tres Pistas Android");
				email.PutExtra(Android.Content.Intent.ExtraText, String.Format(FORMAT,
				                                                               lpCat.SelectedItem,
				                                                               txt1.Text, txt2.Text, txt3.Text, txtA.Text, txtB.Text));
				//need this to prompts email client only
				email.SetType("message/rfc822");
				StartActivity(email);
			} else {
				var alert = new AlertDialog.Builder(this).Create();
				alert.SetMessage("Debes Elegir la Categoría!");
				alert.Show();
			}
		}
	}
}
