// Stands in for Kendo.Core.Export.ExportColumnSettings (Telerik UI for ASP.NET Core): one grid
// column as the client sends it for a server-side export.
namespace Kendo.Core.Export;

public class ExportColumnSettings
{
    public string Field { get; set; }

    public string Title { get; set; }

    public string Width { get; set; }

    public bool Hidden { get; set; }
}
