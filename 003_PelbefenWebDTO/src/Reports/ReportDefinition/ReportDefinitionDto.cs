/*
 * Holds a report definition as plain settable properties with no logic: its id, name, description,
 * chart module and type, data parameters, and optional links to a user identity and a report
 * definition type.
 */
namespace Pelbefen.Web.DTO.Reports.ReportDefinition
{
    using System;

    using Pelbefen.Shared;
    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Core.UserIdentity;
    using Pelbefen.Web.DTO.Settings.Translation;

    public class ReportDefinitionDto : BaseDto
    {
        public Guid Id { get; set; }
        public string NameTranslated { get; set; }
        /// <summary>
        /// NameId and Name are both nullable and set separately, so either can be present without
        /// the other.
        /// </summary>
        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }
        public string Description { get; set; }
        public ChartReportModule Module { get; set; }
        public int? BusinessObject { get; set; }
        public ChartType ChartType { get; set; }
        public string DataParameters { get; set; }
        public Guid? UserIdentityId { get; set; }
        public int? ReportType { get; set; }
        public Guid? ReportDefinitionTypeId { get; set; }
        public UserIdentityDto? UserIdentity { get; set; }
    }
}
