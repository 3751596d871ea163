/*
 * Join row that assigns an attribute definition to a relation type. Both keys are required, and
 * both navigations are virtual.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class ConfigurationItemRelationTypeAttributeEF : HorizonEntityBase
{
    public Guid ConfigurationItemRelationTypeId { get; set; }
    public Guid ConfigurationItemRelationAttributeId { get; set; }
    public virtual AttributeDefinitionEF ConfigurationItemRelationAttribute { get; set; }
    public virtual ConfigurationItemRelationTypeEF ConfigurationItemRelationType { get; set; }
}
