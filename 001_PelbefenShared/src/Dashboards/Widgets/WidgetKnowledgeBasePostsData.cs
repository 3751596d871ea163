/*
 * Knowledge base posts widget data, carrying the knowledge base's Guid identifier.
 */
namespace Pelbefen.Shared.Dashboards.Widgets;

public class WidgetKnowledgeBasePostsData : WidgetData {
    public Guid KnowledgeBaseId { get; set; }
}
