/*
 * Gives access to the issue priority matrix resources under api/HelpDesk/IssuePrioritiesMatrix.
 * Every operation comes from the generic base class, typed by the matrix DTO, its create and
 * update commands and its list query.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Queries;

namespace Pelbefen.Web.ApiClient;

public class IssuePriorityMatrixClient : NewBaseClient<IssuePriorityMatrixDto, CreateIssuePriorityMatrixCommand,
    UpdateIssuePriorityMatrixCommand, GetIssuePriorityMatrixListQuery>
{
    public IssuePriorityMatrixClient(WebApiClient client) : base(client, "api/HelpDesk/IssuePrioritiesMatrix")
    {
    }
}
