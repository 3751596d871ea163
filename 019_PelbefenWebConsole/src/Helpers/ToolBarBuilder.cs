using Kendo.Mvc.UI.Fluent;

namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// The page toolbar of one request: a view adds its buttons through Configure (injected, scoped per
/// request), and they are kept in order for the toolbar that renders them.
/// </summary>
public class ToolBarBuilder
{
	private readonly List<Action<ToolBarItemFactory>> configurations = new();

	public void Configure(Action<ToolBarItemFactory> configure)
	{
		ArgumentNullException.ThrowIfNull(configure);
		this.configurations.Add(configure);
	}
}
