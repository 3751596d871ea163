/*
 * Ties one id to its own list of attribute values, and those values may nest further instances of
 * this type.
 */
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;
namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition
{
    public class IdValueWithAttributesDto : BaseDto
    {
        public Guid IdValue { get; set; }
        public List<AttributeValueForManipulationDto> Attributes { get; set; }
    }
}
