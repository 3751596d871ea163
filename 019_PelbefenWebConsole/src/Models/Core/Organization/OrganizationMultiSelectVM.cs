/*
 * Organization multi-select that loads its options from the AllForList action of Organizations. It
 * uses the Name property as the option text and the Id property as the option value.
 */
namespace Pelbefen.Web.Console.Models.Core.Organization
{
    using System.Security.Claims;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Models.Common;
    using Pelbefen.Web.Console.Models.Core.Document;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;

    public class OrganizationMultiSelectVM : MultiSelectVM<DocumentListInlineVM>
    {
        public OrganizationMultiSelectVM(string key) : base(key)
        {
            this.DataTextField = nameof(OrganizationGridInlineVM.Name);
            this.DataValueField = nameof(OrganizationGridInlineVM.Id);
          
        }

        public override AjaxDataSource DataSource { get; set; } = new("AllForList", "Organizations", null, 0);
    }
}
