/*
 * Grid and modal view models for dictionary definitions. The grid lists definitions by name,
 * drawing the name cell through a template, and adds update and delete actions. The definition
 * model owns a list of DictionaryValueVM items and offers overloads that filter out hidden values
 * while keeping any that are currently selected. It rewrites each value in place through the
 * translation service and adds a model-level check that no value is blank.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Resources.Models;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Settings.DirectoryDefinition
{
    public class DictionaryDefinitionGridVM : GridReportVM<DictionaryDefinitionVM>
    {
        public DictionaryDefinitionGridVM() : base("GridDictionaryDefinitions")
        {
            // Unlike the network grid, DataSource is assigned here rather than overridden.
            DataSource = new AjaxGridDataSource("All", "DictionaryDefinitions");
            Maximize = true;
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name").Template("editModalGridTemplate");
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }

    public class DictionaryDefinitionVM : ModalContentVM, ITranslatable, IValidatableObject
    {
        public DictionaryDefinitionVM() : base("DictionaryDefinitions/DictionaryDefinitionView")
        {
            Values = new List<DictionaryValueVM>();
        }

        public Guid? Id { get; set; }

        [Display(Name = "Name"), Required(ErrorMessage = "Name is required.")]
        public string Name { get; set; }

        [Display(Name = "Values"), Required]
        public List<DictionaryValueVM> Values { get; set; }

        /// <summary>
        /// Hidden values are dropped unless they equal the current selection, so a record already
        /// pointing at a hidden value still shows it. With values A and hidden B and selection B,
        /// the result is A, B. A null selection keeps only those hidden values whose Value is null.
        /// </summary>
        public List<DictionaryValueVM> GetValuesForSelection(string? selectedValue)
        {
            return Values
                .Where(x => !x.HiddenForSelection || x.Value == selectedValue)
                .ToList();
        }

        /// <summary>
        /// A null id matches no value because Id is not nullable, so only the visible values are
        /// returned.
        /// </summary>
        public List<DictionaryValueVM> GetValuesForSelection(Guid? selectedValueId)
        {
            return Values
                .Where(x => !x.HiddenForSelection || x.Id == selectedValueId)
                .ToList();
        }

        /// <summary>
        /// For multi-selection, a null list returns just the visible values. Otherwise each hidden
        /// value whose id is in the list is kept, in the order of Values.
        /// </summary>
        public List<DictionaryValueVM> GetValuesForSelection(List<Guid>? selectedValueIds)
        {
            if (selectedValueIds == null)
            {
                return Values
                    .Where(x => !x.HiddenForSelection)
                    .ToList();
            }

            return Values
                .Where(x => !x.HiddenForSelection || selectedValueIds.Contains(x.Id))
                .ToList();
        }

        public List<DictionaryValueVM> GetValuesForSelection(List<string>? selectedValues)
        {
            if (selectedValues == null)
            {
                return Values
                    .Where(x => !x.HiddenForSelection)
                    .ToList();
            }

            return Values
                .Where(x => !x.HiddenForSelection || selectedValues.Contains(x.Value))
                .ToList();
        }

        [Display(Name = "Is tree")]
        public bool IsTree { get; set; }

        [Display(Name = "Dictionary value type")]
        public int DictionaryValueType { get; set; }

        /// <summary>
        /// Values are translated one at a time, each awaited before the next, and overwritten in
        /// place, so the untranslated text is lost on this instance.
        /// </summary>
        public async Task Translate(TranslationService translationService)
        {
            if (Values == null)
            {
                return;
            }
            foreach (var dictionaryValue in Values)
            {
                dictionaryValue.Value = await translationService.Translate(dictionaryValue.Value);
            }
        }

        public async Task Translate(TranslationService translationService, Guid tenantId)
        {
            if (Values == null)
            {
                return;
            }
            foreach (var dictionaryValue in Values)
            {
                dictionaryValue.Value = await translationService.Translate(dictionaryValue.Value, tenantId);
            }
        }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // A value counts as missing when it is blank or the literal text "null". A single
            // error covers all such values and is tied to the Values member.
            var result = Values.Any(x => string.IsNullOrWhiteSpace(x.Value) || x.Value == "null");
            if (result)
            {
                // Both localizers come from the validation context's services: the shared one
                // supplies the message format, and the model's own one supplies the display name
                // for Values.
                var sharedLocalizer = validationContext.GetService<IStringLocalizer<SharedResource>>();
                var vmLocalizer = validationContext.GetService<IStringLocalizer<DictionaryDefinitionVM>>();
                yield return new ValidationResult(string.Format(sharedLocalizer["The field {0} is required!"].Value, vmLocalizer[nameof(Values)].Value), new[] { nameof(Values) });
            }
        }
    }
}
