/*
 * Distinguishes input actions that require no value, any value or a single value.
 */
namespace Pelbefen.Web.Console.Extensions.HtmlExtensions
{
  public enum InputActionRequiresValue
  {
    None = 0,
    Any = 1,
    Single = 2,
  }
}
