// Stand-in for Android (Android.Content and its PM and Res namespaces), not Android: only what
// the app calls. Preferences are kept as Android keeps them, one XML file per name in the phone's
// data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Content
{
	public abstract class Context
	{
		internal readonly StandIn.Phone phone = StandIn.Phone.Current;

		public AssetManager Assets => new AssetManager(Path.Combine(phone.AppFolder, "Assets"));

		public Resources Resources => new Resources(phone);

		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			// The mode is ignored and each call reads the file into a new object, whereas Android
			// hands out one shared instance per name.
			return new SharedPreferences(Path.Combine(phone.DataFolder, "shared_prefs", name + ".xml"));
		}
	}

	[Flags]
	public enum ActivityFlags
	{
		ClearTop = 0x4000000,
	}

	public enum FileCreationMode
	{
		Private = 0,
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which)
		{
			Which = which;
		}

		public int Which { get; }
	}

	public class Intent
	{
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public Intent(Context packageContext, System.Type type)
		{
			Component = type;
		}

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public string Action { get; }
		/// <summary>
		/// The activity class the intent names, or null for an intent to other apps.
		/// </summary>
		public System.Type Component { get; }
		public Android.Net.Uri Data { get; }
		public string Type { get; private set; }
		public ActivityFlags Flags { get; private set; }

		public Intent AddFlags(ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		public Intent PutExtra(string name, string value) => Put(name, value);

		/// <summary>
		/// The array is stored as one comma-joined string, while Android keeps it as a string array
		/// extra.
		/// </summary>
		public Intent PutExtra(string name, string[] value) => Put(name, string.Join(", ", value));

		public Intent SetType(string type)
		{
			Type = type;
			return this;
		}

		public static Intent CreateChooser(Intent target, string title)
		{
			return new Intent(ActionChooser).Put(ExtraTitle, title).Put(ExtraIntent, target);
		}

		Intent Put(string name, object value)
		{
			extras[name] = value;
			return this;
		}

		/// <summary>
		/// The action, type, data and extras, as another app would receive them.
		/// </summary>
		public override string ToString()
		{
			var parts = new[] { Action, Type, Data?.ToString() }
				.Concat(extras.Select(e => e.Key.Substring(e.Key.LastIndexOf('.') + 1).ToLowerInvariant() + "=" + e.Value));
			return "[" + string.Join(" ", parts.Where(p => p != null)) + "]";
		}
	}

	public interface ISharedPreferences
	{
		string GetString(string key, string defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);
		bool Commit();
	}

	class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
	{
		readonly string file;
		readonly Dictionary<string, string> values;

		internal SharedPreferences(string file)
		{
			this.file = file;
			values = File.Exists(file)
				? XElement.Load(file).Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value)
				: new Dictionary<string, string>();
		}

		public string GetString(string key, string defValue) => values.TryGetValue(key, out var value) ? value : defValue;

		/// <summary>
		/// The editor is the preferences object itself, so a PutString is seen by GetString before
		/// Commit, unlike Android, where edits show only once committed or applied.
		/// </summary>
		public ISharedPreferencesEditor Edit() => this;

		public ISharedPreferencesEditor PutString(string key, string value)
		{
			values[key] = value;
			return this;
		}

		public bool Commit()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			new XElement("map", values.Select(v => new XElement("string", new XAttribute("name", v.Key), v.Value))).Save(file);
			return true;
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation
	{
		Portrait = 1,
	}
}

namespace Android.Content.Res
{
	public class AssetManager
	{
		readonly string folder;

		internal AssetManager(string folder)
		{
			this.folder = folder;
		}

		public Stream Open(string fileName) => File.OpenRead(Path.Combine(folder, fileName));
	}

	public class Resources
	{
		readonly StandIn.Phone phone;

		internal Resources(StandIn.Phone phone)
		{
			this.phone = phone;
		}

		public class NotFoundException : Exception
		{
			public NotFoundException(string message) : base(message) { }
		}

		/// <summary>
		/// An id that isn't in Resource.Drawable, or whose file is missing, throws NotFoundException.
		/// </summary>
		public Drawable GetDrawable(int id) => new Drawable(Path.GetFileNameWithoutExtension(phone.ResourceFile("Drawable", id)));
	}
}
