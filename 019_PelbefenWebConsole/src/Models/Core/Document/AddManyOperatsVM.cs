/*
 * Modal form model that carries a document id and a from/to pair of integers, rendered with the
 * "Documents/AddManyOperatsView" partial.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class AddManyOperatsVM : ModalContentVM
    {
        public Guid DocumentId { get; set; }
        public int DenominatorFrom { get; set; }
        public int DenominatorTo { get; set; }

        public AddManyOperatsVM() : base("Documents/AddManyOperatsView")
        {

        }
    }
}
