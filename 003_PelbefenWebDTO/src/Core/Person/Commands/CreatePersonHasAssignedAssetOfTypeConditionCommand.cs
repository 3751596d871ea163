/*
 * Input for creating a rule condition on whether a person has an asset of given types, holding a
 * RuleId, FieldName, AssetTypeIds and a bool Value.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Person.Commands
{
  public class CreatePersonHasAssignedAssetOfTypeConditionCommand : CreateConditionCommand
  {
    /// <summary>
    /// These Required attributes carry no ErrorMessage, so validation reports the library's default
    /// message instead of the custom wording used elsewhere.
    /// </summary>
    [Required]
    public Guid RuleId { get; set; }
    [Required]
    public string FieldName { get; set; }
    /// <summary>
    /// Only a null list fails Required; an empty AssetTypeIds passes.
    /// </summary>
    [Required]
    public List<Guid> AssetTypeIds { get; set; }

    public bool Value { get; set; }
  }
}
