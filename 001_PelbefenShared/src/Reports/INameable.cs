/*
 * Gives a name per language, and renaming does nothing unless an implementer overrides it.
 */
namespace Pelbefen.Shared.Reports;

public interface INameable
{
    string GetName(LanguageCode languageCode);

    void ChangeName(string en, string pl, string de)
    {
    }
}
