/*
 * Modal model for a person who can be assigned work, holding their absence state and the
 * substitutes listed for them.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class AssignablePersonVM : ModalContentVM
    {
        public PersonVM Person { get; set; }

        public PersonVM Substitute { get; set; }

        public bool IsAbsent { get; set; }

        public List<PersonVM> Substitutes { get; set; }

        public string SubstitutesInLineDisplay
        {
            get
            {
                // Joins full names with a comma and a space, so two substitutes named X and Y give
                // "X, Y". A null or empty list gives null rather than an empty string.
                return Substitutes != null && Substitutes.Count > 0
                   ? string.Join(", ", Substitutes.Select(x => x.FullName).ToArray())
                   : null;
            }
        }
    }
}
