/*
 * Batch update for one CI type's form: CTypeId names the type and Attributes lists the entries. It
 * is based on Command, not UpdateCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Commands
{
    public class UpdateAssetCITypeFormAttributesCommand: Command
    {
        [Required]
        public Guid CTypeId { get; set; }

        public List<AssetCITypeFormAttributeForUpdateDto> Attributes { get; set; }
    }
}
