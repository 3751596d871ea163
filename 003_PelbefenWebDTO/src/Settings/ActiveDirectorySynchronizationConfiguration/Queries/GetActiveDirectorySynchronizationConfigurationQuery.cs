/*
 * Requests one synchronization configuration with nothing beyond BaseQuery's members.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetActiveDirectorySynchronizationConfigurationQuery : BaseQuery
    {
    }
}
