/*
 * Carries the editable report definition fields. It matches the create command except that
 * BusinessObject and ReportDefinitionTypeId are absent, so an update carries neither.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;

public class UpdateReportDefinitionCommand : UpdateCommand
{

    /// <summary>
    /// Nullable so that Required rejects a missing name id rather than accepting a default value.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? NameId { get; set; }

    public TranslationDto? Name { get; set; }

    public string? Description { get; set; }

    public ChartReportModule Module { get; set; }

    public ChartType ChartType { get; set; }

    public string? DataParameters { get; set; }

    public Guid? UserIdentityId { get; set; }

    public int? ReportType { get; set; }

    public Guid? ReportDefinitionTypeSystemCode { get; set; }

}
