/*
 * A minimal id-and-name pair for a person absence type, with no validation.
 */
namespace Pelbefen.Web.Console.Models.Core.PersonAbsenceType
{
    public class PersonAbsenceTypeListVM
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
