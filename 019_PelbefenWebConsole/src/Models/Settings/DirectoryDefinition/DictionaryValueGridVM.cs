/*
 * View models for dictionary values. A grid loads the values of one definition, hidden ones
 * included. A small class links a value to a user conditional group. The value model itself
 * carries ordering, a parent link, an external key and a system code that blocks deletion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Settings.DirectoryDefinition
{
    public class DictionaryValueGridVM : GridReportVM<DictionaryValueVM>
    {
        public DictionaryValueGridVM(string name, Guid dictionaryDefinitionId, bool disableFiltering = false, bool deffered = false) : base(name)
        {
            // includeHidden is sent as true so the grid shows every value, while the selection
            // helpers on DictionaryDefinitionVM filter hidden ones out.
            DataSource = new AjaxGridDataSource("ValuesForGrid", "DictionaryDefinitions",
                new { dictionaryDefinitionId, includeHidden = true });

            Maximize = true;
            DisableFiltering = disableFiltering;
            Deffered = deffered;
        }
        public override IEnumerable<GridColumn> GetColumns()
        {
            // The grid has only the value and external key columns, with no CRUD column.
            yield return new GridDataColumn("Value");
            yield return new GridDataColumn("ExternalKey");
        }

        public async Task Initialize(ApiContext apiContext)
        {
            Maximize = true;
        }
    }

    public class DictionaryValueUserConditionalGroupVM
    {
        public Guid DictionaryValueId { get; set; }
        public Guid UserConditionalGroupId { get; set; }
    }


    public class DictionaryValueVM
    {
        [System.ComponentModel.DataAnnotations.Required]
        public Guid Id { get; set; } = Guid.Empty;

        [Display(Name = "User conditional groups")]
        public List<Guid> UserConditionalGroupIds { get; set; } = new List<Guid>();

        [Display(Name = "Value"), System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Value is required.")]
        public string Value { get; set; }

        public Guid? ParentId { get; set; }

        public string? ValueOriginal { get; set; }

        /// <summary>
        /// For knowing the parent in a dictionary passed in json to PelbefenScript
        /// </summary>
        public Guid? parentId { get => ParentId; }

        public int OrderIndex { get; set; }

        [Display(Name = "Hidden for selection")]
        public bool HiddenForSelection { get; set; } = false;

        public string? ExternalKey { get; set; }

        /// <summary>
        /// ValidateNever keeps model validation from checking this property.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.ModelBinding.Validation.ValidateNever]
        public Guid? SystemValueCode { get; set; } = null;

        /// <summary>
        /// Values that carry a system code cannot be deleted; only those whose code is null report
        /// true.
        /// </summary>
        public bool CanDelete => SystemValueCode == null;
    }
}
