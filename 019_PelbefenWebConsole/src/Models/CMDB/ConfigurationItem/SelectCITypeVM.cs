/*
 * Modal content for choosing a CI type, with a required type id checked by validation.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem
{
    public class SelectCITypeVM : ModalContentVM
    {
        public SelectCITypeVM() : base("ConfigurationItems/SelectCITypeView")
        {

        }

        [Display(Name = "CI type")]
        [Required(ErrorMessage = "CI type is required!")]
        public Guid? CITypeId { get; set; }
    }
}
