using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.DTO.Core.EventDefinition;
public class EventDefinitionDto : BaseDto
{
    public Guid Id { get; set; }

    public int Code { get; set; }

    public string Name { get; set; }

    public string? Description { get; set; }

    public int Module { get; set; }

    /// <summary>
    /// Looks up the numeric Code as a resource key and falls back to the stored Name when the
    /// localizer finds no resource for it.
    /// </summary>
    public string GetNameTranslated(IStringLocalizer localizer)
    {
        var localized = localizer[Code.ToString()];
        return localized == null || localized.ResourceNotFound ? Name : localized.Value;
    }

    /// <summary>
    /// Overwrites Name in place, so calling it a second time looks up the code again rather than
    /// the name.
    /// </summary>
    public void Translate(IStringLocalizer localizer)
    {
        Name = GetNameTranslated(localizer);
    }
}
