/*
 * Holds shared constants: package and folder names, and TARGET and MAX_POINTS, whose product
 * Categorias uses as a full score.
 */
namespace Classes
{
    public class Constants
    {
        public const string PACKAGE_NAME = "TresPistas";
        public const string IMAGE_FOLDER = "Images";
        public const string SOUNDS_FOLDER = "Sounds";
        public const int TARGET = 15;
        public const int MAX_POINTS = 100;
        public const int MID_POINTS = 50;
        public const int MIN_POINTS = 10;
    }
}
