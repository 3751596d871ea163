/*
 * Update counterpart of the any-assigned-asset condition; it adds only FieldName and Value to
 * UpdateConditionCommand, and FieldName must be non-empty text.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Person.Commands
{
  public class UpdatePersonHasAnyAssignAssetConditionCommand : UpdateConditionCommand
  {
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public string FieldName { get; set; }

    public bool Value { get; set; }
  }
}
