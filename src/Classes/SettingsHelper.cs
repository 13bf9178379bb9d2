/*
 * Wraps the app's private SharedPreferences file named by PREFS_NAME and exposes one string,
 * Record, which App uses to read and write its whole list of best scores.
 */
using Android.Content;

namespace Classes
{
    public class SettingsHelper
    {
        private readonly Context context;

        public SettingsHelper(Context ctx)
        {
            context = ctx;
        }

        //Setting
        public string Record
        {
            get
            {
                // The preferences are opened on each access; an absent key reads as an empty
                // string, which App treats as no records saved yet.
                ISharedPreferences settings = context.GetSharedPreferences(PREFS_NAME, FileCreationMode.Private);
                return settings.GetString("Record","");
            } 
            set
            { 
                ISharedPreferences settings = context.GetSharedPreferences(PREFS_NAME, FileCreationMode.Private);
                ISharedPreferencesEditor editor = settings.Edit();
                editor.PutString("Record", value);
                // Commit writes synchronously, so a read made right after it sees the new value.
                editor.Commit();
            }        
        }                
        
        public static string PREFS_NAME = "TresPistas";

    }
}
