/*
 * Document selection modal tied to an optional person id, using the base document selection model
 * with the "Persons/SelectPersonChildDocumentsView" partial.
 */
using Pelbefen.Web.Console.Models.Core.Document;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class SelectPersonChildDocumentsVM : SelectDocumentsVM
    {
        public Guid? PersonId { get; set; }

        public SelectPersonChildDocumentsVM() : base("Persons/SelectPersonChildDocumentsView")
        {

        }
    }
}
