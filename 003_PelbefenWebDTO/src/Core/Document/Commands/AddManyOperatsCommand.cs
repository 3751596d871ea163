/*
 * Create command naming a document by id and giving a from and to pair of int denominators, each
 * marked Required.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Document.Commands
{
    /// <summary>
    /// AddManyOperatsCommand
    /// </summary>
    public class AddManyOperatsCommand : CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid DocumentId { get; set; }
        /// <summary>
        /// When validation fails, the {0} placeholder in each message is replaced with the
        /// property's name.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public int DenominatorFrom { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public int DenominatorTo { get; set; }
    }
}
