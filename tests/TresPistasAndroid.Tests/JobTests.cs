using System.IO;
using System.Linq;
using Android.Views;
using Android.Widget;
using TresPistas;
using Xunit;

namespace TresPistasAndroid.Tests
{
	/// <summary>
	/// One test a job of the app, played from its launcher activity.
	/// </summary>
	public class JobTests
	{
		/// <summary>
		/// This is the event InterstitialAd.Show records for the app's ad unit, so counting it
		/// tells how many interstitials the app showed.
		/// </summary>
		const string Ad = "ad shown: YOUR_AD_UNIT_ID";

		[Fact]
		public void StartShowsTheMenuWithItsAdAndLeavesNoSplash()
		{
			var phone = Player.Start();

			Assert.IsType<Main>(phone.Top);
			// A single activity on the stack shows that nothing stayed under Main. Back on Main
			// then finishes the last activity and leaves Top null.
			Assert.Single(phone.Stack);
			Assert.Contains(Ad, phone.Events);
			phone.Top.OnBackPressed();
			Assert.Null(phone.Top);
		}

		[Fact]
		public void PlayOpensTheSubcategoriesWithTheirLevelImages()
		{
			var phone = Player.Start();
			phone.Tap(Resource.Id.mainButton);

			Assert.IsType<Categorias>(phone.Top);
			// Each subcategory button pairs its name with a level image named after its category
			// (ciencia or geografia, as in the Sugerir list) and a level number. With no saved
			// score every level is 0.
			Assert.Equal(new[] { "ANIMALES:ciencia0", "ESPACIO:ciencia0", "CAPITALES:geografia0", "RÍOS:geografia0" },
				phone.Subcategories().Select(b => b.Text + ":" + b.Background.Name));
			Assert.Equal("total0", phone.Image(Resource.Id.btnCategoryHome));
		}

		[Fact]
		public void MusicButtonMutesAndRestoresTheSounds()
		{
			var phone = Player.Start();
			phone.Tap(Resource.Id.music);
			Assert.Equal("musicoff", phone.Image(Resource.Id.music));
			phone.Tap(Resource.Id.mainButton);
			phone.Top.OnBackPressed();
			// With music off, opening and leaving the categories plays no sound. Turning it back
			// on plays aceptado as the last event.
			Assert.DoesNotContain(phone.Events, e => e.StartsWith("sound:"));

			phone.Tap(Resource.Id.music);
			Assert.Equal("musicon", phone.Image(Resource.Id.music));
			Assert.Equal("sound: aceptado", phone.Events.Last());
		}

		[Fact]
		public void ARoundScoresByTheCluesShown()
		{
			var phone = Player.Start();
			phone.Tap(Resource.Id.mainButton);
			phone.TapSubcategory("ANIMALES");
			var question = phone.Round().Actual;

			Assert.Equal(question.Pistas[0], phone.Text(Resource.Id.txt1));
			Assert.Equal(question.Opciones.OrderBy(o => o), new[] { phone.Text(Resource.Id.btnA), phone.Text(Resource.Id.btnB) }.OrderBy(o => o));
			Assert.Equal("30", phone.Text(Resource.Id.txtTime));
			Assert.Equal("ANIMALES (0/15)", phone.Text(Resource.Id.txtCat));
			// Clues open in order: with only the first shown, a tap on the third leaves it empty.
			phone.Tap(Resource.Id.txt3);
			Assert.Equal("", phone.Text(Resource.Id.txt3));

			phone.Answer(right: true);
			Assert.Equal(ViewStates.Visible, phone.View<View>(Resource.Id.gameRes).Visibility);
			Assert.Equal("correcto", phone.Image(Resource.Id.WinLost));
			Assert.Equal("SIGUIENTE", phone.Text(Resource.Id.resReset));
			// A right pick scores by the clues shown: one clue gives 100, two add 50 (150), three
			// add 10 (160).
			Assert.Equal("100", phone.Text(Resource.Id.textView1));

			phone.Tap(Resource.Id.resReset);
			Assert.Equal("ANIMALES (1/15)", phone.Text(Resource.Id.txtCat));
			// SIGUIENTE moves to another question of the same subcategory and the counter to 1/15.
			Assert.NotEqual(question.Id, phone.Round().Actual.Id);
			phone.Tap(Resource.Id.txt2);
			Assert.Equal(phone.Round().Actual.Pistas[1], phone.Text(Resource.Id.txt2));
			phone.Answer(right: true);
			Assert.Equal("150", phone.Text(Resource.Id.textView1));

			phone.Tap(Resource.Id.resReset);
			phone.Tap(Resource.Id.txt2);
			phone.Tap(Resource.Id.txt3);
			Assert.Equal(phone.Round().Actual.Pistas[2], phone.Text(Resource.Id.txt3));
			phone.Answer(right: true);
			Assert.Equal("160", phone.Text(Resource.Id.textView1));
			// Waiting lets posted work run. Three right rounds still leave only the ad shown at
			// launch.
			phone.Wait(0.1);
			Assert.Single(phone.Events, e => e == Ad);
		}

		[Fact]
		public void AWrongPickShowsTheAnswerAndStartsAgain()
		{
			var phone = Player.Start();
			phone.Tap(Resource.Id.mainButton);
			phone.TapSubcategory("CAPITALES");
			phone.Answer(right: true);
			phone.Tap(Resource.Id.resReset);
			var answer = phone.Round().Actual.OpcionCorrecta;
			phone.Answer(right: false);
			phone.Wait(0.1);

			Assert.Equal("incorrecto", phone.Image(Resource.Id.WinLost));
			Assert.Equal(ViewStates.Visible, phone.View<View>(Resource.Id.lblWord).Visibility);
			Assert.Equal(answer, phone.Text(Resource.Id.txtWord));
			Assert.Equal("REINICIAR", phone.Text(Resource.Id.resReset));
			// A wrong pick keeps the 100 of the first round on the result panel and shows a second
			// ad. REINICIAR then resets the points and the counter to 0.
			Assert.Equal("100", phone.Text(Resource.Id.textView1));
			Assert.Equal(2, phone.Events.Count(e => e == Ad));

			phone.Tap(Resource.Id.resReset);
			Assert.Equal("Puntos: 0", phone.Text(Resource.Id.txtPoints));
			Assert.Equal("CAPITALES (0/15)", phone.Text(Resource.Id.txtCat));
		}

		[Fact]
		public void NoPickFor30SecondsRunsOutOfTime()
		{
			var phone = Player.Start();
			phone.Tap(Resource.Id.mainButton);
			phone.TapSubcategory("ESPACIO");
			// The clock starts at 30: at 29.5 seconds the result panel is still gone, and by 31
			// the time-out result shows the right answer.
			phone.Wait(29.5);
			Assert.Equal(ViewStates.Gone, phone.View<View>(Resource.Id.gameRes).Visibility);
			phone.Wait(1.5);

			Assert.Equal("tiempo", phone.Image(Resource.Id.WinLost));
			Assert.Equal(phone.Round().Actual.OpcionCorrecta, phone.Text(Resource.Id.txtWord));
			Assert.Equal(ViewStates.Visible, phone.View<View>(Resource.Id.txtWord).Visibility);
		}

		[Fact]
		public void FifteenRightPicksCompleteTheSubcategory()
		{
			var phone = Player.Start();
			phone.Tap(Resource.Id.mainButton);
			phone.TapSubcategory("RÍOS");
			// Fourteen right rounds, each followed by SIGUIENTE, then the fifteenth give 15 × 100
			// = 1500. The last result hides resReset.
			for (int i = 1; i < 15; i++)
			{
				phone.Answer(right: true);
				phone.Tap(Resource.Id.resReset);
			}
			phone.Answer(right: true);

			Assert.Equal("categoria", phone.Image(Resource.Id.WinLost));
			Assert.Equal(ViewStates.Gone, phone.View<View>(Resource.Id.resReset).Visibility);
			Assert.Equal("1500", phone.Text(Resource.Id.textView1));
		}

		[Fact]
		public void TheBestScoreIsKeptAcrossRestarts()
		{
			// A fresh temporary folder shared by both launches holds the saved best score.
			var data = Directory.CreateTempSubdirectory().FullName;
			var phone = Player.Start(data);
			phone.Tap(Resource.Id.mainButton);
			phone.TapSubcategory("ANIMALES");
			for (int i = 0; i < 3; i++)
			{
				phone.Answer(right: true);
				phone.Tap(Resource.Id.resReset);
			}
			phone.Answer(right: false);
			phone.Tap(Resource.Id.resHome);
			// Three right picks before losing give the level image ciencia2.
			Assert.Equal("ciencia2", phone.Subcategories()[0].Background.Name);

			phone = Player.Start(data);
			phone.Tap(Resource.Id.mainButton);
			Assert.Equal("ciencia2", phone.Subcategories()[0].Background.Name);
			phone.TapSubcategory("ANIMALES");
			phone.Answer(right: true);
			phone.Tap(Resource.Id.resReset);
			phone.Answer(right: false);
			phone.Tap(Resource.Id.resHome);
			// A later round with only one right pick doesn't lower the saved level.
			Assert.Equal("ciencia2", phone.Subcategories()[0].Background.Name);
		}

		[Fact]
		public void BackDuringARoundAsksBeforeLeaving()
		{
			var phone = Player.Start();
			phone.Tap(Resource.Id.mainButton);
			phone.TapSubcategory("ANIMALES");
			phone.Top.OnBackPressed();
			Assert.Equal("ALERTA", phone.Dialog.Title);
			// While the exit dialog is open the clock stays at 30. After NO it runs again.
			phone.Wait(1.5);
			Assert.Equal("30", phone.Text(Resource.Id.txtTime));

			phone.TapDialog("NO");
			Assert.Null(phone.Dialog);
			phone.Wait(1.5);
			Assert.NotEqual("30", phone.Text(Resource.Id.txtTime));

			phone.Top.OnBackPressed();
			phone.TapDialog("SI");
			Assert.IsType<Categorias>(phone.Top);
			// SI leaves Categorias on top with no Gameplay left anywhere on the stack.
			Assert.DoesNotContain(phone.Stack, a => a is Gameplay);
		}

		[Fact]
		public void ARoundSharesReportsAndGoesHome()
		{
			var phone = Player.Start();
			phone.Tap(Resource.Id.mainButton);
			phone.TapSubcategory("ESPACIO");
			phone.Tap(Resource.Id.reportar);
			var report = phone.Events.Last();
			Assert.StartsWith("sent: [android.intent.action.SEND message/rfc822 email=soporte@juego.example", report);
			Assert.Contains("QUIERO REPORTAR LA PISTA N°: " + phone.Round().Actual.Id + "\r\n", report);

			phone.Answer(right: true);
			phone.Tap(Resource.Id.resShare);
			var share = phone.Events.Last();
			Assert.StartsWith("sent: [android.intent.action.CHOOSER", share);
			// The shared intent shows inside the chooser's text, printed through its own ToString
			// as the chooser's intent extra.
			Assert.Contains("text/plain text=Estoy Jugando a Tres Pistas para Android. Pruebala Ahora! subject=http://juego.example", share);

			phone.Tap(Resource.Id.resHome);
			Assert.IsType<Categorias>(phone.Top);
			// Home from the result returns to Categorias over Main, with Gameplay removed.
			Assert.Equal(2, phone.Stack.Count);
		}

		[Fact]
		public void SuggestingNeedsACategoryAndSendsTheFormByEmail()
		{
			var phone = Player.Start();
			phone.Tap(Resource.Id.sugerir);
			Assert.IsType<Sugerir>(phone.Top);
			var categories = phone.View<Spinner>(Resource.Id.lpCategoria);
			Assert.Equal(new[] { "ELEGIR CATEGORIA", "CIENCIA->ANIMALES", "CIENCIA->ESPACIO", "GEOGRAFIA->CAPITALES", "GEOGRAFIA->RÍOS" },
				Enumerable.Range(0, categories.Adapter.Count).Select(categories.Adapter.GetItem));

			// Position 0 is the prompt entry, so sending without a pick shows the warning dialog
			// and sends no intent.
			phone.Tap(Resource.Id.btnEnviar);
			Assert.Equal("Debes Elegir la Categoría!", phone.Dialog.Message);
			Assert.DoesNotContain(phone.Events, e => e.StartsWith("sent:"));
			phone.Dialog.Dismiss();

			// Position 2 is CIENCIA->ESPACIO. Each field gets T plus its own id, a different text
			// per field.
			categories.SetSelection(2);
			var fields = new[] { Resource.Id.txtP1, Resource.Id.txtP2, Resource.Id.txtP3, Resource.Id.txtA, Resource.Id.txtB };
			foreach (var id in fields) phone.View<EditText>(id).Text = "T" + id;
			phone.Tap(Resource.Id.btnEnviar);
			// The sent text puts the category and each field on its own line, joined by CR LF.
			Assert.Equal("sent: [android.intent.action.SEND message/rfc822 email=feedback@mail.example subject=Sugerencia - Tres Pistas Android text="
				+ string.Format("CATEGORIA:CIENCIA->ESPACIO\r\nPISTA 1:T{0}\r\nPISTA 2:T{1}\r\nPISTA 3:T{2}\r\nCORRECTA:T{3}\r\nINCORRECTA:T{4}]", fields.Cast<object>().ToArray()),
				phone.Events.Last());
		}
	}
}
