/*
 * Form model for one contract change entry: ids, a position index, the change reason, the date and
 * a description, plus an IsEdit flag. The required fields are nullable so that an unset value
 * stays null and fails Required validation. Without that, a non-nullable enum or date would get a
 * default value that always passes.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class CRUContractChangeVM
    {
        public Guid? Id { get; set; }
        public Guid? UniqueId { get; set; }
        public int Index { get; set; }
        [Required(ErrorMessage ="Przyczyna dokonania aktualizacji jest wymagany")]
        public CRUChangeReason? ChangeReason { get; set; }
        [Required(ErrorMessage = "Data, od której zaistniała przyczyna aktualizacji jest wymagana")]
        public DateOnly? ChangeDate { get; set; }
        [Required(ErrorMessage = "Opis jest wymagany")]
        public string? Description { get; set; }
        public bool IsEdit { get; set; }

        public CRUContractChangeVM()
        {

        }
    }
}
