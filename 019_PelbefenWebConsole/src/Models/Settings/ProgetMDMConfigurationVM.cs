/*
 * Form model holding a single base address setting for an MDM integration, with no validation
 * attributes.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class ProgetMDMConfigurationVM
    {
        public string BaseAddress { get; set; }
    }
}
