/*
 * Lists CI relation attribute values, with a nullable ciRelationId that may be left unset.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Queries
{
    public class GetCIRelationAttributeValuesListQuery: BaseListQuery
    {
        public Guid? ciRelationId { get; set; }
    }
}
