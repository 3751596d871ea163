/*
 * Holds one generic report point: a group label, an optional category label and a numeric value,
 * with both object ids excluded from Excel export. The constructors cover the one-label and
 * two-label shapes.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.DTO.Reports.ReportData;

public class ReportDataDto : Pelbefen.Web.DTO.Common.BaseDto
{
    public ReportDataDto()
    {

    }

    /// <summary>
    /// One-label form. CategoryField and both ids stay null.
    /// </summary>
    public ReportDataDto(string field, double data)
    {
        Field = field;
        Data = data;
    }
    

    /// <summary>
    /// Two-label form. Both ids still stay null and must be set separately.
    /// </summary>
    public ReportDataDto(string field, string categoryField, double data)
    {
        Field = field;
        CategoryField = categoryField;
        Data = data;
    }

    [Display(Name="Group")]
    public string? Field { get; set; }

    [Display(Name="Category field")]
    public string? CategoryField { get; set; }

    [Display(Name="Data")]
    public double Data { get; set; }

    [ExcelIgnore]
    public string? GroupingObjectId { get; set; }

    [ExcelIgnore]
    public string? SubgroupingObjectId { get; set; }
}
