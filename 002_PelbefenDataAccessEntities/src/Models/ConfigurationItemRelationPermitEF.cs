/*
 * Row of three required Guid keys, a parent CI type, a child CI type and a relation type, each
 * with its navigation. Relation types list these rows in their ConfigurationItemRelationPermit
 * collection.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class ConfigurationItemRelationPermitEF : HorizonEntityBase
{
    public Guid ParentConfigurationItemTypeId { get; set; }
    public Guid ChildConfigurationItemTypeId { get; set; }
    public Guid ConfigurationItemRelationTypeId { get; set; }

    public Pelbefen.DataAccess.Entities.Models.AssetCITypeEF ChildConfigurationItemType { get; set; }
    public ConfigurationItemRelationTypeEF ConfigurationItemRelationType { get; set; }
    public Pelbefen.DataAccess.Entities.Models.AssetCITypeEF ParentConfigurationItemType { get; set; }
}
