/*
 * Severity levels a result message can carry, from Info through Error.
 */
namespace Pelbefen.BusinessLogic.Common.Commands
{
    public enum ResultMessageLevel
    {
        Info, Warning, Error
    }
}
