/*
 * Diagram node for a configuration item that adds an optional icon resource id and a root flag to
 * the id and name kept by the base node.
 */
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;

public class ConfigurationItemDiagramNodeVM : DiagramNodeVM
{
    public ConfigurationItemDiagramNodeVM()
    { }

    public ConfigurationItemDiagramNodeVM(Guid? iconFileResourceId, string id, string name) : base(id, name)
    {
        IconFileResourceId = iconFileResourceId;
    }

    public Guid? IconFileResourceId { get; set; }
    public bool IsRoot { get; set; }
}
