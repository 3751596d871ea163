/*
 * Template request adding no fields to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.ConfigurationTemplates.Queries
{
    public class GetConfigurationTemplateQuery : BaseQuery
    {
    }
}
