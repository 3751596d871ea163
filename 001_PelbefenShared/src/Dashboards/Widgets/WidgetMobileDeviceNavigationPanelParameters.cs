/*
 * Mobile device navigation panel parameters, adding no members to WidgetParameters.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.Dashboards.Widgets;


public class WidgetMobileDeviceNavigationPanelParameters : WidgetParameters {
}
