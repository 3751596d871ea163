/*
 * Reads workstation records from the "api/cmdb/DirectoryServiceWorkstations" route through
 * NewBaseReadClient. The two With... methods register a related-data name with AddWith and return
 * the same instance, so they can be chained before a read. IsAnyAttachedToOrganizationStructure
 * calls its own sub-route and reduces the returned list of booleans to one flag.
 * GetByOrganizationStrictureId writes a filter onto the shared _queryDto and then runs the
 * parameterless base list read.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.DirectoryService;
using Pelbefen.Web.DTO.CMDB.DirectoryService.Queries;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Document.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient;

public class DirectoryServiceWorkstationClient(WebApiClient client) : NewBaseReadClient<DirectoryServiceWorkstationDto, GetDirectoryServiceWorkstationListQuery>(client, "api/cmdb/DirectoryServiceWorkstations")
{

    public override async Task<ApiResponse<List<DirectoryServiceWorkstationDto>>> GetAllAsync(Microsoft.AspNetCore.Http.HttpRequest request)
    {
        return await base.GetAllAsync(request);
    }

    public DirectoryServiceWorkstationClient WithOrganizationalStructure()
    {
        AddWith(nameof(DirectoryServiceWorkstationDto.OrganizationalStructure));
        return this;
    }
        public DirectoryServiceWorkstationClient WithManagedBy()
        {
            AddWith("ManagedBy");
            return this;
        }

        public async Task<bool> IsAnyAttachedToOrganizationStructure(Guid organizationStructureId)
        {
            var responce = await _client.GetAsync<List<bool>>(
                (_routeUri + "/GetIsAnyAttachedToOrganizationStructure")
                .SetQueryParam("organizationStructureId", organizationStructureId));

            // Null content or an empty list gives false; otherwise the first element of the list
            // is the answer.
            return responce.Content?.FirstOrDefault() ?? false;
        }

        public async Task<List<DirectoryServiceWorkstationDto>> GetByOrganizationStrictureId(Guid organisationStructureId)
        {
            // The id stays on _queryDto after the call, because nothing in this class clears it.
            _queryDto.OrganizationStructureId = organisationStructureId;

            return await base.GetAllAsync();
        }

}
