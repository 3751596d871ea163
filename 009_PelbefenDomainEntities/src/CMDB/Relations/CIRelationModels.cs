/*
 * Defines the CMDB relation model. CIRelationPermit allows a relation type between a parent and a
 * child CI type and carries an IsInverse flag. CIRelationType holds translated names for both
 * directions of a relation. CIRelationTypeAttribute links a relation type to an attribute
 * definition. The factory methods build new rows, each with a fresh Id.
 */
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using System;

namespace Pelbefen.Domain.Entities.CMDB.Relations
{
    public class CIRelationPermit : BaseModel
    {
        // DB Columns
        public AssetCIType ParentCIType { get; set; }
        public AssetCIType ChildCIType { get; set; }
        public CIRelationType RelationType { get; set; }
        public bool IsInverse { get; set; }

        /// <summary>
        /// The navigations are stubs that carry only Id, so the permit points at existing CI types
        /// and an existing relation type by key; their other fields stay unset.
        /// </summary>
        public static CIRelationPermit Create(Guid parentCITypeId, Guid childCITypeId, Guid relationTypeId, bool isInverse = false)
        {
            return new CIRelationPermit()
            {
                Id = Guid.NewGuid(),
                ParentCIType = new AssetCIType { Id = parentCITypeId },
                ChildCIType = new AssetCIType { Id = childCITypeId },
                RelationType = new CIRelationType { Id = relationTypeId },
                IsInverse = isInverse
            };
        }
    }
    public class CIRelationType : BaseModel
    {
        // DB Columns
        [Obsolete("Migrate to NameId")]
        public string? NameOld { get; set; }
        public Translation Name { get; set; }
        public Guid? NameId { get; set; }
        [Obsolete("Migrate to InverseNameId")]
        public string? InverseNameOld { get; set; }
        public Translation InverseName { get; set; }
        public Guid? InverseNameId { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// Defines which entity drives permissions for CIs of this relation type.
        /// </summary>
        public bool AccessPermissionType { get; set; }

        /// <summary>
        /// system type relation code was used to be able to order relation types for listing.
        /// </summary>
        public Guid? SystemRelationCode { get; set; }
        /// <summary>
        /// The name argument only feeds the translation keys; the display text comes from the
        /// per-language arguments, passed positionally to Translation.Create. Example: name "Hosts"
        /// gives the keys CIRelation_Name_Hosts and CIRelation_InverseName_Hosts. Description and
        /// AccessPermissionType keep their default values.
        /// </summary>
        public static CIRelationType CreateSystem(string name, string enName, string plName, string deName, string esName, string viName, string nlName, string enInverse, string plInverse, string deInverse, string esInverse, string viInverse, string nlInverse, Guid systemRelationCode)
        {
            return new CIRelationType()
            {
                Id = Guid.NewGuid(),
                Name = Translation.Create($"CIRelation_Name_{name}", enName, plName, deName, esName, viName, nlName),
                InverseName = Translation.Create($"CIRelation_InverseName_{name}", enInverse, plInverse, deInverse, esInverse, viInverse, nlInverse),
                SystemRelationCode = systemRelationCode
            };

        }
    }

    /// <summary>
    /// Joins a relation type to an attribute definition through navigations only; no key columns
    /// are declared in this class.
    /// </summary>
    public class CIRelationTypeAttribute : BaseModel
    {
        public CIRelationType CIRelationType { get; set; }
        public AttributeDefinition Attribute { get; set; }
    }
}
