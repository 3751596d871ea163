// Stands in for FastReport.Web.WebReport: a report with its viewer/designer settings; each web report
// is kept (by ID, for a limited time) so the designer's save request can reach it.
using System.Collections.Concurrent;

namespace FastReport.Web;

public class WebReport
{
    private static readonly ConcurrentDictionary<string, (WebReport Report, DateTime Created)> cache = new();
    private static readonly TimeSpan lifetime = TimeSpan.FromMinutes(30);

    public WebReport()
    {
        DateTime now = DateTime.UtcNow;
        foreach (var entry in cache.Where(x => now - x.Value.Created > lifetime).ToList())
        {
            cache.TryRemove(entry.Key, out _);
        }
        cache[ID] = (this, now);
    }

    public string ID { get; } = Guid.NewGuid().ToString("N");

    public Report Report { get; set; } = new();

    public string Width { get; set; } = "";

    public string Height { get; set; } = "";

    public WebReportMode Mode { get; set; } = WebReportMode.Preview;

    public DesignerSettings Designer { get; set; } = new();

    public ToolbarSettings Toolbar { get; set; } = new();

    internal static WebReport Find(string id) =>
        id != null && cache.TryGetValue(id, out var entry) ? entry.Report : null;
}

public enum WebReportMode
{
    Preview,
    Designer,
    Dialog,
}

public class DesignerSettings
{
    public string Path { get; set; } = "";

    /// <summary>Called with the report's ID, its file name and the designed template when the designer saves.</summary>
    public Func<string, string, string, string> SaveMethod { get; set; }

    public bool ScriptCode { get; set; }
}

public class ToolbarSettings
{
    public bool Show { get; set; } = true;

    public ExportMenuSettings Exports { get; set; } = new();
}

public class ExportMenuSettings
{
    public bool ShowPreparedReport { get; set; } = true;

    public bool ShowPdfExport { get; set; } = true;

    public bool ShowExcel2007Export { get; set; } = true;

    public bool ShowWord2007Export { get; set; } = true;

    public bool ShowPowerPoint2007Export { get; set; } = true;

    public bool ShowTextExport { get; set; } = true;

    public bool ShowRtfExport { get; set; } = true;

    public bool ShowXpsExport { get; set; } = true;

    public bool ShowOdsExport { get; set; } = true;

    public bool ShowOdtExport { get; set; } = true;

    public bool ShowXmlExcelExport { get; set; } = true;

    public bool ShowDbfExport { get; set; } = true;

    public bool ShowCsvExport { get; set; } = true;

    public bool ShowMhtExport { get; set; } = true;
}
