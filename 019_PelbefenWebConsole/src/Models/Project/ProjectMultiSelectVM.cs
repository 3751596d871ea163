using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;

namespace Pelbefen.Web.Console.Models.Project;

/// <summary>
/// Project picker; items load from the AllForList action of the Projects controller.
/// </summary>
public class ProjectMultiSelectVM : MultiSelectVM<ProjectListInlineVM>
{
    public override AjaxDataSource DataSource { get; set; } = new AjaxDataSource("AllForList", "Projects");

    public ProjectMultiSelectVM(string key) : base(key)
    {
        DataTextField = nameof(ProjectListInlineVM.Name);
        DataValueField = nameof(ProjectListInlineVM.Id);
    }
}
