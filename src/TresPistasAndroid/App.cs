/*
 * Sets up shared app state at start-up and keeps a best score for each subcategory. Initialize
 * must run first. It stores the asset manager, creates the settings wrapper, loads the sounds and
 * parses contenido.csv into TresPistasCore. It then copies each saved record onto its Category.
 * Records live in the single Record preference as one string such as "AX-0;AY-40", where each key
 * is a category name joined directly to a subcategory name.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using Android.Content.Res;
using Android.Content;

using TresPistas.Classes;
using Helpers;
using Classes;


namespace TresPistasAndroid
{
    public class App
    {

        public static AssetManager AM
        {
            get;
            private set;
        }

        
        
           
        static SettingsHelper settings;             
        public static bool MusicOff = false;
          

        public static int GetRecord(string cat)
        {

            // settings is set only by Initialize, so this must not run before it.
            var records = settings.Record;
            if (string.IsNullOrEmpty(records))
            {
                // When nothing is saved yet, every known subcategory is first written with score
                // 0, so the question bank must already be loaded.
                settings.Record = GetDefaultRecord();
                records = settings.Record;
            }

            foreach (var rec in records.Split(';'))
            {
                // For the entry "AX-30", s[0] is "AX" and 30 is returned when it matches.
                var s = rec.Split('-');
                if (s[0] == cat)
                {
                    return int.Parse(s[1]);
                }
            }
            // -1 means the key is not in the saved string; SaveRecord treats it as lower than any
            // score of 0 or more.
            return -1;
        }

        private static string GetDefaultRecord()
        {
            string toSave = "";
            foreach (var cat in TresPistasCore.Preguntas.Keys)
            {
                foreach (var subcat in TresPistasCore.Preguntas[cat].GroupBy(x => x.Name))
                {
                    // Category and subcategory are joined with no separator, the same form as the
                    // keys Initialize looks up.
                    toSave += cat + subcat.Key + "-0;";
                }
            }
            // Drops the trailing ';'; with an empty bank toSave is empty and Substring(0, -1)
            // throws.
            toSave = toSave.Substring(0, toSave.Length - 1);
            return toSave;

        }
        
        public static void SaveRecord(string cat, int rec)
        {
            // Only a strictly higher score is saved; GetRecord also writes the defaults if nothing
            // is stored yet.
            if (rec > GetRecord(cat))
            {
                var records = settings.Record;
                string toSave = "";                
                bool IsThere = false;
                // Rebuilds the whole string, replacing the matching entry and copying the others
                // unchanged; a key not found is appended.
                foreach (var record in records.Split(';'))
                {
                    var data = record.Split('-');
                    if (data[0] == cat)
                    {
                        toSave += data[0] + "-" + rec + ";";
                        IsThere = true;
                    }
                    else
                    {
                        toSave += data[0] + "-" + data[1] + ";";
                    }
                }
                if (!IsThere)
                    toSave += cat + "-" + rec + ";";

                // With "AX-10;AY-0", SaveRecord("AY", 30) builds "AX-10;AY-30;" and then stores
                // "AX-10;AY-30".
                toSave = toSave.Substring(0, toSave.Length - 1);
                settings.Record = toSave;
            }

        }

        public static void Initialize(Context splashActivity, AssetManager assets)
        {
            
            AM = assets;

            settings = new SettingsHelper(splashActivity);

            SoundHelper.Initialize(splashActivity);
            
            // Content
            string content;
            // The asset is read in full as UTF-8 text before parsing.
            using (Stream stream = AM.Open("contenido.csv"))
            using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
            {
                content = sr.ReadToEnd();
            }

            TresPistasCore.LoadWords(content);
            foreach(var cat in TresPistasCore.Preguntas.Keys)
            {
                // GroupBy on name visits each distinct subcategory once, and First picks the
                // Category with that name.
                foreach(var subcat in TresPistasCore.Preguntas[cat].GroupBy(x=>x.Name))
                {
                    TresPistasCore.Preguntas[cat].First(x => x.Name == subcat.Key).Record = GetRecord(cat + subcat.Key);
                }
            }

        }

        
    }
}
