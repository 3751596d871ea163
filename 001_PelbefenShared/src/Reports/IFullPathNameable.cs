
/*
 * Defines types that hold a full path name in English, Polish and German, and return it for a
 * given language code.
 */
namespace Pelbefen.Shared.Reports
{
    public interface IFullPathNameable
    {
        string GetFullPathName(LanguageCode languageCode);
        void ChangeFullPathName(string en, string pl, string de);
        void CreateFullPathName(string en, string pl, string de);
    }
}
