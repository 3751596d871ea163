/*
 * Empty class with no members, fields or behavior of its own.
 */
namespace Pelbefen.BusinessLogic.Common
{
    public class SharedResource
    {
    }
}
