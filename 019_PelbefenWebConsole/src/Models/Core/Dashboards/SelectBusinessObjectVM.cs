/*
 * Modal model for choosing a business object type for a dashboard, with choices that depend on the
 * module.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.Core.Dashboards;

public class SelectBusinessObjectVM : ModalContentVM
{
    #region Properties

    public MHModule? Module { get; set; }
    [Required]
    [Display(Name = "Business object")]
    public BusinessObjectType BusinessObject { get; set; }
    /// <summary>
    /// Only the two-argument constructor sets this. GetBusinessObjects reads it when Module is
    /// HelpDesk, so build the model with that constructor before listing choices.
    /// </summary>
    private readonly IStringLocalizer _localizer;
    #endregion

    #region Constructors

    public SelectBusinessObjectVM() : base("Dashboards/SelectBusinessObjectView")
    {
    }

    public SelectBusinessObjectVM(MHModule? module, IStringLocalizer localizer) : base("Dashboards/SelectBusinessObjectView")
    {
        Module = module;
        _localizer = localizer;
    }

    #endregion

    /// <summary>
    /// Builds the dropdown items lazily. Each value is the enum's integer as text and each label is
    /// localized. Any module other than HelpDesk, including null, yields no items.
    /// </summary>
    public IEnumerable<SelectListItem> GetBusinessObjects()
    {
        if (Module == MHModule.HelpDesk)
        {
            yield return new SelectListItem(_localizer["Issue"].Value, ((int)BusinessObjectType.Issue).ToString());
            yield return new SelectListItem(_localizer["Issue work log"].Value, ((int)BusinessObjectType.WorkLog).ToString());
        }
    }
}
