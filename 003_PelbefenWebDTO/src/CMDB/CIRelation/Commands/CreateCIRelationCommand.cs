/*
 * Request to create a parent-to-child relation: it carries one child id and an optional list of
 * child ids, the relation type, attribute values and optional issue and author data.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.CIRelation.Commands
{
    public class CreateCIRelationCommand : CreateCommand
    {
        public Guid ParentCIId { get; set; }
        public Guid ChildCIId { get; set; }
        public List<Guid>? ChildCIIds { get; set; }
        public Guid RelationTypeId { get; set; }

        public List<AttributeValueForManipulationDto>? AttributeValues { get; set; }
        public Guid? CreatingIssueId { get; set; }
        public Guid? CreatingIssueRelationId { get; set; }   
        public string? CreatedBy { get; set; }
        public Guid? CreatedByUserId { get; set; }
        /// <summary>
        /// Set to the UTC time at which the command object is constructed, unless a value is
        /// assigned afterwards.
        /// </summary>
        public DateTime CreatedDate { get; set; } = DateTime.UtcNow;
    }
}
