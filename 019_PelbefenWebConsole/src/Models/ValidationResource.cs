/*
 * Declares two empty classes that add no members, fields or behaviour.
 */
namespace Pelbefen.Web.Console.Models
{
    public class SharedResource { }
    public class ValidationResource { }
}
