/*
 * Describes one directed link between two configuration items. Each end is given by a parent or
 * child id, with an optional expanded object beside it. The link also carries its relation type,
 * an optional organizational and location scope, attribute values and a disabled flag.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.CIRelation
{
    public class CIRelationDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid ParentCIId { get; set; }

        public ConfigurationItemDto? ParentCI { get; set; }

        public Guid ChildCIId { get; set; }

        public ConfigurationItemDto? ChildCI { get; set; }

        public CIRelationTypeDto? RelationType { get; set; }
        
        public Guid RelationTypeId { get; set; }

        public Guid? OrganizationalStructureId { get; set; }
        public Guid? LocationStructureId { get; set; }

        /// <summary>
        /// Starts as an empty list, so readers can enumerate it without a null check.
        /// </summary>
        public List<AttributeValueDto> AttributeValues { get; set; } = new List<AttributeValueDto>();
        public bool Disabled { get; set; } = false;
    }
}
