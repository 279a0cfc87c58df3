/*
 * Pairs single-letter gender codes with display words; both classes share member names, so Male
 * links M to Male.
 */
namespace BrConstants
{
    public static class BrGender
    {
        public const string Male = "M";
        public const string Female = "F";
    }

    public static class BrGenderText
    {
        public const string Male = "Male";
        public const string Female = "Female";
    }
}
