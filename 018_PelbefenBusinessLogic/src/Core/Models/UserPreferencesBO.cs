/*
 * Carries a user's preferred language.
 */
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Core.Models;
public class UserPreferencesBO
{
    public LanguageCode PreferedLanguage { get; set; }
}
