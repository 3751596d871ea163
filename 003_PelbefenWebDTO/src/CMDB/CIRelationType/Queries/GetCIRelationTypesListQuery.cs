/*
 * Lists relation types with two nullable guid parameters: a configuration item id and a system
 * asset CI type code.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.CIRelationType.Queries
{
    public class GetCIRelationTypesListQuery: BaseListQuery
    {
        public Guid? configurationItemId
        {
            get; set;
        }
        public Guid? SystemAssetCiTypeCode
        {
            get;set;
        }
    }
}
