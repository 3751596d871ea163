/*
 * Relation type entity with a translated name and a translated inverse name, a description, a
 * boolean access-permission flag and an optional system code. It owns the relations of this type,
 * the permit rows and the attribute assignments.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Translations;

namespace Pelbefen.DataAccess.Entities.Models;

public class ConfigurationItemRelationTypeEF : HorizonEntityBase
{
    public ConfigurationItemRelationTypeEF()
    {
        // All three collections start empty, so a new type can take children without null checks.
        // The setters can still replace them.
        ConfigurationItemRelation = new HashSet<ConfigurationItemRelationEF>();
        ConfigurationItemRelationPermit = new HashSet<ConfigurationItemRelationPermitEF>();
        ConfigurationItemRelationTypeAttribute = new HashSet<ConfigurationItemRelationTypeAttributeEF>();
    }

    /// <summary>
    /// [Obsolete] on NameOld and InverseNameOld only brings compiler warnings where they are used.
    /// </summary>
    [Obsolete("This property is not really obsolete, but will update database structure")]
    public string NameOld { get; set; }
    public TranslationEF Name { get; set; }
    public Guid? NameId { get; set; }

    [Obsolete("This property is not really obsolete, but will update database structure")]
    public string InverseNameOld { get; set; }
    public TranslationEF InverseName { get; set; }
    public Guid? InverseNameId { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// Despite its name, AccessPermissionType is a bool, so it holds only true or false.
    /// </summary>
    public bool AccessPermissionType { get; set; }
    public Guid? SystemRelationCode { get; set; }

    /// <summary>
    /// -- Navigation property for relations
    /// </summary>
    public ICollection<ConfigurationItemRelationEF> ConfigurationItemRelation { get; set; }

    public ICollection<ConfigurationItemRelationPermitEF> ConfigurationItemRelationPermit { get; set; }

    public ICollection<ConfigurationItemRelationTypeAttributeEF> ConfigurationItemRelationTypeAttribute { get; set; }
}
