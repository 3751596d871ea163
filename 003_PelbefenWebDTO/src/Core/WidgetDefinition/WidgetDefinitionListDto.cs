/*
 * Compact widget-definition row with an id, a nullable title and a type.
 */
using System;

namespace Pelbefen.Web.DTO.Core.WidgetDefinition;

public class WidgetDefinitionListDto
{
    public Guid Id { get; set; }
    public string? Title { get; set; }
    public string Type { get; set; }
}
