/*
 * Pairs a BusinessObjectType with a localizer so the console can show a translated name for a data
 * access level category. DisplayName is recomputed on every read from the current
 * AccessLevelCategory, so changing the category later changes the name. The localizer is fixed at
 * construction, and only the two constructors that take it make DisplayName usable for listed
 * categories.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class DataAccessLevelCategoryVM
    {
        /// <summary>
        /// Readonly and set only by constructors; it stays null when the parameterless constructor
        /// is used.
        /// </summary>
        private readonly IStringLocalizer localizer;

        public BusinessObjectType AccessLevelCategory { get; set; }

        public string DisplayName
        {
            get
            {
                // Maps each listed category to a localizer key written in English and returns its
                // localized Value; CIRelation and ConfigurationItemRelationType share one key, so
                // they display identically. Any other category, including an undefined number cast
                // to the enum, falls to string.Empty without touching the localizer. If localizer
                // is null, a listed category throws NullReferenceException at the indexer, while
                // an unlisted one still returns string.Empty.
                return AccessLevelCategory switch
                {
                    BusinessObjectType.KnowledgeBasePost => localizer["KnowledgeBase"].Value,
                    BusinessObjectType.Issue => localizer["Issue"].Value,
                    BusinessObjectType.IssueWorklog => localizer["Issue work log"].Value,
                    BusinessObjectType.ConfigurationItem => localizer["Configuration item"].Value,
                    BusinessObjectType.ConfigurationItemType => localizer["Configuration item type"].Value,
                    BusinessObjectType.IssueCategory => localizer["IssueCategory"].Value,
                    BusinessObjectType.Report => localizer["Report"].Value,
                    BusinessObjectType.MHUserGroup => localizer["User group"].Value,
                    BusinessObjectType.Asset => localizer["Asset"].Value,
                    BusinessObjectType.AssetType => localizer["Asset type"].Value,
                    BusinessObjectType.CIRelation => localizer["Configuration item relation"].Value,
                    BusinessObjectType.ConfigurationItemRelationType => localizer["Configuration item relation"].Value,
                    BusinessObjectType.IssueCommentTemplate => localizer["Issue comment template"].Value,
                    BusinessObjectType.Document => localizer["Document"].Value,
                    BusinessObjectType.DocumentType => localizer["Document type"].Value,
                    BusinessObjectType.OrganizationType => localizer["Organization type"].Value,
                    BusinessObjectType.Printout => localizer["Printout"].Value,
                    BusinessObjectType.DocumentMenuCustomAction => localizer["Document menu custom action"].Value,
                    BusinessObjectType.MHUser => localizer["Person"].Value,
                    BusinessObjectType.Contact => localizer["Contact"].Value,
                    BusinessObjectType.DomainController => localizer["Domain controller"].Value,
                    BusinessObjectType.NetworkDefinition => localizer["Network definition"].Value,
                    BusinessObjectType.DatabaseConnection => localizer["Database connection"].Value,
                    BusinessObjectType.WidgetDefinition => localizer["Widget definition"].Value,
                    BusinessObjectType.Organization => localizer["Organization"].Value,
                    BusinessObjectType.OrganizationalStructure => localizer["Organizational structure"].Value,
                    BusinessObjectType.LocationStructure => localizer["Location structure"].Value,
                    BusinessObjectType.Absence => localizer["Absence"].Value,
                    BusinessObjectType.AbsenceType => localizer["Absence type"].Value,
                    BusinessObjectType.Protocol => localizer["Protocol"].Value,
                    BusinessObjectType.Announcement => localizer["Announcement"].Value,
                    BusinessObjectType.RuleDefinition => localizer["Rule definitions"].Value,
                    BusinessObjectType.CRUContract => localizer["CRU contracts"].Value,
                    BusinessObjectType.DesktopAgent => localizer["Desktop agent"].Value,
                    _ => string.Empty
                };
            }
        }

        /// <summary>
        /// Leaves localizer null and AccessLevelCategory at the enum's zero value; DisplayName then
        /// works only for categories missing from the switch.
        /// </summary>
        public DataAccessLevelCategoryVM() { }

        /// <summary>
        /// The category stays at the enum's zero value until AccessLevelCategory is assigned.
        /// </summary>
        public DataAccessLevelCategoryVM(IStringLocalizer localizer)
        {
            this.localizer = localizer;
        }

        /// <summary>
        /// Sets both parts at once; for example BusinessObjectType.Absence yields
        /// localizer["Absence"].Value from DisplayName.
        /// </summary>
        public DataAccessLevelCategoryVM(BusinessObjectType levelCategory, IStringLocalizer localizer)
        {
            AccessLevelCategory = levelCategory;
            this.localizer = localizer;
        }
    }
}
