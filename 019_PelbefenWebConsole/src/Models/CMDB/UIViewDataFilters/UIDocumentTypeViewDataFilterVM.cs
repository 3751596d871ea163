/*
 * Filter view model for document types that exposes the wrapped DocumentTypeDataFilter's id lists
 * as bindable properties. Every property reads and writes the model directly, so the model stays
 * the single store of state. FromFilter swaps in a model parsed from a stored string.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters
{
    public class UIDocumentTypeViewDataFilterVM : UIViewDataFilterVM
    {
        public DocumentTypeDataFilter model = new DocumentTypeDataFilter();

        public UIDocumentTypeViewDataFilterVM() : base(nameof(DocumentTypeDataFilter))
        {
            // These go through the property setters, so they put empty lists on the default model;
            // binding can then add to them instead of starting from null.
            DocumentTypeIds = new List<Guid>();
            CostCenterIds = new List<Guid>();
        }

        [Required]
        [Display(Name = "DocumentTypeIds")]
        public List<Guid> DocumentTypeIds
        {
            get { return model.DocumentTypeIds; }
            set { model.DocumentTypeIds = value; }
        }

        [Required]
        [Display(Name = "CostCenterIds")]
        public List<Guid> CostCenterIds
        {
            get { return model.CostCenterIds; }
            set { model.CostCenterIds = value; }
        }

        public static UIDocumentTypeViewDataFilterVM FromFilter(string value)
        {
            // The object initializer runs after the constructor, so the parsed model replaces the
            // one given empty lists, and its lists are used as parsed.
            return new UIDocumentTypeViewDataFilterVM()
            {
                model = DocumentTypeDataFilter.FromFilter(value),
            };
        }

        /// <summary>
        /// Formatting is left to the model, so the saved string reflects whatever the properties
        /// last wrote into it.
        /// </summary>
        public override string GetFilterString() => model.GetFormattedString();

        public override DataFilter GetModel() => model;
    }
}
