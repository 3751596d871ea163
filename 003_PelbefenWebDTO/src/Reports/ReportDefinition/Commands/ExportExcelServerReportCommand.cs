using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;

/// <summary>
/// Generates report Id as an Excel file on the server.
/// </summary>
public class ExportExcelServerReportCommand : Command
{
    public Guid Id { get; set; }
}
