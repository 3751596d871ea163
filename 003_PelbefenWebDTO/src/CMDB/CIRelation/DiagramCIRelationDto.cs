/*
 * Describes one relation as a diagram edge. It holds the relation type with its name and optional
 * inverse name. For each endpoint it holds the id, type id, name, importance, fixed flag and
 * decimal X/Y position.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.CIRelation
{
    public class DiagramCIRelationDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid CIRelationTypeId { get; set; }
        /// <summary>
        /// Declared non-null but null until assigned; the same holds for both CI names.
        /// </summary>
        public string RelationName { get; set; } = null!;
        public string? RelationInverseName { get; set; }

        public Guid ChildCIId { get; set; }
        public Guid ChildTypeCIId { get; set; }
        public string ChildCIName { get; set; } = null!;
        public int ChildCIImportance { get; set; }
        public bool ChildCIFixed { get; set; }
        public decimal ChildCIPositionX { get; set; }
        public decimal ChildCIPositionY { get; set; }

        public Guid ParentCIId { get; set; }
        public Guid ParentTypeCIId { get; set; }
        public string ParentCIName { get; set; } = null!;
        public int ParentCIImportance { get; set; }
        public bool ParentCIFixed { get; set; }
        public decimal ParentCIPositionX { get; set; }
        public decimal ParentCIPositionY { get; set; }

       
    }
}
