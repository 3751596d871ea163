using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System.IO;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Helpers
{
	public static class ControllerExtensions
	{
		public static async Task<string> RenderViewAsync<TModel>(
										this Controller controller,
										string viewName,
										TModel model,
										bool partial = false)
		{
			if (string.IsNullOrEmpty(viewName))
			{
				// With no view name, the view matching the current action name is used.
				viewName = controller.ControllerContext.ActionDescriptor.ActionName;
			}

			// This sets the model on the controller's own ViewData, so the rest of the action sees
			// it too.
			controller.ViewData.Model = model;

			using var writer = new StringWriter();
			var viewEngine = controller.HttpContext.RequestServices.GetService(typeof(ICompositeViewEngine)) as ICompositeViewEngine;
			// Layouts are used only for full views; passing partial as true renders without a
			// layout. A name given as a path ("~/Views/...") is looked up as a path, as MVC's view
			// results do.
			var viewResult = viewEngine.GetView(null, viewName, !partial) is { Success: true } byPath ? byPath : viewEngine.FindView(controller.ControllerContext, viewName, !partial);

			if (!viewResult.Success)
			{
				// A missing view comes back as this message, not as an exception, so callers
				// cannot tell it from rendered output.
				return $"A view with the name {viewName} could not be found";
			}

			var viewContext = new ViewContext(
				controller.ControllerContext,
				viewResult.View,
				controller.ViewData,
				controller.TempData,
				writer,
				new HtmlHelperOptions()
			);

			await viewResult.View.RenderAsync(viewContext);
			return writer.GetStringBuilder().ToString();
		}
	}
}
