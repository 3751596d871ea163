/*
 * Creates one string localizer for the SharedResource base name and answers key lookups through
 * its indexer.
 */
using System.Reflection;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models;
public class LocalizationService {
  private readonly IStringLocalizer _localizer;

  public LocalizationService(IStringLocalizerFactory factory) {
    var type = typeof(SharedResource);
    // Reduces the assembly's full name to its simple name, which is passed as the location.
    var assemblyName = new AssemblyName(type.GetTypeInfo().Assembly.FullName);
    _localizer = factory.Create("SharedResource", assemblyName.Name);
  }

  public LocalizedString GetLocalizedHtmlString(string key) => _localizer[key];
}
