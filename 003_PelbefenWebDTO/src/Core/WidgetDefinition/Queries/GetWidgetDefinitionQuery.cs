/*
 * Single widget-definition query with no fields beyond its base.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.WidgetDefinition.Queries;


public class GetWidgetDefinitionQuery : BaseQuery
{
 
}
