/*
 * Reduces an asset list record to an id and display text pair, which the asset multi-select binds
 * to for its value and text fields.
 */
using Microsoft.AspNetCore.Routing;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class AssetListVM
    {
        public Guid Id { get; set; }
        public string? DisplayName { get; set; }

        public AssetListVM() { }

        public AssetListVM(AssetListDto dto)
        {
            Id = dto.Id;
            // DisplayName is filled from the DTO's DisplayValue.
            DisplayName = dto.DisplayValue;
        }
    }
}
