/*
 * Describes a report definition type: its id, report type, module and business object codes,
 * translated name with name id, a hidden flag, an optional system code and an ordering index. The
 * module here is a plain int, unlike the ChartReportModule enum used by the queries.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using System;


namespace Pelbefen.Web.DTO.Reports.ReportDefinitionType;




    public class ReportDefinitionTypeDto : BaseDto
    {
        public Guid Id { get; set; }

        public int ReportType { get; set; }
        public int Module { get; set; }
        public int BusinessObject { get; set; }
        public string? NameTranslated { get; set; }
        public Guid? NameId { get; set; }

        public bool Hidden { get; set; }
        public Guid? SystemCode { get; set; }


    public int OrderIndex { get; set; }
}
