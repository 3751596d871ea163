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
}
