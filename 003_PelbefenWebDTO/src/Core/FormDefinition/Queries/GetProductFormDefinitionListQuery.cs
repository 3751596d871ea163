/*
 * List query for product form definitions, optionally narrowed to one product type.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.FormDefinition.Queries
{
    public class GetProductFormDefinitionListQuery : BaseListQuery
    {
        public Guid? ProductTypeId { get; set; }
    }
}
