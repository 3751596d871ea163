/*
 * Request to change an existing relation's parent, child, relation type and attribute values.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.CIRelation.Commands
{
    public class UpdateCIRelationCommand : UpdateCommand
    {
        public Guid ParentCIId { get; set; }
        public Guid ChildCIId { get; set; }
        public Guid RelationTypeId { get; set; }        

        /// <summary>
        /// Nullable, so a request may leave out attribute values entirely.
        /// </summary>
        public List<AttributeValueForManipulationDto>? AttributeValues { get; set; }
    }
}
