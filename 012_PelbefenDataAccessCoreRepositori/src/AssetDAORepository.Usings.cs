using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using static Pelbefen.DataAccess.Core.Extensions.QueryableExtensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
    }
}
