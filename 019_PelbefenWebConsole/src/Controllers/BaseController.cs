using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The base controller.
    /// </summary>
    public class BaseController : Controller
    {
    }
}
