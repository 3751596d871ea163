/*
 * Holds one relation permit between a parent CI type and child CI types through a relation type.
 * It formats the permit as text in both directions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelationPermit
{
    public class CIRelationPermitVM
    {

        public Guid? Id { get; set; }

        [Required(ErrorMessage = "Configuration item type is required!")]
        public Guid? ParentCITypeId { get; set; }
        public string ParentCITypeName { get; set; }

        /// <summary>
        /// ChildCITypeIds carries the multi-select input, while ChildCITypeId and ChildCITypeName
        /// describe a single stored child for display.
        /// </summary>
        [Required(ErrorMessage = "Configuration item type is required!")]
        public List<Guid> ChildCITypeIds { get; set; }
        public Guid? ChildCITypeId { get; set; }
        public string ChildCITypeName { get; set; }

        [Required(ErrorMessage = "Relation type is required!")]
        public Guid? CIRelationTypeId { get; set; }
        public string CIRelationTypeName { get; set; }
        public string CIInverseRelationTypeName { get; set; }

        public CIRelationPermitVM()
        {
        }
        public CIRelationPermitVM(Guid parentCITypeId)
        {
            ParentCITypeId = parentCITypeId;
        }

        [Display(Name = "Relation")]
        public string RelationDisplayName => $"{ParentCITypeName} -> {CIRelationTypeName} -> {ChildCITypeName}";

        [Display(Name = "Inverse relation")]
        public string InverseRelationDisplayName => $"{ChildCITypeName} -> {CIInverseRelationTypeName} -> {ParentCITypeName}";
    }
}
