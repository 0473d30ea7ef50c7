namespace BralaDex
{
    class Ver
    {
        /// <summary>
        /// Must equal major.minor.build.revision joined by dots; update them together.
        /// </summary>
        public const string version = "1.0.3800.45223";
        public const string major = "1";
        public const string minor = "0";
        public const string build = "3800";
        public const string revision = "45223";
    }
}
