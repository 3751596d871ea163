/*
 * Pairs a person with an optional absent person. HasAbsentPerson is derived from whether
 * AbsentPerson is non-null.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class AssigneePersonWithAbsentPersonVM
    {
        public PersonVM Person { get; set; }

        public PersonVM AbsentPerson { get; set; }

        public bool HasAbsentPerson => AbsentPerson != null;
    }
}
