/*
 * Attachment selection modal tied to a person. The tenant constructor passes the persons view, the
 * "Persons" area and the tenant id to the base, while the parameterless one passes nothing.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Others;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class SelectPersonChildFileAttachmentsVM : SelectAttachmentsVM
    {
        public Guid PersonId { get; set; }

        public SelectPersonChildFileAttachmentsVM() : base()
        {

        }

        public SelectPersonChildFileAttachmentsVM(Guid tenantId)
            : base("Persons/SelectPersonChildFileAttachmentsView", "Persons", tenantId)
        {
        }
    }
}
