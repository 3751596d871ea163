/*
 * Modal form that applies one device type to every record in Ids. DeviceType is int?, so an empty
 * choice binds to null and fails [Required] with its own message.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.Network
{
    public class SelectNetworkDeviceTypeVM : ModalContentVM
    {
        [Display(Name = "Device type")]
        [Required(ErrorMessage = "No device type selected!")]
        public int? DeviceType { get; set; }

        public List<System.Guid> Ids { get; set; }

        public SelectNetworkDeviceTypeVM() : base("NetworkHosts/SelectNetworkDeviceTypeView") { }
    }
}
