/*
 * Names the paged response whose Result list holds KaseyaCustomFieldDto records.
 */
namespace Pelbefen.Web.ApiClient.External
{
    public class KaseyaCustomFieldsResponseDto : KaseyaBaseResponse<KaseyaCustomFieldDto>
    {
    }
}
