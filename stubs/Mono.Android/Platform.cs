// Stand-in for Android (Android.OS, Graphics, Media, Net, Runtime, Java.Net), not Android: only
// what the app calls. No audio is played; the phone records each sound's name instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Android.Content;
using Android.Content.Res;

namespace Android.OS
{
	public class Bundle { }

	/// <summary>
	/// Posts to the main thread of the phone that runs the app.
	/// </summary>
	public class Handler
	{
		public bool PostDelayed(Action action, long delayMillis)
		{
			StandIn.Phone.Current.Post(action, delayMillis);
			return true;
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable
	{
		internal Drawable(string name)
		{
			Name = name;
		}

		/// <summary>
		/// The resource or source name, for the phone to show.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Null when the data isn't an image.
		/// </summary>
		public static Drawable CreateFromStream(Stream stream, string srcName)
		{
			var data = new MemoryStream();
			stream.CopyTo(data);
			return BitmapFactory.IsImage(data.ToArray()) ? new Drawable(srcName) : null;
		}
	}
}

namespace Android.Graphics
{
	public class Bitmap
	{
		internal Bitmap(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public static class BitmapFactory
	{
		public static Bitmap DecodeResource(Resources res, int id) => new Bitmap(res.GetDrawable(id).Name);

		public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
		{
			return IsImage(data.Skip(offset).Take(length).ToArray()) ? new Bitmap("bytes") : null;
		}

		/// <summary>
		/// PNG data, by its signature.
		/// </summary>
		internal static bool IsImage(byte[] data) => data.Take(8).SequenceEqual(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
	}
}

namespace Android.Media
{
	public enum Stream
	{
		Music = 3,
	}

	public class SoundPool
	{
		readonly Dictionary<int, string> samples = new Dictionary<int, string>();
		int lastId;

		public SoundPool(int maxStreams, Stream streamType, int srcQuality) { }

		/// <summary>
		/// Throws Resources.NotFoundException when Resources/raw has no file for the id.
		/// </summary>
		public int Load(Context context, int resId, int priority)
		{
			samples[++lastId] = Path.GetFileNameWithoutExtension(context.phone.ResourceFile("Raw", resId));
			return lastId;
		}

		/// <summary>
		/// Returns the new stream's id, or 0 for a sample that was never loaded.
		/// </summary>
		public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate)
		{
			if (!samples.TryGetValue(soundID, out var name)) return 0;
			StandIn.Phone.Current.Record("sound: " + name);
			return ++lastId;
		}

		public void Stop(int streamID) { }
	}
}

namespace Android.Net
{
	public class Uri
	{
		readonly string text;

		Uri(string text)
		{
			this.text = text;
		}

		public static Uri Parse(string uriString) => new Uri(uriString);

		public override string ToString() => text;
	}
}

namespace Android.Runtime
{
	/// <summary>
	/// Names the app's Resource class, where the phone finds its resource ids.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute(string fullName)
		{
			FullName = fullName;
		}

		public string FullName { get; }
		public bool IsApplication { get; set; }
	}
}

namespace Android
{
	public sealed class Resource
	{
		public sealed class Layout
		{
			public const int SimpleSpinnerItem = 17367048;
		}
	}
}

namespace Java.Net
{
	public class MalformedURLException : Exception
	{
		public MalformedURLException(string message) : base(message) { }
	}

	public class URL
	{
		readonly System.Uri uri;

		public URL(string spec)
		{
			if (!System.Uri.TryCreate(spec, System.UriKind.Absolute, out uri)) throw new MalformedURLException(spec);
		}

		public System.IO.Stream OpenStream() => new HttpClient().GetStreamAsync(uri).Result;
	}
}
