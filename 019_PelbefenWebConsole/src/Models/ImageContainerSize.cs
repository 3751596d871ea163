/*
 * Three image container sizes, Small, Medium and Large, numbered 0 to 2.
 */
namespace Pelbefen.Web.Console.Models
{
  public enum ImageContainerSize
  {
    Small = 0,
    Medium = 1,
    Large = 2,
  }
}
