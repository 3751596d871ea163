/*
 * A priority entity with a translated name and a color. GetName returns the text for the given
 * language, or an empty string when Name is null or has no text for that language.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class JiraIssuePriority : JiraBaseModel, INameable
    {
        public Translation? Name { get; set; }
        public Guid? NameId { get; set; }
        public String? Color { get; set; }

        public String GetName(LanguageCode languageCode)
        {
            return Name?.GetText(languageCode) ?? "";
        }
    }
}
