/*
 * Inline variant of the widget-definition list query that inherits all of its filters; as a
 * distinct type it can be told apart from its base.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.Core.WidgetDefinition.Queries;


public class GetWidgetDefinitionListInlineListQuery : GetWidgetDefinitionListQuery
{
  
}
