namespace Pelbefen.Web.Console.Helpers
{

    /// <summary>
    /// Defines options for configuring a single-select dropdown tree control.
    /// Contained here in order to not to be mapped to DTO class.
    /// </summary>
    /// <param name="controllerName">Specifies the MVC controller name that handles the data source for the dropdown tree</param>
    /// <param name="actionName">Name of the F9 defined by settings in <see cref="Kendo.Mvc.UI.Fluent.DropDownTreeBuilder"/></param>
    /// <param name="controlId">Html Id of the control</param>
    /// <param name="controlName">Html name of the control</param>
    /// <param name="enabled">Inicates whether the control is editable true/readable false</param>
    public record SingleSelectDropDownTreeControlOptions(string controllerName, string actionName, string controlId, string? controlName = null, bool enabled = true);
}
