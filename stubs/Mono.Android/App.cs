// Stand-in for Android (Android.App), not Android: only what the app calls, run by StandIn.Phone.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
	}

	public class Activity : Context
	{
		/// <summary>
		/// The view tree that SetContentView built, for the phone to show.
		/// </summary>
		public View ContentView { get; private set; }

		protected virtual void OnCreate(Bundle savedInstanceState) { }

		/// <summary>
		/// OnCreate always gets a null Bundle here, so no saved state is ever restored, whereas
		/// Android passes the saved state when it recreates an activity.
		/// </summary>
		internal void Create() => OnCreate(null);

		public void SetContentView(int layoutResID) => ContentView = LayoutInflater.Inflate(this, layoutResID);

		public T FindViewById<T>(int id) where T : View => (T)ContentView?.FindViewById(id);

		public void StartActivity(Intent intent) => phone.Start(this, intent);

		public void RunOnUiThread(Action action) => phone.RunOnMain(action);

		public virtual void OnBackPressed() => Finish();

		public void Finish() => phone.Finish(this);
	}

	public class AlertDialog
	{
		readonly StandIn.Phone phone;

		AlertDialog(Context context)
		{
			phone = context.phone;
		}

		public class Builder
		{
			readonly Context context;

			public Builder(Context context)
			{
				this.context = context;
			}

			public AlertDialog Create() => new AlertDialog(context);
		}

		/// <summary>
		/// What the phone shows of the dialog.
		/// </summary>
		public string Title { get; private set; }
		public string Message { get; private set; }
		public readonly List<Button> Buttons = new List<Button>();

		public void SetTitle(string title) => Title = title;

		public void SetMessage(string message) => Message = message;

		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, handler, -1);

		public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, handler, -2);

		/// <summary>
		/// A tap runs the handler, then closes the dialog.
		/// </summary>
		void AddButton(string text, EventHandler<DialogClickEventArgs> handler, int which)
		{
			var button = new Button { Text = text };
			button.Click += (s, e) =>
			{
				handler(this, new DialogClickEventArgs(which));
				Dismiss();
			};
			Buttons.Add(button);
		}

		/// <summary>
		/// The phone holds one dialog, so showing another replaces the first, while Android can
		/// keep several dialogs open at once.
		/// </summary>
		public void Show() => phone.Show(this);

		public void Dismiss() => phone.Dismiss(this);
	}
}
