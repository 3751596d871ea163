/*
 * Flat bag of right-operand values for the user condition types, each a plain property with no
 * validation attributes. Several names differ from the form models' names (HasSubordinates,
 * Roles). Id is an int, unlike the Guid ids of the definition models.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition;

public class UserConditionsDefinitionGroupVM
{
    public int Id { get; set; }

    public string Name { get; set; }
    public string Operator { get; set; }

    public Guid AttributeDefinitionId { get; set; }
    public bool Value { get; set; }

    public IEnumerable<string> Companies { get; set; }

    public IEnumerable<Guid> OrganizationIds { get; set; }
    public IEnumerable<Guid> OrganizationalStructureIds { get; set; }

    public IEnumerable<string> Locations { get; set; }

    /// <summary>
    /// Roles and RoleIds have the same element type, and nothing in this type keeps them in step.
    /// </summary>
    public IEnumerable<Guid> Roles { get; set; }

    public IEnumerable<string> Departments { get; set; }

    public bool HasSubordinates { get; set; }

    public bool UserIsAgent { get; set; }
    /// <summary>
    /// A single string, whereas UserHasJobTitleConditionParamsVM keeps a list whose one entry joins
    /// the stored titles with ";".
    /// </summary>
    public string JobTitles { get; set; }
    public IEnumerable<Guid> UserIds { get; set; }
    public IEnumerable<Guid> UserGroupIds { get; set; }
    public IEnumerable<Guid> RoleIds { get; set; }
}
