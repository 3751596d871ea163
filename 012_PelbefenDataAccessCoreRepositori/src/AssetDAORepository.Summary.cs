using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using AssetTreeNodeDto = Pelbefen.Web.DTO.CMDB.Asset.AssetTreeNodeDto;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Data access repository for Asset CRUD operations.
    /// </summary>
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
    }
}
