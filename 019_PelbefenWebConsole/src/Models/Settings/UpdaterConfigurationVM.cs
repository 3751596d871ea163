/*
 * Form model for the update settings page. It holds the current and changelog version data, an id
 * for tracking progress, the release channel, and a sudo password typed in by the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Principal;
using Pelbefen.Releases;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel.DataAnnotations;
using System.Reflection.Metadata.Ecma335;
using Microsoft.AspNetCore.Mvc.Filters;
using Pelbefen.Shared.Common;
using System.Net.WebSockets;

namespace Pelbefen.Web.Console.Models.Settings
{
	public class UpdaterConfigurationVM
	{
		public bool IsCurrentVersion { get; set; }
		public PelbefenVersion CurrentVersion { get; set; }
		public List<PelbefenVersion> Changelog { get; set; }
		public Guid ProgressReportId { get; set; }
		public string Channel { get; set; }

		/// <summary>
		/// Has no Required attribute, so an empty password still passes model validation.
		/// </summary>
		[Display(Name = "Sudo password")]
		public string Password { get; set; }
	}
}
