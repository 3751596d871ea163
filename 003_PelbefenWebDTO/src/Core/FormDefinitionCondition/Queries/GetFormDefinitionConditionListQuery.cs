/*
 * List query for conditions, optionally limited to those assigned to one form definition.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.FormDefinitionCondition.Queries
{
    public class GetFormDefinitionConditionListQuery : BaseListQuery
    {
        public Guid? AssignedToFormDefinitionId { get; set; }
    }
}
