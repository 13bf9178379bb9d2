// Stand-in for the device, not a phone: a console that launches the app on the Android stand-in,
// prints the screen as text and takes taps from standard input (see README.md for the commands).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Views;
using Android.Widget;
using StandIn;

// Unlike a device, time on the app's main thread moves only inside RunFor: this loop gives it 50
// ms slices between commands read by a background thread, and reprints the screen when the phone's
// Changes counter moves, so work the app posts runs only while the loop is waiting.
Console.OutputEncoding = System.Text.Encoding.UTF8;
var phone = Phone.Launch(typeof(TresPistasAndroid.App).Assembly, Path.Combine(AppContext.BaseDirectory, "data"));
var lines = new BlockingCollection<string>();
new Thread(() =>
{
	for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
	lines.CompleteAdding();
}) { IsBackground = true }.Start();

int shown = -1, seen = 0;
Print();
while (phone.Top != null)
{
	phone.RunFor(TimeSpan.FromMilliseconds(50));
	if (!lines.TryTake(out var line))
	{
		if (lines.IsCompleted) break;
		if (phone.Changes != shown) Print();
		continue;
	}
	Console.WriteLine("> " + line);
	var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
	var argument = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
	switch (words.FirstOrDefault())
	{
		case "tap":
			if (Find(argument) is View view) view.PerformClick();
			else Console.WriteLine("not on screen: " + argument);
			break;
		case "type" when words.Length > 1:
			if (Find(words[1]) is EditText edit) edit.Text = words.Length > 2 ? words[2] : "";
			else Console.WriteLine("no text field on screen: " + words[1]);
			break;
		case "pick" when words.Length > 2:
			if (Find(words[1]) is Spinner spinner && int.TryParse(words[2], out var position)
				&& position >= 0 && position < spinner.Adapter.Count) spinner.SetSelection(position);
			else Console.WriteLine("no such spinner or position: " + argument);
			break;
		case "back":
			if (phone.Dialog != null) phone.Dialog.Dismiss();
			else phone.Top.OnBackPressed();
			break;
		case "wait" when words.Length > 1 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
			phone.RunFor(TimeSpan.FromSeconds(seconds));
			break;
		case "quit":
			return;
		default:
			Console.WriteLine("commands: tap <id or text>, type <id> <text>, pick <id> <position>, back, wait <seconds>, quit");
			break;
	}
	phone.RunFor(TimeSpan.FromMilliseconds(50));
	Print();
}
if (phone.Top == null) Console.WriteLine("(the app has closed)");

// The views a tap can reach: the open dialog's buttons, else the shown views of the top activity.
IEnumerable<View> OnScreen()
{
	return phone.Dialog != null ? phone.Dialog.Buttons : Shown(phone.Top?.ContentView);
}

IEnumerable<View> Shown(View view)
{
	if (view == null || view.Visibility != ViewStates.Visible) yield break;
	yield return view;
	for (int i = 0; view is LinearLayout layout && i < layout.ChildCount; i++)
	{
		foreach (var child in Shown(layout.GetChildAt(i))) yield return child;
	}
}

View Find(string name)
{
	return OnScreen().FirstOrDefault(v => phone.ResourceName("Id", v.Id) == name)
		?? OnScreen().FirstOrDefault(v => string.Equals(Text(v), name, StringComparison.CurrentCultureIgnoreCase));
}

string Text(View view) => (view as TextView)?.Text ?? (view as Spinner)?.SelectedItem?.ToString();

void Print()
{
	Console.WriteLine("== " + (phone.Top?.GetType().Name ?? "(none)") + " ==");
	foreach (var view in Shown(phone.Top?.ContentView))
	{
		var id = phone.ResourceName("Id", view.Id);
		var text = Text(view);
		var image = ((view as ImageView)?.Drawable ?? view.Background)?.Name;
		if (id == null && string.IsNullOrEmpty(text) && image == null) continue;
		Console.WriteLine("  " + (id ?? "-") + (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\"") + (image != null ? " [" + image + "]" : ""));
	}
	if (phone.Dialog is var dialog && dialog != null)
	{
		Console.WriteLine("  dialog: " + dialog.Title + " " + dialog.Message + " " + string.Join(" ", dialog.Buttons.Select(b => "[" + b.Text + "]")));
	}
	foreach (var what in phone.Events.Skip(seen)) Console.WriteLine("  * " + what);
	seen = phone.Events.Count;
	shown = phone.Changes;
}
