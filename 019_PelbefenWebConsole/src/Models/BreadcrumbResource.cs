/*
 * Declares BreadcrumbResource as an empty class with no members.
 */
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models;
public class BreadcrumbResource {
}
