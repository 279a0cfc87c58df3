/*
 * Three upper-case page identifiers, one of them NOTPAGE.
 */
namespace Constants
{
    public static class Page
    {
        public const string FirstPage = "FIRSTPAGE";
        public const string SecondPage = "SECONDPAGE";
        public const string NotPage = "NOTPAGE";
    }
}
