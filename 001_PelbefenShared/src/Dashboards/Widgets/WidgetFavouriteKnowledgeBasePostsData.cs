/*
 * Favourite knowledge base posts data that adds no members to WidgetData.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetFavouriteKnowledgeBasePostsData : WidgetData
    {

    }
}
