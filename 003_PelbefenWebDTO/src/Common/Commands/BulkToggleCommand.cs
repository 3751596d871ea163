/*
 * Update request carrying a set of selected ids and one boolean Flag, besides the inherited Id.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Common.Commands
{
	public class BulkToggleCommand : UpdateCommand
	{
		/// <summary>
		/// Required fails only when Selected is null; an empty sequence still passes.
		/// </summary>
		[Display(Name = "Selected")]
		[Required(ErrorMessage = "Selected is required!")]
		public IEnumerable<Guid> Selected { get; set; }

		[Display(Name = "Flag")]
		[Required(ErrorMessage = "Flag is required!")]
		public bool Flag { get; set; }
	}
}
