/*
 * Request to update a configuration item's attribute values; a null list means no values were
 * supplied.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands
{
    public class UpdateConfigurationItemCommand : UpdateCommand
    {
        public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
    }
}
