using System;
using System.IO;
using System.Linq;
using Android.Views;
using Android.Widget;
using StandIn;
using TresPistasAndroid;
using Xunit;

// The app keeps its state in statics, so one test runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TresPistasAndroid.Tests
{
	/// <summary>
	/// Plays the app on the Android stand-in as a player would: launch, taps, back, time passing.
	/// </summary>
	static class Player
	{
		public static Phone Start(string dataFolder = null)
		{
			var phone = Phone.Launch(typeof(App).Assembly, dataFolder ?? Directory.CreateTempSubdirectory().FullName);
			phone.Wait(0.6);
			return phone;
		}

		public static void Wait(this Phone phone, double seconds) => phone.RunFor(TimeSpan.FromSeconds(seconds));

		public static T View<T>(this Phone phone, int id) where T : View => phone.Top.FindViewById<T>(id);

		public static string Text(this Phone phone, int id) => phone.View<TextView>(id).Text;

		public static string Image(this Phone phone, int id)
		{
			var view = phone.View<View>(id);
			return ((view as ImageView)?.Drawable ?? view.Background).Name;
		}

		public static void Tap(this Phone phone, int id) => phone.View<View>(id).PerformClick();

		/// <summary>
		/// The subcategory buttons of the categories screen.
		/// </summary>
		public static Button[] Subcategories(this Phone phone)
		{
			var list = phone.View<LinearLayout>(Resource.Id.LL);
			return Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).OfType<Button>().ToArray();
		}

		public static void TapSubcategory(this Phone phone, string name) => phone.Subcategories().Single(b => b.Text == name).PerformClick();

		public static Gameplay Round(this Phone phone) => (Gameplay)phone.Top;

		/// <summary>
		/// Picks the right or the wrong option of the current question.
		/// </summary>
		public static void Answer(this Phone phone, bool right)
		{
			var correct = phone.Round().Actual.OpcionCorrecta;
			var button = new[] { Resource.Id.btnA, Resource.Id.btnB }.Single(id => (phone.Text(id) == correct) == right);
			phone.Tap(button);
		}

		public static void TapDialog(this Phone phone, string text) => phone.Dialog.Buttons.Single(b => b.Text == text).PerformClick();
	}
}
