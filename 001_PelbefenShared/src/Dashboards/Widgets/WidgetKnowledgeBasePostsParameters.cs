/*
 * Knowledge base posts widget parameters, holding the chosen knowledge base's Guid.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.Dashboards.Widgets;

public class WidgetKnowledgeBasePostsParameters : WidgetParameters {
    public Guid KnowledgeBaseId { get; set; }
}
