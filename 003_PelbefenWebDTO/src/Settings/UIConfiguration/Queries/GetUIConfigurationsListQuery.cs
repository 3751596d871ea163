/*
 * List query that adds two nullable fields, Key and ViewDefinitionId, to the base list query.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.UIConfiguration.Queries;

public class GetUIConfigurationsListQuery : BaseListQuery
{
    public string? Key { get; set; }
    public Guid? ViewDefinitionId { get; set; }
}
