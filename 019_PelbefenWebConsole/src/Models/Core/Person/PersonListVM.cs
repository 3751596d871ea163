/*
 * Wraps PersonListDto for person lists, copying id, full name, login and display value; the
 * constructor does not set IsTemporal.
 */
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonListVM
    {
        public PersonListVM(PersonListDto dto)
        {
            Id = dto.Id;
            FullName = dto.FullName;
            Login = dto.Login;
            DisplayValue = dto.DisplayValue;
        }

        public Guid Id { get; set; }
        public string FullName { get; set; }
        public string Login { get; set; }
        public bool IsTemporal { get; set; }
        /// <summary>
        /// Appends the login in parentheses when present: "Ann Lee" with "alee" gives "Ann Lee
        /// (alee)", and a null or empty login gives FullName alone.
        /// </summary>
        public string FullNameWithLogin => !string.IsNullOrEmpty(this.Login) ? this.FullName + " (" + this.Login + ")" : this.FullName;
        public string DisplayValue { get; set; }
    }
}
