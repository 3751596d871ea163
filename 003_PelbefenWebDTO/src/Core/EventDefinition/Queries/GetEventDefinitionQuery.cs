/*
 * Single event definition query whose members all come from BaseQuery.
 */
namespace Pelbefen.Web.DTO.Core.EventDefinition.Queries;

public class GetEventDefinitionQuery : BaseQuery
{
}
