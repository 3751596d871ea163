/*
 * Holds a person's preferred language as a LanguageCode value.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Core.Person;

public class PersonalPreferencesDto
{
    public LanguageCode PreferedLanguage { get; set; }
}
