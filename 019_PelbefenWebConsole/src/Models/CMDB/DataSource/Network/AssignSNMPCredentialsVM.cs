/*
 * Two modal forms that each pair one chosen credentials Guid with a list of target Ids. The SNMP
 * and Windows forms differ only in the credentials property and in the NetworkHosts view each one
 * names.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.Network
{
    public class AssignSNMPCredentialsVM : ModalContentVM
    {
        [Display(Name = "SNMP Credentials")]
        public Guid SnmpCredentialsId { get; set; }

        public List<System.Guid> Ids { get; set; }

        public AssignSNMPCredentialsVM() : base("NetworkHosts/AssignSNMPCredentialsView") { }
    }

    public class AssignWindowsCredentialsVM : ModalContentVM
    {
        [Display(Name = "Windows Credentials")]
        public Guid WindowsCredentialsId { get; set; }

        public List<System.Guid> Ids { get; set; }

        public AssignWindowsCredentialsVM() : base("NetworkHosts/AssignWindowsCredentialsView") { }
    }
}
