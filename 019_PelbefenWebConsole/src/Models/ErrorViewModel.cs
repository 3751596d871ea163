/*
 * Carries an exception for the error view, with ShowDetails fixed to false.
 */
namespace Pelbefen.Web.Console.Models;

public class ErrorViewModel {
  public Exception Error { get; set; }
  public bool ShowDetails => false;
}
