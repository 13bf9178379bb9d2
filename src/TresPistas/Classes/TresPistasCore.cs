/*
 * Holds the question bank in memory and deals questions at random. LoadWords parses
 * semicolon-separated text, one question per line, into Preguntas. That is a map from upper-cased
 * category to its subcategories, each holding its Pregunta objects. ObtenerPregunta draws
 * unanswered questions from one subcategory and marks them answered; ResetCategoria clears those
 * marks for a new round. All state is static, so LoadWords must run before the other calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TresPistasAndroid;


namespace TresPistas.Classes
{
    public class TresPistasCore
    {
        public static Dictionary<string, List<Category>> Preguntas;

        static Random random;

        internal static void LoadWords(string data)
        {
            // Each call replaces the whole bank, dropping earlier data and answered marks.
            Preguntas = new Dictionary<string, List<Category>>();


            StringReader reader = new StringReader(data);

            var palabraText = reader.ReadLine();

            

            // Parsing stops at the first empty line or at the end of the text, so lines after a
            // blank line are never read.
            while (!string.IsNullOrEmpty(palabraText))
            {
                // Columns are: 0 id, 1 category, 2 subcategory, 3 correct option, 4 other option,
                // 5 to 7 the clues. "1;x;y;a;b;c1;c2;c3" gives id 1 in category X, subcategory Y,
                // options A and B, with clues kept in their original case; extra columns are
                // ignored.
                string[] cols = palabraText.Split(new char[] { ';' });
                

                if (cols.Length >= 8)
                {
                    // A non-numeric id makes int.Parse throw, which aborts the whole load.
                    var id = int.Parse(cols[0]);
                    var cat = cols[1].ToUpper();
                    var subcat = cols[2].ToUpper();


                    var opcionA = cols[3].ToUpper();
                    var opcionB = cols[4].ToUpper();

                    if(!Preguntas.ContainsKey(cat))
                    {
                        Preguntas.Add(cat, new List<Category>());
                    }

                    // A subcategory is created the first time it appears, so all lines with the
                    // same category and subcategory go into one Category whatever their order in
                    // the file.
                    if(Preguntas[cat].Where(a=>a.Name.ToUpper() == subcat).Count() == 0)
                    {
                        Preguntas[cat].Add(new Category(){ Name = subcat, Preguntas = new List<Pregunta>()});
                    }

                    // The same Category instance is passed as the question's SubCategoria, linking
                    // each question back to its place in the bank.
                    Preguntas[cat].First(a => a.Name == subcat).Preguntas.Add(
                        new Pregunta(id, opcionA, opcionB
                            ,cols[5], cols[6], cols[7],    //PISTAS
                            Preguntas[cat].First(a => a.Name == subcat)));
                    
                }
                else
                {
                    throw new System.Exception("PALABRA: " + palabraText);
                } 
                palabraText = reader.ReadLine();


            }
        }
        
        /// <summary>
        /// Cat must already be upper case to match a key, while SubCat is upper-cased here; an
        /// unknown subcategory makes First throw.
        /// </summary>
        internal static void ResetCategoria(string Cat, string SubCat)
        {
            if(Preguntas.ContainsKey(Cat))
            {
                var cat = Preguntas[Cat].First(a => a.Name == SubCat.ToUpper());

                foreach(var pregunta in cat.Preguntas)
                {
                    pregunta.Contestada = false; 
                }
            }
        }

        internal static Pregunta ObtenerPregunta(string Cat, string SubCat)
        {
            Pregunta preg = null;
            if(Preguntas.ContainsKey(Cat))
            {
                // Seeded once from the millisecond part of the clock (0 to 999) and reused for
                // later draws.
                if(random == null) random = new Random(DateTime.Now.Millisecond);

                var cat = Preguntas[Cat].First(a => a.Name == SubCat.ToUpper());

                preg = cat.Preguntas[random.Next(0, cat.Preguntas.Count)];

                // Draws again until an unanswered question comes up; at least one question in the
                // subcategory must still be unanswered, or this loop does not end.
                while(preg.Contestada)
                {
                    preg = cat.Preguntas[random.Next(0, cat.Preguntas.Count)];
                }

                preg.Contestada = true;
            }

            // Null is returned when Cat is not a key.
            return preg;
        }

    }

    /// <summary>
    /// One subcategory: its name, its questions, and the best score that App.Initialize copies in
    /// from the saved records.
    /// </summary>
    public class Category
    {
        public string Name;
        public List<Pregunta> Preguntas;
        public int Record;
    }

    public class Pregunta
    {
        public int Id;
        public List<string> Opciones;
        public string OpcionCorrecta;
        public List<string> Pistas;
        public bool Contestada = false;
        public Category SubCategoria;

        public Pregunta(int id, string opcionA, string opcionB,
            string pista1, string pista2, string pista3, Category subcat)
        {
            Id = id;
            this.Opciones = new List<string>() { opcionA, opcionB };
            // The correct answer is stored first in Opciones and again in OpcionCorrecta.
            OpcionCorrecta = opcionA;
            this.Pistas = new List<string>() { pista1, pista2 , pista3 };            
            SubCategoria = subcat;            
        }

    }
}
