/*
 * Describes a permitted relation between a parent CI type and a child CI type under a relation
 * type. It holds full nested type objects rather than ids, plus an IsInverse flag.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using System;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationPermit
{
    public  class  CIRelationPermitDto: BaseDto
    {
        public Guid Id { get; set; }

        public AssetCITypeDto ParentCIType { get; set; }
        public AssetCITypeDto ChildCIType { get; set; }
      
        public CIRelationTypeDto RelationType { get; set; }
        public bool IsInverse { get; set; }
    }
}
