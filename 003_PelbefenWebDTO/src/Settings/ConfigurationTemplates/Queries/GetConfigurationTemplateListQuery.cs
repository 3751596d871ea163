/*
 * List query for configuration templates, filtered by a non-nullable Guid Key.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.ConfigurationTemplates.Queries
{
    public class GetConfigurationTemplateListQuery : BaseListQuery
    {
        public Guid Key { get; set; }
    }
}
