/*
 * Modal form for assigning assets to a person: the person id, the selected asset ids, an optional
 * asset type, and how the person is assigned. The localizer constructor builds the assignment
 * options and preselects UsedBy.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class SelectPersonChildAssetVM : ModalContentVM
    {
        public Guid PersonId { get; set; }
        [Display(Name = "Assets")]
        [Required(ErrorMessage ="Asset is required!")]
        public List<Guid> AssetIds { get; set; }
        [Display(Name = "Asset type")]
        public Guid? AssetTypeId { get; set; }
        [Display(Name = "Assign as")]
        [Required(ErrorMessage = "Assign as is required!")]
        public AssestAssigneePersonType Type { get; set; }
        public List<SelectListItem> Types { get; set; }

        /// <summary>
        /// Leaves Types null. After a bound post, call UpdateTypes before rendering the view again.
        /// </summary>
        public SelectPersonChildAssetVM() : base("Persons/SelectPersonChildAssetView")
        {
        }
        public SelectPersonChildAssetVM(IStringLocalizer localizer) : base("Persons/SelectPersonChildAssetView")
        {
            UpdateTypes(localizer);
            Type = AssestAssigneePersonType.UsedBy;
        }

        /// <summary>
        /// Each option's Value is the enum's integer written as a string, so the posted choice
        /// binds back to Type. The three texts pass through the localizer.
        /// </summary>
        public void UpdateTypes(IStringLocalizer localizer)
        {
            this.Types = [
                    new SelectListItem{  Text = localizer["Managed by"].Value, Value = ((int)AssestAssigneePersonType.ManagedBy).ToString() },
                    new SelectListItem{ Text = localizer["Used by"].Value, Value = ((int)AssestAssigneePersonType.UsedBy).ToString()  },
                    new SelectListItem{ Text = localizer["Managed by and used by"].Value, Value = ((int)AssestAssigneePersonType.ManagedByUsedBy).ToString() }
                ];
        }
    }
}
