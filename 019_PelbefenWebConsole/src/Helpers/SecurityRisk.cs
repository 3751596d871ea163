/*
 * Risk levels numbered from No at 0 to Critical at 4.
 */
namespace Pelbefen.Web.Console.Helpers
{
  public enum SecurityRisk
  {
    No = 0,
    Low = 1,
    Medium = 2,
    High = 3,
    Critical = 4,
  }
}
