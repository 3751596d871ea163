/*
 * Has the same shape as ReportDataDto, but Data is typed object so it can hold a value of any
 * type. The extra constructors again cover the one-label and two-label forms.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class ReportUnitTypeDataDto : Pelbefen.Web.DTO.Common.BaseDto
{
    public ReportUnitTypeDataDto()
    {

    }

    /// <summary>
    /// CategoryField and both ids stay null in this form.
    /// </summary>
    public ReportUnitTypeDataDto(string field, object data)
    {
        Field = field;
        Data = data;
    }

    public ReportUnitTypeDataDto(string field, string categoryField, object data)
    {
        Field = field;
        CategoryField = categoryField;
        Data = data;
    }

    [Display(Name = "Group")]
    public string? Field { get; set; }

    [Display(Name = "Category field")]
    public string? CategoryField { get; set; }

    /// <summary>
    /// Non-nullable in declaration, but the parameterless constructor leaves it unset, so it is
    /// null until assigned.
    /// </summary>
    [Display(Name = "Data")]
    public object Data { get; set; }

    [ExcelIgnore]
    public string? GroupingObjectId { get; set; }

    [ExcelIgnore]
    public string? SubgroupingObjectId { get; set; }

}
