// Stand-in for Android (Android.Views and Android.Widget), not Android: only the views the app's
// layouts use, built from Resources/layout/<name>.axml beside the app.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	public class View
	{
		public int Id { get; set; }
		public object Tag { get; set; }
		public ViewStates Visibility { get; set; }
		public Drawable Background { get; private set; }

		public event EventHandler Click;

		public bool PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
			return Click != null;
		}

		public void SetBackgroundDrawable(Drawable drawable) => Background = drawable;

		public virtual View FindViewById(int id) => Id == id ? this : null;
	}

	static class LayoutInflater
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

		internal static View Inflate(Context context, int layoutResID)
		{
			return Build(context, XElement.Load(context.phone.ResourceFile("Layout", layoutResID)));
		}

		/// <summary>
		/// Reads android:id ("@+id/name"), text, tag and background ("@drawable/name").
		/// </summary>
		static View Build(Context context, XElement element)
		{
			View view = element.Name.LocalName switch
			{
				"LinearLayout" => new LinearLayout(),
				"Button" => new Button(),
				"TextView" => new TextView(),
				"EditText" => new EditText(),
				"Spinner" => new Spinner(),
				"ImageView" => new ImageView(),
				var other => throw new InvalidOperationException("Binary XML: error inflating class " + other),
			};
			string Name(string attribute) => ((string)element.Attribute(android + attribute))?.Split('/').Last();
			if (Name("id") is string id) view.Id = context.phone.ResourceId("Id", id);
			if (Name("background") is string background)
			{
				view.SetBackgroundDrawable(context.Resources.GetDrawable(context.phone.ResourceId("Drawable", background)));
			}
			// Text is taken as written, so an @string/ reference stays literal here, whereas
			// Android's inflater looks it up in the string resources.
			if (view is TextView text) text.Text = (string)element.Attribute(android + "text") ?? "";
			view.Tag = (string)element.Attribute(android + "tag");
			foreach (var child in element.Elements())
			{
				((LinearLayout)view).AddView(Build(context, child));
			}
			return view;
		}
	}
}

namespace Android.Widget
{
	using Android.Views;

	public class TextView : View
	{
		public string Text { get; set; } = "";
	}

	public class Button : TextView { }

	public class EditText : TextView { }

	public class ImageView : View
	{
		public Drawable Drawable { get; private set; }

		public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
	}

	public class LinearLayout : View
	{
		readonly List<View> children = new List<View>();

		public int ChildCount => children.Count;

		public View GetChildAt(int index) => children[index];

		public void AddView(View child) => children.Add(child);

		public override View FindViewById(int id)
		{
			return base.FindViewById(id) ?? children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
		}
	}

	public interface ISpinnerAdapter
	{
		int Count { get; }
		object GetItem(int position);
	}

	public class ArrayAdapter<T> : ISpinnerAdapter
	{
		readonly IList<T> objects;

		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
		{
			this.objects = objects;
		}

		public int Count => objects.Count;

		public object GetItem(int position) => objects[position];
	}

	public class Spinner : View
	{
		public ISpinnerAdapter Adapter { get; set; }
		public int SelectedItemPosition { get; private set; }
		public object SelectedItem => Adapter?.GetItem(SelectedItemPosition);

		/// <summary>
		/// Only the position is stored: this Spinner raises no item-selected event, whereas Android
		/// notifies its selection listener.
		/// </summary>
		public void SetSelection(int position) => SelectedItemPosition = position;
	}
}
