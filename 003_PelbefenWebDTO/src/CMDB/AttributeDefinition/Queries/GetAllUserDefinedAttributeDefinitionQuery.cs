/*
 * Lists user-defined attribute definitions using only what BaseListQuery carries.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries
{
    public class GetAllUserDefinedAttributeDefinitionQuery : BaseListQuery
    {
    }
}
