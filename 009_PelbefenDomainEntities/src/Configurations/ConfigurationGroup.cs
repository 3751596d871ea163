/*
 * A named configuration group in a tree, using ParentId and Children from TreeStructure plus a
 * Parent navigation.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Configurations;

public class ConfigurationGroup : TreeStructure<ConfigurationGroup>
{
    public string Name { get; set; }

    public ConfigurationGroup Parent { get; set; }
}
