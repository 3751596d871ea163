/*
 * Names the paged response whose Result list holds KaseyaAuditDto records.
 */
namespace Pelbefen.Web.ApiClient.External
{
    public class KaseyaAuditResponseDto : KaseyaBaseResponse<KaseyaAuditDto>
    {
    }
}
