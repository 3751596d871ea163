/*
 * Holds a controller name and an action name, set either by the two-argument constructor or
 * through the setters after the empty one.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models
{
    public class RouteOptions
    {
        public RouteOptions() { }

        public RouteOptions(string controller, string action)
        {
            Controller = controller;
            Action = action;
        }

        public string Controller { get; set; }
        public string Action { get; set; }
    }
}
