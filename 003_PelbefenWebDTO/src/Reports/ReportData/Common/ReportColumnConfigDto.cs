namespace Pelbefen.Web.DTO.Reports.ReportData.Common;

/// <summary>
/// One column of a dynamic report: the data field it shows and its title.
/// </summary>
public class ReportColumnConfigDto
{
    public string Field { get; set; }

    public string Title { get; set; }
}
