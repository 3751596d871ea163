using Microsoft.AspNetCore.Mvc;

namespace Pelbefen.Web.Console.Models.Common
{
    /// <summary>
    /// Route name of a controller type: its class name without the "Controller" suffix, as MVC
    /// routes it (IssueCategoriesController gives "IssueCategories").
    /// </summary>
    public static class ControllerTraits<TController> where TController : ControllerBase
    {
        public static string ControllerName { get; } = typeof(TController).Name.EndsWith("Controller")
            ? typeof(TController).Name[..^"Controller".Length]
            : typeof(TController).Name;
    }
}
