/*
 * Loads images either from the app's compiled drawable resources by name or from a URL. Name
 * lookups strip any extension, then use reflection over the generated Resource.Drawable class to
 * find the field with that name and read its integer id; an unknown name gives id 0. GetDrawable
 * and GetBitmap are extensions on Resources, so Categorias can pass names like "total3" or
 * "cat3.png". The URL helpers catch every exception and return null instead.
 */
using System;
using System.IO;
using System.Net;
using System.Linq;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Java.Net;
using TresPistasAndroid;

namespace Helpers
{
    public static class ImageSourceHelper
    {
        public static Drawable GetDrawable(this Resources res, string name)
        {
            try
            {
                // The name is lowercased first so mixed-case input matches the lower-case resource
                // names; an unknown name passes id 0, Resources.GetDrawable throws for it, and the
                // catch rethrows that unchanged.
                return res.GetDrawable(IdFromTitle(name.ToLower()));
            }
            catch(Exception)
            {
                throw;
            }
        }

        public static Bitmap GetBitmap(this Resources res, string name)
        {
            // Unlike GetDrawable, the name is not lowercased here, so its case must match the
            // resource field exactly.
            return BitmapFactory.DecodeResource(res, IdFromTitle(name));
        }

        private static int IdFromTitle(string title)
        {
            // "cat3.png" gives "cat3"; a name without an extension is returned unchanged.
            string fieldName = System.IO.Path.GetFileNameWithoutExtension(title);
            return GetId(typeof(Resource.Drawable), fieldName);
        }

        private static int GetId(Type type, string fieldName)
        {
            try
            {
                System.Reflection.FieldInfo[] fis = type.GetFields();
                System.Reflection.FieldInfo field = fis.FirstOrDefault(p => p.Name == fieldName);
                if (field != null)
                {
                    // Resource fields are static, so the object passed to GetValue is ignored; the
                    // boxed value is unboxed to the id.
                    return (int)field.GetValue(type);
                }
            }
            catch
            {
                return 0;
            }
            return 0;
        }

        internal static Drawable GetImage(string url)
        {
            Drawable drawable = null;
            try
            {
                URL imageUrl = new URL(url);
                using (Stream stream = imageUrl.OpenStream())
                {
                    drawable = Drawable.CreateFromStream(stream, "src");
                }
            }
            catch
            {
                drawable = null;
            }
            return drawable;
        }

        public static Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            try
            {
                using (WebClient webClient = new WebClient())
                {
                    byte[] imageBytes = webClient.DownloadData(url);
                    // An empty download leaves the result null instead of decoding zero bytes.
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
            }
            catch (Exception)
            {
                imageBitmap = null;
            }
            return imageBitmap;
        }
    }
}
