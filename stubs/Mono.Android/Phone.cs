// Stand-in for Android, not Android: the phone that runs the app here, where no device nor
// Mono.Android can be had. It holds the activity stack, the open dialog, the main-thread queue,
// the app's resource files and what the app sends to other apps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;

namespace StandIn
{
	/// <summary>
	/// One launch of the app. Its main thread is the thread that launched it.
	/// </summary>
	public class Phone
	{
		public static Phone Current { get; private set; }

		public readonly string AppFolder;
		public readonly string DataFolder;
		public readonly List<Activity> Stack = new List<Activity>();
		public AlertDialog Dialog { get; private set; }
		/// <summary>
		/// What the app did outside its screens: sounds played, intents sent to other apps, ads shown.
		/// </summary>
		public readonly List<string> Events = new List<string>();
		/// <summary>
		/// Goes up whenever the stack, the dialog or the events change.
		/// </summary>
		public int Changes { get; private set; }

		readonly Type resource;
		readonly Thread main = Thread.CurrentThread;
		readonly List<(DateTime Due, Action Action)> queue = new List<(DateTime, Action)>();

		Phone(Assembly app, string dataFolder)
		{
			AppFolder = Path.GetDirectoryName(app.Location);
			DataFolder = dataFolder;
			resource = app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName);
		}

		/// <summary>
		/// Creates the activity whose [Activity] says MainLauncher = true and calls its OnCreate.
		/// </summary>
		public static Phone Launch(Assembly app, string dataFolder)
		{
			Current = new Phone(app, dataFolder);
			Current.Create(app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
			return Current;
		}

		public Activity Top => Stack.LastOrDefault();

		void Create(Type type)
		{
			var activity = (Activity)Activator.CreateInstance(type);
			Stack.Add(activity);
			Changes++;
			activity.Create();
		}

		/// <summary>
		/// An intent naming an activity starts it as Android's standard launch mode does; any other
		/// goes to other apps, which here only record it.
		/// </summary>
		internal void Start(Activity from, Intent intent)
		{
			if (intent.Component == null)
			{
				Record("sent: " + intent);
				return;
			}
			int index = Stack.FindIndex(a => a.GetType() == intent.Component);
			if (intent.Flags.HasFlag(ActivityFlags.ClearTop) && index >= 0)
			{
				Stack.RemoveRange(index, Stack.Count - index);
			}
			if (from.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
			{
				Stack.Remove(from);
			}
			Create(intent.Component);
		}

		internal void Finish(Activity activity)
		{
			Stack.Remove(activity);
			Changes++;
		}

		internal void Show(AlertDialog dialog)
		{
			Dialog = dialog;
			Changes++;
		}

		internal void Dismiss(AlertDialog dialog)
		{
			if (Dialog != dialog) return;
			Dialog = null;
			Changes++;
		}

		internal void Record(string what)
		{
			Events.Add(what);
			Changes++;
		}

		/// <summary>
		/// Queues the action on the main thread, to run once the delay has passed.
		/// </summary>
		internal void Post(Action action, long delayMillis)
		{
			var due = DateTime.UtcNow.AddMilliseconds(delayMillis);
			lock (queue)
			{
				// Kept in order of due time, and of posting among equal times.
				queue.Insert(queue.FindLastIndex(q => q.Due <= due) + 1, (due, action));
				Monitor.PulseAll(queue);
			}
		}

		internal void RunOnMain(Action action)
		{
			if (Thread.CurrentThread == main) action();
			else Post(action, 0);
		}

		/// <summary>
		/// Runs the main-thread queue for the given time, each action once it is due.
		/// </summary>
		public void RunFor(TimeSpan time)
		{
			var end = DateTime.UtcNow + time;
			while (true)
			{
				Action next;
				lock (queue)
				{
					var now = DateTime.UtcNow;
					if (queue.Count > 0 && queue[0].Due <= now)
					{
						next = queue[0].Action;
						queue.RemoveAt(0);
					}
					else if (now >= end)
					{
						return;
					}
					else
					{
						var until = queue.Count > 0 && queue[0].Due < end ? queue[0].Due : end;
						Monitor.Wait(queue, until - now);
						continue;
					}
				}
				next();
			}
		}

		/// <summary>
		/// The name of a resource id in the app's Resource class (kind is Drawable, Id, Layout or
		/// Raw), or null.
		/// </summary>
		public string ResourceName(string kind, int id)
		{
			return resource.GetNestedType(kind)?.GetFields()
				.FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id)?.Name;
		}

		internal int ResourceId(string kind, string name)
		{
			return (int)(resource.GetNestedType(kind)?.GetField(name)?.GetRawConstantValue()
				?? throw new Resources.NotFoundException(kind + " " + name));
		}

		/// <summary>
		/// The file of a resource id, Resources/&lt;kind&gt;/&lt;name&gt;.* beside the app.
		/// </summary>
		internal string ResourceFile(string kind, int id)
		{
			var name = ResourceName(kind, id) ?? throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
			var folder = Path.Combine(AppFolder, "Resources", kind.ToLowerInvariant());
			return Directory.GetFiles(folder, name + ".*").FirstOrDefault()
				?? throw new Resources.NotFoundException(kind + " " + name);
		}
	}
}
