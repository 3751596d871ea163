/*
 * Fetches one CI relation permit using only BaseQuery's fields.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationPermit.Queries
{
    public class GetCIRelationPermitQuery: BaseQuery
    {
    }
}
