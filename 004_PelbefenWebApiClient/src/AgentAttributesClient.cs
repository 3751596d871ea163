using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Provides methods for retrieving and managing agent attribute definitions by interacting with a remote web API.
    /// </summary>
    /// <remarks>Use this client to fetch attribute definitions specifically associated with agents.
    /// Inherits common attribute definition operations from the base client while specializing for agent
    /// attributes.</remarks>
    public class AgentAttributesClient(WebApiClient client) : AttributeDefinitionClient<GetAttributeDefinitionListQuery>(client, "api/core/AttributeDefinitions")
    {
        /// <summary>
        /// The parameterless overload always forwards the fixed arguments 3 and 49 to the base
        /// overload.
        /// </summary>
        public override Task<List<AttributeDefinitionDto>> GetAllAsync()
        {
            return GetAllAsync(3, 49);
        }
    }
}
