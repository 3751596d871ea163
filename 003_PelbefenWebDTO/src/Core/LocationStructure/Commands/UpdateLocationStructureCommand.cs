/*
 * Update command that sets a location's optional parent and its attribute values. Unlike the
 * create command, it carries no organization id.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.LocationStructure.Commands
{
    public class UpdateLocationStructureCommand : UpdateCommand
    {
        public Guid? ParentId { get; set; }
        public List<AttributeValueForManipulationDto> AttributeValues { get; set; }
    }
}
