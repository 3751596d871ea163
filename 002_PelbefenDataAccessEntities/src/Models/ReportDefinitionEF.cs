/*
 * Stores a chart report setup. The name exists both as an Old string and as a translation link,
 * alongside the description, module, chart type, data parameters as text, an optional owning user
 * identity and an optional report definition type.
 */
using System;
#pragma warning disable CS8632

namespace Pelbefen.DataAccess.Entities.Models
{
    public class ReportDefinitionEF : HorizonEntityBase
    {
        public string? NameOld { get; set; }
	    public virtual Translations.TranslationEF? Name { get; set; }
	    public Guid? NameId { get; set; }
        public string? Description { get; set; }
        public Shared.ChartReportModule Module { get; set; }
        public int? BusinessObject { get; set; }
        public Shared.ChartType ChartType { get; set; }
        public string? DataParameters { get; set; }
        public Guid? UserIdentityId { get; set; }
        /// <summary>
        /// A nullable int here, while ReportDefinitionTypeEF keeps a non-nullable ReportType of its
        /// own.
        /// </summary>
        public int? ReportType { get; set; }

        public UserIdentityEF? UserIdentity { get; set; }

        public Guid? ReportDefinitionTypeId { get; set; }

        public ReportDefinitionTypeEF? ReportDefinitionType { get; set; }
    }
}
