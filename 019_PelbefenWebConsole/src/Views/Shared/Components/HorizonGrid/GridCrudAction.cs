/*
 * Bit flags for grid CRUD rights; All is 7, combining Read, Update and Delete.
 */
namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid
{
    [Flags]
    public enum GridCrudAction
    {
        None = 0,
        Read = 1 << 0,
        Update = 1 << 1,
        Delete = 1 << 2,
        All = Read | Update | Delete
    }
}
