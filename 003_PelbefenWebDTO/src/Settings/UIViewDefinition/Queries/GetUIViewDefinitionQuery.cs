/*
 * Empty BaseQuery subclass, the request type for reading a view definition.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;

public class GetUIViewDefinitionQuery : BaseQuery
{
}
