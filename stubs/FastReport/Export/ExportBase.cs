// Stands in for FastReport.Export.ExportBase.
namespace FastReport.Export;

public abstract class ExportBase : IDisposable
{
    public bool ShowProgress { get; set; }

    internal abstract void Export(Report report, Stream stream);

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}
