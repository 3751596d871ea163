/*
 * Create command for a location under an optional parent, tied to an organization. Its data is
 * supplied as attribute values, not as named fields.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.LocationStructure;

namespace Pelbefen.Web.DTO.Core.LocationStructure.Commands
{
    public class CreateLocationStructureCommand : CreateCommand
    {
        public Guid? ParentId { get; set; }
        
        /// <summary>
        /// As a value type, an unset OrganizationId is Guid.Empty and still passes Required.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid OrganizationId { get; set; }

        public List<AttributeValueForManipulationDto> AttributeValues { get; set; }
    }
}
