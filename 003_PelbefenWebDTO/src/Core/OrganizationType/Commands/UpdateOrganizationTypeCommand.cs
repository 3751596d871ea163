/*
 * Update input for an organization type, with the same Name and Description limits as the create
 * command.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.OrganizationType.Commands
{
  public class UpdateOrganizationTypeCommand : UpdateCommand
  {
    /// <summary>
    /// A whitespace-only Name fails Required; a 256-character Name fails MaxLength.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Name { get; set; }

    [MaxLength(512, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Description { get; set; }
  }
}
