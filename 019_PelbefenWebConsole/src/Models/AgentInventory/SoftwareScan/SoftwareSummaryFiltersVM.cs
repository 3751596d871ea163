/*
 * Optional list of organizational structure ids for filtering.
 */
namespace Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;

public class SoftwareSummaryFiltersVM
{
    public List<Guid>? OrganizationalStructures { get; set; }
}
