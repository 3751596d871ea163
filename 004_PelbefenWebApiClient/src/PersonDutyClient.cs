/*
 * Wraps the person-duty endpoints. The generic base client is typed with the duty DTO, its
 * commands and its list query. WithPerson asks the base to include each duty's person, and a
 * separate route lists active duties.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Commands;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Queries;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.PersonDuty;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class PersonDutyClient : NewBaseClient<PersonDutyDto, CreatePersonDutyCommand, UpdatePersonDutyCommand, GetPersonDutiesListQuery>
    {
        public PersonDutyClient(WebApiClient apiClient) : base(apiClient, "api/core/personDuties")
        {
        }
        /// <summary>
        /// Returns the same client so it can be chained in front of a read call.
        /// </summary>
        public PersonDutyClient WithPerson()
        {
            AddWith(nameof(PersonDutyDto.Person));
            return this;
        }
        public async Task<List<PersonDutyDto>?> GetActivePersonDuties()
        {
            var q = new GetActivePersonDutiesListQuery()
            {
            };
            // No property is set on the query object before Flurl flattens it into the query
            // string. The typed GET result may be null.
            var req = $"{_routeUri}/GetActivePersonDuties".SetQueryParams(q);
            return await _client.GetAsync<List<PersonDutyDto>>(req.ToString());
        }
    }
}
