/*
 * Parameters for installing products on a target, marked as queueable by both constructors. The
 * localizer constructor also builds the target dropdown. FromJson goes through the parameterless
 * constructor, so the JSON-ignored list stays null until FillInstallationTargetList is called.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class InstallProductsParamsVM : BaseRuleActionParamsVM
{
    public InstallProductsParamsVM()
    {
        IsQueuable = true;
    }

    public InstallProductsParamsVM(IStringLocalizer<SharedResource> localizer)
    {
        IsQueuable = true;
        FillInstallationTargetList(localizer);
    }

    [JsonIgnore] public List<SelectListItem>? InstallationTargetList { get; set; }

    public override int ActionType => 71;

    [Display(Name = "Installation target")] public string? InstallationTarget { get; set; }

    [Display(Name = "Products")] public List<Guid>? ProductIds { get; set; }

    [Display(Name = "Products associated with issue")]
    public bool ProductsAssociatedWithIssue { get; set; }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<InstallProductsParamsVM>(value)!;
    }

    /// <summary>
    /// Replaces any earlier list, so repeated calls never duplicate the entry; choosing it stores
    /// the literal "#{IssueAuthor}" in InstallationTarget.
    /// </summary>
    public void FillInstallationTargetList(IStringLocalizer<SharedResource> localizer)
    {
        InstallationTargetList = new List<SelectListItem>();
        InstallationTargetList.Add(new SelectListItem
        {
            Text = localizer["IssueAuthor"].Value,
            Value = "#{IssueAuthor}"
        });
    }
}
