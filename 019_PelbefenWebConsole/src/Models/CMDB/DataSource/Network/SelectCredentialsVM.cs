/*
 * Modal form for choosing a credentials type for the records in Ids. CredentialsType is nullable,
 * so a post with nothing chosen stays null and fails [Required].
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.Network
{
    public class SelectCredentialsVM : ModalContentVM
    {
        [Required]
        [Display(Name = "Credentials type")]
        public int? CredentialsType { get; set; }
        public List<System.Guid> Ids { get; set; }
        public SelectCredentialsVM() : base("NetworkHosts/SelectCredentialsView") { }
    }
}
