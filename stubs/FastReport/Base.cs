// Stands in for FastReport.Base: the root of the report object tree; Report names the report an
// object belongs to (a report is its own), Name is the object's name.
namespace FastReport;

public abstract class Base
{
    public string Name { get; set; }

    public Report Report => this as Report;

    public void SetName(string value)
    {
        Name = value;
    }
}
