/*
 * Multi-select of configuration items that shows DisplayValue, submits Id and loads its options
 * from the AllForList action.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Controllers;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem
{
    public class ConfigurationItemMultiSelectVM : MultiSelectVM<ConfigurationItemListVM>
    {
        public ConfigurationItemMultiSelectVM(string key) : base(key)
        {
            this.DataTextField = "DisplayValue";
            this.DataValueField = "Id";
        }

        /// <summary>
        /// Each instance gets its own default source, which callers can replace through the setter.
        /// </summary>
        public override AjaxDataSource? DataSource { get; set; } = new AjaxDataSource(nameof(ConfigurationItemsController.AllForList), ControllerTraits<ConfigurationItemsController>.ControllerName);
    }
}
