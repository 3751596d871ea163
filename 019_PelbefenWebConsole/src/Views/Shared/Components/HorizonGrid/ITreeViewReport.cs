namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid
{
    /// <summary>
    /// A report shown as a tree view.
    /// </summary>
    public interface ITreeViewReport : IReport
    {
    }
}
