/*
 * Reads the value that each agent holds for one attribute and returns it keyed by agent id. It
 * runs as a single database query that fetches only those two columns.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AgentDAORepository : CRUDDAORepository<Agent, AgentEF>
    {
        #endregion

        #region GetAllAgentsWithAttribute

        /// <summary>
        /// Maps each agent holding the attribute to its value. ToDictionaryAsync throws if the same
        /// agent has this attribute twice.
        /// </summary>
        public async Task<Dictionary<Guid, string>> GetAllAgentsWithAttribute(Guid attributeId)
        {
            // Any attributeId works here; despite its name, InwSerialNo carries whatever value
            // that attribute has. The projection is an anonymous type, so no entities are tracked.
            // An attribute that no agent holds yields an empty dictionary, not null.
            return await _context.AgentAttribute
                                  .Where(x => x.AttributeId == attributeId)
                                  .Select(x => new
                                  {
                                      AgentId = x.AgentId,
                                      InwSerialNo = x.Value
                                  })
                                  .ToDictionaryAsync(
                                      x => x.AgentId,
                                      x => x.InwSerialNo
                                  );
        }
    }
}
