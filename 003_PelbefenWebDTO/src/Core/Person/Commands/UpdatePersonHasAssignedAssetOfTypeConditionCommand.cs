/*
 * Update counterpart of the asset-of-type condition, adding FieldName, AssetTypeIds and Value;
 * Required uses default messages, and an empty AssetTypeIds list still passes.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Person.Commands
{
  public class UpdatePersonHasAssignedAssetOfTypeConditionCommand : UpdateConditionCommand
  {
    [Required]
    public string FieldName { get; set; }
    [Required]
    public List<Guid> AssetTypeIds { get; set; }

    public bool Value { get; set; }
  }
}
