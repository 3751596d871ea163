using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AI.AIPromptDefinition.Queries
{ public class GetAIPromptDefinitionListQuery : BaseListQuery
    {
    }
}
