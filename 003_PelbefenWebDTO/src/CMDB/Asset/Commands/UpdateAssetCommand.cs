/*
 * Asset update input: UpdateCommand plus a list of attribute value entries, each an
 * AttributeValueForManipulationDto.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
    public class UpdateAssetCommand : UpdateCommand
    {
        public List<AttributeValueForManipulationDto> AttributeValueList { get; set; }

    }
}
