/*
 * Holds the form parameters for a help-desk rule action that changes an issue's description. It
 * carries four placement flags, start and end tags, the content text, a selectable list of
 * placeholder fields and a template string.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Resources;
using Resources.Localization.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class UpdateIssueDescriptionParamsVM : BaseActionParamsVM
{
    /// <summary>
    /// A new instance starts with only InsertBefore set and the other three flags false.
    /// </summary>
    [Display(Name = @"InsertBefore", ResourceType = typeof(Items))]
    public bool InsertBefore { get; set; } = true;

    [Display(Name = @"InsertAfter", ResourceType = typeof(Items))]
    public bool InsertAfter { get; set; } = false;

    [Display(Name = @"InsertBetween", ResourceType = typeof(Items))]
    public bool InsertBetween { get; set; } = false;

    [Display(Name = @"ReplaceAll", ResourceType = typeof(Items))]
    public bool ReplaceAll { get; set; } = false;

    /// <summary>
    /// StartTag, EndTag and Content have no initializer, so they stay null until set or bound.
    /// </summary>
    [Display(Name = @"StartTag", ResourceType = typeof(Items))]
    public string StartTag { get; set; }

    [Display(Name = @"EndTag", ResourceType = typeof(Items))]
    public string EndTag { get; set; }

    [Display(Name = @"Content", ResourceType = typeof(Items))]
    public string Content { get; set; }

    [Display(Name = @"PlaceholderFields", ResourceType = typeof(Items))]
    public SelectList PlaceHolderFields { get; set; }

    /// <summary>
    /// Unlike the other properties, this Display attribute has no ResourceType, so the label text
    /// is not looked up in Items.
    /// </summary>
    [Display(Name = @"Template")] public string Template { get; set; }
}
