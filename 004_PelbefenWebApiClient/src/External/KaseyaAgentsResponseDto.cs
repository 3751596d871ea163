/*
 * Names the paged response whose Result list holds KaseyaAgentDto records.
 */
namespace Pelbefen.Web.ApiClient.External
{
    public class KaseyaAgentsResponseDto : KaseyaBaseResponse<KaseyaAgentDto>
    {
    }
}
