/*
 * Configures a document multi-select that loads its options over AJAX from the AllForList action
 * of Documents, showing each option's NumberOrName and submitting its Id.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class DocumentMultiSelectVM : MultiSelectVM<DocumentListInlineVM>
    {
        public DocumentMultiSelectVM(string key) : base(key)
        {
            DataTextField = "NumberOrName";
            DataValueField = "Id";
        }

        public override AjaxDataSource DataSource { get; set; }
            = new AjaxDataSource("AllForList", "Documents");
    }
}
