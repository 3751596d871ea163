/*
 * Sets up a multi-select over AssetListVM items loaded through an AjaxDataSource built from
 * "AllForList" and "Assets".
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class AssetMultiSelectVM : MultiSelectVM<AssetListVM>
    {
        public override AjaxDataSource DataSource { get; set; } = new AjaxDataSource("AllForList", "Assets");
        public AssetMultiSelectVM (string key) : base(key)
        {
            // nameof keeps these field names in step with AssetListVM if its properties are
            // renamed.
            DataTextField = nameof(AssetListVM.DisplayName);
            DataValueField = nameof(AssetListVM.Id);
        }
    }
}
