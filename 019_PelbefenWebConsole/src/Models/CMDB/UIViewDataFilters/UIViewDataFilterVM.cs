/*
 * Abstract base for saved view filters. Each subclass wraps a shared DataFilter model and supplies
 * its formatted string and the model itself. CreateFromDto picks the subclass from the stored key,
 * lets it parse the stored value, then stamps the DTO's id and key onto the result.
 * CreateFromKeyValue wraps a bare key and value in a DTO and takes the same path.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.DTO.Settings.UIViewDataFilter;

namespace Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters
{
	/// <summary>
	/// MVC cannot create an abstract type itself, so binding is handed to AbstractModelBinder.
	/// </summary>
	[ModelBinder(typeof(AbstractModelBinder))]
	public abstract class UIViewDataFilterVM
    {
		public UIViewDataFilterVM(string key) { Key = key; }

        public abstract string GetFilterString();
        public abstract DataFilter GetModel();

		/// <summary>
		/// Returns the full runtime type name, e.g. the namespace followed by
		/// UIIssueViewDataFilterVM, not the name of this base class.
		/// </summary>
		public string Type { get => GetType().ToString(); }

		public Guid Id { get; set; }

        public string Key { get; set; }

		[Display(Name = "Name")]
		public string Name { get; set; }

		[Display(Name = "Filters")]
		public virtual string Filters { get; set; }

        public static UIViewDataFilterVM CreateFromDto(UIViewDataFilterDto dto)
        {
            // Most keys match the model class name through nameof, which is also what each
            // subclass constructor passes as its key; "AuditLogonFilter" is a literal. Any other
            // key yields null.
            UIViewDataFilterVM viewModel = dto.Key switch
            {
                nameof(CIDataFilter) => UICIViewDataFilterVM.FromFilter(dto.Value),
                nameof(AssetDataFilter) => UIAssetViewDataFilterVM.FromFilter(dto.Value),
                nameof(DocumentTypeDataFilter) => UIDocumentTypeViewDataFilterVM.FromFilter(dto.Value),
                nameof(IssueDataFilter) => UIIssueViewDataFilterVM.FromFilter(dto.Value),
                "AuditLogonFilter" => UIAuditLogonViewDataFilterVM.FromFilter(dto.Value),
                nameof(IssueWorklogDataFilter) => UIIssueWorklogViewDataFilterVM.FromFilter(dto.Value),
                nameof(CRUContractFilter) => UICRUContractViewDataFilterVM.FromFilter(dto.Value),
                _ => null
            };

			// Id and Key are set after FromFilter because those factories build fresh instances
			// without them; for an unknown key, null is returned as is.
			if (viewModel != null)
			{
				viewModel.Id = dto.Id;
				viewModel.Key = dto.Key;
			}

			return viewModel;
		}

        public static UIViewDataFilterVM CreateFromKeyValue(string key, string value)
        {
            // The DTO built here has no id, so the result's Id stays the default empty Guid.
            return CreateFromDto(new UIViewDataFilterDto()
            {
                Key = key,
                Value = value,
            });
        }
    }
}
