// Stand-in for the maker's LangStrResource assembly, which is not here: no language packs, so the text is given back.
namespace LangStrResource
{
    public static class ModeBase
    {
        public static string GetLangStrEx(string text, string key)
        {
            return text;
        }
    }
}
