using Newtonsoft.Json;
using Kendo.Mvc.UI;

namespace Pelbefen.Web.Console.Models;

public class ModalContentVM
{
    [JsonIgnore]
    public string ReturnUrl;

    private string _contentPartialViewName;

    public ModalContentVM()
    {

    }

    public ModalContentVM(string contentPartialViewName)
    {
        ContentPartialViewName = contentPartialViewName;
    }

    [JsonIgnore]
    public ThemeColor SubmitButtonThemeColor { get; protected set; } = ThemeColor.Primary;

    /// <summary>
    /// Imena particala bez ekstenzije (samo naziv particala, bez ekstenzije).
    /// </summary>
    [JsonIgnore]
    public string ContentPartialViewName
    {
        get => _contentPartialViewName;
        // Only the bare partial name is given. It is stored as the full view path, so the getter
        // never returns the raw value.
        set => _contentPartialViewName = $"~/Views/Partial/{value}.cshtml";
    }

    /// <summary>
    /// U slucaju potrebe customizacije/prevodjenja na submit button u modal/confirm view-u
    /// </summary>
    [JsonIgnore]
    public string SubmitButtonText { get; private set; }
    [JsonIgnore]
    public string SubmitButtonId { get; set; }
}
