using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory;
using System.Dynamic;
using System.Net.Mail;
using System.Runtime.InteropServices.JavaScript;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// DAO repository for working with <see cref="AgentEF"/>
/// </summary>
public partial class AgentDAORepository : CRUDDAORepository<Agent, AgentEF>
{

	/// <summary>
	/// Modifies Mac Host of agent device. To delete Mac address must be set to empty string.
	/// </summary>
	public async Task<int> ModifyMacHostAsync(Guid agentId, string? macHostJson)
	{
		// The value is stored exactly as given with no JSON validation. An empty string clears the
		// MAC data, null writes a null column, and no audit entry is recorded for this change.
		var result = await this.GetEntityRepository()
			.Where(x => x.Id == agentId)
			.ExecuteUpdateAsync(x => x.SetProperty(p => p.MacAddresses, macHostJson));
		return result;
	}
}
