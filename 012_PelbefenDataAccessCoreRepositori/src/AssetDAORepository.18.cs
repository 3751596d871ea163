using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

using static Pelbefen.Shared.AttributeChangeType;
using Pelbefen.Shared;
using AutoMapper;
using LinqKit;


namespace Pelbefen.DataAccess.Core.Repositories;

public partial class AssetDAORepository : CRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset, AssetEF>
{
}
