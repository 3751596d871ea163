/*
 * Tree of configuration groups. A null ParentId marks a root, and Children lists the groups nested
 * under this one.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Entities.Models;

public class ConfigurationGroupEF : HorizonEntityBase
{
    public string Name { get; set; }

    public Guid? ParentId { get; set; }
    public ConfigurationGroupEF? Parent { get; set; }

    public List<ConfigurationGroupEF>? Children { get; set; }
}
