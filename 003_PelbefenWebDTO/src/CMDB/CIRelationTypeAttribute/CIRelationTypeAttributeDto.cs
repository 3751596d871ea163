/*
 * Links one relation type, held by id, to an attribute definition carried as a full
 * AttributeDefinitionDto.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute
{
    public class CIRelationTypeAttributeDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid CIRelationTypeId { get; set; }

        public AttributeDefinitionDto Attribute { get; set; }
    }
}
