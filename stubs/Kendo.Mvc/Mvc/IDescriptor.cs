// Stands in for Kendo.Mvc.IDescriptor (Telerik UI for ASP.NET Core): a descriptor read from its
// query-string form ("Member-asc", "Member-sum").
namespace Kendo.Mvc;

public interface IDescriptor
{
    void Deserialize(string source);
}
