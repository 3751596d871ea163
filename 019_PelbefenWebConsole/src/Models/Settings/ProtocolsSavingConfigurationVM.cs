/*
 * Form model pairing a switch for saving protocols on disk with the physical path, labelled Path
 * and Save on disk.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class ProtocolsSavingConfigurationVM
    {
        [Display(Name = "Path")]
        public string ProtocolPhisicalPath { get; set; }

        [Display(Name = "Save on disk")]
        public bool SaveProtocolOnDisk { get; set; }
}
}
