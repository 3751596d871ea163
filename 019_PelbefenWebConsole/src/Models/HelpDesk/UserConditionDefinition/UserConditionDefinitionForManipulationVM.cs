/*
 * Carries a condition definition's nullable id, its name and a SerializedObject string.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition;

public class UserConditionDefinitionForManipulationVM
{
    public Guid? Id { get; set; }

    [Display(Name = "Name")]
    public string Name { get; set; }

    public string SerializedObject { get; set; }
}
