/*
 * Serves the knowledge base posts widget by passing the chosen knowledge base id from the
 * parameters into the data object; validation accepts any parameters.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class KnowledgeBasePostsWidgetHandler : WidgetHandler<WidgetKnowledgeBasePostsParameters, WidgetKnowledgeBasePostsData>
    {
        public KnowledgeBasePostsWidgetHandler() : base("KnowledgeBasePostsWidget")
        {
        }

        protected override WidgetKnowledgeBasePostsData OnGetData(WidgetKnowledgeBasePostsParameters parameters)
        {
            // Only the id is forwarded; the posts themselves are not loaded here, and the id is
            // not checked against stored knowledge bases.
            return new WidgetKnowledgeBasePostsData()
            {
                KnowledgeBaseId = parameters.KnowledgeBaseId,
            };
        }

        protected override CommandResult OnValidateParameters(WidgetKnowledgeBasePostsParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
