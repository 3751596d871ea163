/*
 * Form model for an external integration's settings: an on/off switch plus a base address and a
 * port, each labelled through its Display name.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class MeshCommanderConfigurationVM
    {
        [Display(Name = "EnableIntegration")]
        public bool EnableIntegration { get; set; }

        [Display(Name = "BaseUrl")]
        public string BaseUrl { get; set; }

        [Display(Name = "Port")]
        public int Port { get; set; }
    }
}
