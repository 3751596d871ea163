/*
 * Carries the fields for creating a report definition. These are a name id or translation, a
 * description, a module, a chart type, business object and report type codes, data parameters as
 * text, an owner identity, and a definition type id and system code.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;

public class CreateReportDefinitionCommand : CreateCommand
{

    /// <summary>
    /// Nullable so that Required can reject an omitted value. The {0} in the message is replaced by
    /// the member's display name.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? NameId { get; set; }

    public TranslationDto? Name { get; set; }

    public string? Description { get; set; }

    public ChartReportModule Module { get; set; }

    public int? BusinessObject { get; set; }

    public ChartType ChartType { get; set; }

    public string? DataParameters { get; set; }

    public Guid? UserIdentityId { get; set; }

    public int? ReportType { get; set; }

    public Guid? ReportDefinitionTypeId { get; set; }

    public Guid? ReportDefinitionTypeSystemCode { get; set; }


}
