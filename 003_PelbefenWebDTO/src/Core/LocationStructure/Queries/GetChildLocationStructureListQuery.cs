/*
 * List query for child locations, optionally of the parent given by ParentId.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.LocationStructure.Queries
{
    public class GetChildLocationStructureListQuery : BaseListQuery
    {
        public Guid? ParentId { get; set; }
    }
}
