using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings.Credentials;
using Pelbefen.Web.DTO.Settings.Credentials;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings;

/// <summary>
/// Credential form: the common fields plus the settings of its type in CredentialData, which the
/// form posts with its Type so that the concrete data class is bound.
/// </summary>
public class CredentialVM
{
    public Guid? Id { get; set; }

    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required!")]
    public string Name { get; set; }

    [Display(Name = "Description")]
    public string Description { get; set; }

    [Display(Name = "Enabled")]
    public bool Enabled { get; set; }

    [Display(Name = "Credential type")]
    public CredentialType CredentialType { get; set; }

    [ModelBinder(typeof(AbstractModelBinder))]
    public CredentialDataVM CredentialData { get; set; }

    /// <summary>
    /// Stays null until InitializeSelectLists is called.
    /// </summary>
    public SelectList? AvailableCredentialTypes { get; private set; }

    /// <summary>
    /// A new credential of the given type, with that type's default settings.
    /// </summary>
    public static CredentialVM FromType(CredentialType credentialType) => new()
    {
        Enabled = true,
        CredentialType = credentialType,
        CredentialData = CredentialDataVM.FromType(credentialType),
    };

    /// <summary>
    /// The stored credential, its Data JSON read into the data class of its type.
    /// </summary>
    public static CredentialVM FromDto(CredentialDto dto)
    {
        var model = FromType(dto.CredentialType);
        model.Id = dto.Id;
        model.Name = dto.Name;
        model.Description = dto.Description;
        model.Enabled = dto.Enabled;
        if (!string.IsNullOrWhiteSpace(dto.Data))
        {
            model.CredentialData = (CredentialDataVM)JsonConvert.DeserializeObject(dto.Data, model.CredentialData.GetType());
        }
        return model;
    }

    /// <summary>
    /// Builds the credential type list; the option value is the enum's number, the label its
    /// localized name.
    /// </summary>
    public void InitializeSelectLists(IStringLocalizer localizer)
    {
        AvailableCredentialTypes = new SelectList(
            Enum.GetValues<CredentialType>().Select(v => new SelectListItem
            {
                Value = ((int)v).ToString(),
                Text = localizer[v.ToString()].Value
            }).ToList(), "Value", "Text", ((int)CredentialType).ToString());
    }
}
