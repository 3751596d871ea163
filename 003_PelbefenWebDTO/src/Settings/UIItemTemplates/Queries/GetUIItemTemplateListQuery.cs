/*
 * List query that adds one nullable view definition id to the base fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.UIItemTemplates.Queries;

public class GetUIItemTemplateListQuery : BaseListQuery
{
    public Guid? ViewDefinitionId { get; set; }
}
