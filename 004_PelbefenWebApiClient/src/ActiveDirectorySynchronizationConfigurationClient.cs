using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Queries;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Provides methods for configuring and retrieving Active Directory synchronization configurations via an underlying
    /// web API client.
    /// </summary>
    /// <remarks>This client extends the base client with support for including the related domain controller
    /// and task scheduler definition in queries, and for querying by organization.</remarks>
    public class ActiveDirectorySynchronizationConfigurationClient(
        WebApiClient client): NewBaseClient<
            DirectoryServiceSynchronizationConfigurationDto,
            CreateActiveDirectorySynchronizationConfigurationCommand,
            UpdateActiveDirectorySynchronizationConfigurationCommand, 
            GetActiveDirectorySynchronizationConfigurationsListQuery>(client,"api/settings/ActiveDirectorySynchronizationConfigurations")
    {
        /// <summary>
        /// Include methods change this instance and return it, so they can be chained before a
        /// query.
        /// </summary>
        public ActiveDirectorySynchronizationConfigurationClient WithDomainController()
        {
            AddWith("DomainController");
            return this;
        }

        public ActiveDirectorySynchronizationConfigurationClient WithTaskSchedulerDefinition()
        {
            AddWith("TaskSchedulerDefinition");
            return this;
        }

        /// <summary>
        /// This overload saves the organization filter on the shared query object, where it remains
        /// for later calls on the same instance.
        /// </summary>
        public Task<List<DirectoryServiceSynchronizationConfigurationDto>> GetAllAsync(Guid organizationId)
        {
            _queryDto.OrganizationId = organizationId;
            // Calls the base method directly so the parameterless overload runs with the filter
            // already set.
            return base.GetAllAsync();
        }
    }
}
