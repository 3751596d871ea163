/*
 * Requests a single attribute definition using only what BaseQuery carries.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries
{
    public class GetAttributeDefinitionQuery : BaseQuery
    {
    }
}
