/*
 * Holds a table whose shape is decided at run time, as column configurations plus rows of
 * name-to-value dictionaries.
 */
using Pelbefen.Web.DTO.Reports.ReportData.Common;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class ReportDataDynamicDto : Pelbefen.Web.DTO.Common.BaseDto
{
    public ReportDataDynamicDto()
    {

    }

    /// <summary>
    /// Not initialised, so this list and Data are both null until assigned.
    /// </summary>
    public List<ReportColumnConfigDto> Columns { get; set; }

    public List<Dictionary<string, object>> Data { get; set; }
    
}
