/*
 * Describes the navigation route tree as one Assets route whose Children sequence holds a single
 * Assets child route.
 */
using Microsoft.AspNetCore.Http;

namespace Pelbefen.Web.Console.Models;

public class AppStructure {

  private HttpContext context;

  /// <summary>
  /// Ctor
  /// </summary>
  /// <param name="contextAccessor"></param>
  public AppStructure(IHttpContextAccessor contextAccessor) {
    context = contextAccessor.HttpContext;
  }

  public IEnumerable<AppRoute> GetRoutes() {
    // Lazy iterator: each enumeration creates new route objects.
    yield return new AppRoute("Assets", "Index", "Assets") {
      Children = GetChildren()
    };
  }

  internal static IEnumerable<AppRoute> GetChildren() {
    yield return new AppRoute("Assets", "Index", "Assets"); }
}
