/*
 * List query for form definitions of one CI relation type. Optional parent and child CI ids and CI
 * type ids narrow it further.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.FormDefinition.Queries
{
    public class GetCIRelationFormDefinitionListQuery : BaseListQuery
    {
        public Guid CIRelationTypeId { get; set; }
        public Guid? ParentCIId { get; set; }
        public Guid? ChildCIId { get; set; }
        public Guid? ParentCITypeId { get; set; }
        public Guid? ChildCITypeId { get; set; }
    }
}
