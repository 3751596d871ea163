/*
 * Multi-select of user groups loaded from "AllForList" on "UserGroups". Each item shows its
 * DisplayValue and submits its Id. The key is passed to the base class.
 */
using Kendo.Mvc.UI;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;

namespace Pelbefen.Web.Console.Models.Core.UserGroup
{
    public class UserGroupMultiSelectVM : MultiSelectVM<UserGroupListInLineVM>
    {
        public override AjaxDataSource DataSource { get; set; } = new AjaxDataSource("AllForList", "UserGroups");

        public UserGroupMultiSelectVM(string key) : base(key)
        {
            DataTextField = "DisplayValue";
            DataValueField = "Id";
        }
    }
}
