/*
 * Holds the program's version as string constants, joining four parts into one dotted string at
 * compile time.
 */
namespace BralaDex
{
    class Ver
    {
        /// <summary>
        /// major.minor.build.revision joined by dots.
        /// </summary>
        public const string version = major + "." + minor + "." + build + "." + revision;
        /// <summary>
        /// Because the parts are strings, version concatenates to "1.0.3800.45223" rather than
        /// adding numbers.
        /// </summary>
        public const string major = "1";
        public const string minor = "0";
        public const string build = "3800";
        public const string revision = "45223";
    }
}
