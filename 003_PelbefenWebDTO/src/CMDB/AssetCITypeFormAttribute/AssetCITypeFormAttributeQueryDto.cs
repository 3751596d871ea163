/*
 * Query filter for one CI type's form attributes; [Required] on the nullable ciTypeId rejects
 * null.
 */
using Pelbefen.Web.DTO.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute
{
    public class AssetCITypeFormAttributeQueryDto: BaseQueryDto
    {
        [Required]
        public Guid? ciTypeId { get; set; }
    }
}
