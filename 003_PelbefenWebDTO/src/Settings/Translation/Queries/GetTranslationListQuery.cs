using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.Translation.Queries;

/// <summary>
/// Translations of a tenant (the caller's when TenantId is empty), by Key, or by language and
/// keys.
/// </summary>
public class GetTranslationListQuery : BaseListQuery
{
    public Guid TenantId { get; set; }

    public string? Key { get; set; }

    public LanguageCode? LanguageCode { get; set; }

    public List<string>? Keys { get; set; }
}
