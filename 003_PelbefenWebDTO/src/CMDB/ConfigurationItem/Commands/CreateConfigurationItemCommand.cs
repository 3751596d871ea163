/*
 * Request to create a configuration item with an optional type id and an optional list of
 * attribute values.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands
{
    public class CreateConfigurationItemCommand : CreateCommand
    {
        public Guid? CITypeId { get; set; }

        public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
    }
}
