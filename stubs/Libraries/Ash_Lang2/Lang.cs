// Stand-in for Ash_Lang2.Interop.Lang of the outside library Ash_Lang2: the translation table.
// Only the base language is present, so each key gives its English text.
namespace Ash_Lang2.Interop
{
    public static class Lang
    {
        public static string _(string sKey, string sText)
        {
            return sText;
        }
    }
}
