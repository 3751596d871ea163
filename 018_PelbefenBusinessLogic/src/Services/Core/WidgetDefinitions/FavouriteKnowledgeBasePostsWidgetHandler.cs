/*
 * Serves the favourite knowledge base posts widget with an empty data object; nothing from the
 * parameters is used, so no post list is built here, and validation always reports OK.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class FavouriteKnowledgeBasePostsWidgetHandler : WidgetHandler<WidgetFavouriteKnowledgeBasePostsParameters, WidgetFavouriteKnowledgeBasePostsData>
    {
        public FavouriteKnowledgeBasePostsWidgetHandler() : base("FavouriteKnowledgeBasePostsWidget")
        {
        }

        protected override WidgetFavouriteKnowledgeBasePostsData OnGetData(WidgetFavouriteKnowledgeBasePostsParameters parameters)
        {
            // Returns a default-constructed data object regardless of the parameters passed in.
            return new WidgetFavouriteKnowledgeBasePostsData();
        }

        protected override CommandResult OnValidateParameters(WidgetFavouriteKnowledgeBasePostsParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
