/*
 * Configures a person multi-select that loads items from the AllForList action on Persons, showing
 * each item's DisplayValue and submitting its Id.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonMultiSelectVM : MultiSelectVM<PersonListVM>
    {
        public override AjaxDataSource DataSource { get; set; } = new AjaxDataSource("AllForList", "Persons");

        public PersonMultiSelectVM(string key) : base(key)
        {
            // Uses the DTO's property names, which PersonListVM also defines, so the fields
            // resolve on the listed items.
            this.DataTextField = nameof(PersonListDto.DisplayValue);
            this.DataValueField = nameof(PersonListDto.Id);
        }
    }
}
