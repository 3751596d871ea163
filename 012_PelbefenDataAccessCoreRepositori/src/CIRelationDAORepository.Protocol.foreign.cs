using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class CIRelationDAORepository : CRUDDAORepository<CIRelation, ConfigurationItemRelationEF>
    {

        public override async Task<List<AccessPermissionProtocolDto>> GetProtocolAsync(List<Guid> issueIds)
        {
            // Protocol lookup is delegated to the underlying model object. The cast throws if that
            // object does not implement IModelWithProtocol.
            return await ((IModelWithProtocol)this._modelDao).GetProtocolAsync(issueIds);
        }
    }
}
