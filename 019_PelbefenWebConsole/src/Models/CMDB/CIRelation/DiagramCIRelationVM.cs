/*
 * Carries one relation as a flat record for drawing a diagram. It holds the relation type with its
 * name and inverse name, and for each end the item id, type id, name, importance, fixed flag and
 * X/Y position. The constructor copies every value from a DiagramCIRelationDto without any
 * conversion.
 */
using Pelbefen.Web.DTO.CMDB.CIRelation;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelation
{
    public class DiagramCIRelationVM
    {
        public Guid Id { get; set; }
        public Guid CIRelationTypeId { get; set; }
        public string RelationName { get; set; }
        public string RelationInverseName { get; set; }

        public Guid ChildCIId { get; set; }
        public Guid ChildTypeCIId { get; set; }
        public string ChildCIName { get; set; }
        public int ChildCIImportance { get; set; }
        public bool ChildCIFixed { get; set; }
        /// <summary>
        /// Positions are decimal and copied unchanged, so they keep whatever scale the dto uses.
        /// </summary>
        public decimal ChildCIPositionX { get; set; }
        public decimal ChildCIPositionY { get; set; }

        public Guid ParentCIId { get; set; }
        public Guid ParentTypeCIId { get; set; }
        public string ParentCIName { get; set; }
        public int ParentCIImportance { get; set; }
        public bool ParentCIFixed { get; set; }
        public decimal ParentCIPositionX { get; set; }
        public decimal ParentCIPositionY { get; set; }

        /// <summary>
        /// Each assignment copies one independent field, so the order of the child, parent and name
        /// groups has no effect.
        /// </summary>
        public DiagramCIRelationVM(DiagramCIRelationDto dto)
        {
            Id = dto.Id;
            CIRelationTypeId = dto.CIRelationTypeId;
            ChildTypeCIId = dto.ChildTypeCIId;
            ChildCIId = dto.ChildCIId;
            ChildCIName = dto.ChildCIName; ;
            ChildCIImportance = dto.ChildCIImportance;
            ChildCIFixed = dto.ChildCIFixed;
            ChildCIPositionX = dto.ChildCIPositionX;
            ChildCIPositionY = dto.ChildCIPositionY;

            ParentCIId = dto.ParentCIId;
            ParentTypeCIId = dto.ParentTypeCIId;
            ParentCIName = dto.ParentCIName;
            ParentCIImportance = dto.ParentCIImportance;
            ParentCIFixed = dto.ParentCIFixed;
            ParentCIPositionX = dto.ParentCIPositionX;
            ParentCIPositionY = dto.ParentCIPositionY;

            RelationName = dto.RelationName;
            RelationInverseName = dto.RelationInverseName;
        }
    }
}
