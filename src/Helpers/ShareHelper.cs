/*
 * Opens the system share picker titled "Compartir" for a plain-text Message, sending Link as the
 * subject extra.
 */
using Android.App;
using Android.Content;

namespace Helpers
{
    public class ShareHelper
    {
        public static void Share(string Message, string Link, string Title, Activity activity)
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraText, Message);
            intent.PutExtra(Intent.ExtraSubject, Link);
           
            // CreateChooser shows the picker even when a default app is set.
            activity.StartActivity(Intent.CreateChooser(intent, "Compartir"));
        }
    }
}
