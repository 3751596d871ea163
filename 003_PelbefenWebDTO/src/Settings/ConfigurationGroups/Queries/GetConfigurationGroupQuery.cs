/*
 * Requests one configuration group using only BaseQuery's members.
 */
namespace Pelbefen.Web.DTO.Settings.ConfigurationGroups.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetConfigurationGroupQuery : BaseQuery
    {
    }
}
