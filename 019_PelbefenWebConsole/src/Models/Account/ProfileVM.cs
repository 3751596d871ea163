/*
 * Wraps a single person view model for the profile view.
 */
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.Console.Models.Account
{
    public class ProfileVM
    {
        public PersonVM PersonVM { get; set; }
    }
}
