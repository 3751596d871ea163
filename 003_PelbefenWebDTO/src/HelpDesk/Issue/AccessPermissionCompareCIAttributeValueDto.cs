/*
 * Extends AttributeDisplayValueDto with the definition Guid, the current relation value as text
 * and a nullable AccessPermissinoStatus change status.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class AccessPermissionCompareCIAttributeValueDto: AttributeDisplayValueDto
    {
        public Guid DefinitionId { get; set; }
        public string CurrentRelationValue { get; set; }
        public AccessPermissinoStatus? ChangeStatus { get; set; }
    }

}
