/*
 * Three internal direction states, with Unknown as 0 and the default.
 */
namespace Pelbefen.Web.Console.Services
{
    internal enum Direction
    {
        Unknown,
        Forward,
        Responding
    }
}
