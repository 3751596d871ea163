/*
 * Flat row for inline display of a person's absence state, with the optional substitute's id and
 * display text.
 */
namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonWithAbsenceInlineVM
    {
        public Guid Id { get; set; }
        public bool IsAbsent { get; set; }
        public Guid? SubstituteId { get; set; }
        public string DisplayValue { get; set; }
        public string FullName { get; set; }
        public string SubstituteDisplayValue { get; set; }
    }
}
