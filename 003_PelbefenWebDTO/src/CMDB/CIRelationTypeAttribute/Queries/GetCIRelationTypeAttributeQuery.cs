/*
 * Fetches one relation type attribute link using only BaseQuery's fields.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Queries
{
    public class GetCIRelationTypeAttributeQuery : BaseQuery
    {
    }
}
