/*
 * Favourite knowledge base posts parameters that add no members to WidgetParameters.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetFavouriteKnowledgeBasePostsParameters : WidgetParameters
    {

    }
}
