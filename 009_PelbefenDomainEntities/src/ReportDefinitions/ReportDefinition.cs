/*
 * Describes a report definition: its translated name, with the older plain-string name kept as
 * obsolete, a description, module, chart type and data parameters string. It also carries optional
 * business object and report type numbers, an optional user identity, and an optional report
 * definition type.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System;

namespace Pelbefen.Domain.Entities.ReportDefinitions
{
    public class ReportDefinition : BaseModel
    {
        [Obsolete("Use NameId instead")]
        public string NameOld { get; set; }
        public Translation Name { get; set; }
        public Guid? NameId { get; set; }
        public string Description { get; set; }
        public ChartReportModule Module { get; set; }
        public int? BusinessObject { get; set; }
        public ChartType ChartType { get; set; }
        public string DataParameters { get; set; }
        public Guid? UserIdentityId { get; set; }
        public int? ReportType { get; set; }

        public UserIdentity UserIdentity { get; set; }

        public Guid? ReportDefinitionTypeId { get; set; }
        public ReportDefinitionType ReportDefinitionType { get; set; }

        /// <summary>
        /// Dereferences Name without a check, so it throws NullReferenceException when the
        /// translation is not loaded. The PhysicalInventoryAssetState GetName, by contrast, returns
        /// null in that case.
        /// </summary>
        public string GetName(LanguageCode languageCode)
        {
            return Name.GetText(languageCode);
        }
    }
}
