using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Shared.Models.AssetManagement.SoftwareScan;
using Pelbefen.Shared.Models.DataGridResultGeneric;
using Pelbefen.Shared.Models.IdentityServer;
using Pelbefen.Web.Console.Helpers.Exceptions;
using Pelbefen.Web.Console.Models.AssetManagement.Agent;
using Pelbefen.Web.Console.Models.AssetManagement.Device;
using Pelbefen.Web.Console.Models.AssetManagement.SoftwareBom;
using Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;
using Pelbefen.Web.Console.Models.IdentityServer;
using Pelbefen.Web.Console.Models.IdentityServer.Credentials;
using Pelbefen.Web.Console.Models.IdentityServer.User;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;
using Pelbefen.Web.DTO.Business;
using Pelbefen.Web.DTO.Models;
using System;
using System.Linq;
using System.Security.Claims;
using Network = Pelbefen.Shared.Models.AssetManagement.Device.Network;
using NetworkCard = Pelbefen.Shared.Models.AssetManagement.Device.NetworkCard;
using NetworkConfiguration = Pelbefen.Shared.Models.AssetManagement.Agent.NetworkConfiguration;
using Printer = Pelbefen.Shared.Models.AssetManagement.Device.Printer;
using SoftwareApplication = Pelbefen.Shared.Models.AssetManagement.SoftwareBom.SoftwareApplication;
using StorageVolume = Pelbefen.Shared.Models.AssetManagement.Device.StorageVolume;

namespace Pelbefen.Web.Console.Helpers
{
	public partial class AutoMapProfile : Profile
	{
		public AutoMapProfile() : base()
		{
			CreateMap<DeviceDiscoveryResultGenericDto<DeviceDto>, DeviceDiscoveryResultGenericVM<DeviceVM>>();
			CreateMap<ScanArpDto, ScanArpDisplayVM>();
			// CVSSScore takes the highest of the v3.1, v3.0 and v2 scores for each relation, then
			// the highest across relations; a null or empty relation list gives 0. For example, a
			// record scored 7.5, 0 and 5.0 contributes 7.5. CveDescription lists one "Published:
			// Description" entry per relation, oldest first, separated by a blank HTML line.
			// Relations without a record or with a blank description are skipped. Distinct runs
			// after ordering, so identical date-and-text entries from different relations appear
			// once and date order is kept. A null list gives an empty string, and so does an empty
			// list.
			CreateMap<ScanArpDto, ScanArpVM>()
                .ForMember(des => des.CVSSScore, opt => opt.MapFrom(src => src.ScanARPRelations != null && src.ScanARPRelations.Any()
                            ? src.ScanARPRelations.Where(r => r.VulnerabilitiesCveRecord != null).Select(r => new[] { r.VulnerabilitiesCveRecord.CvssV31Score, r.VulnerabilitiesCveRecord.CvssV30Score, r.VulnerabilitiesCveRecord.CvssV2Score }.Max()).Max()
                            : 0))
                .ForMember(des => des.CveDescription, opt => opt.MapFrom(src => src.ScanARPRelations != null
                            ? string.Join("<br><br>", src.ScanARPRelations
                                .Where(r => r.VulnerabilitiesCveRecord != null && !string.IsNullOrWhiteSpace(r.VulnerabilitiesCveRecord.Description))
                                .OrderBy(r => r.VulnerabilitiesCveRecord.Published)
                                .Select(r => r.VulnerabilitiesCveRecord.Published + ": " + r.VulnerabilitiesCveRecord.Description).Distinct())
                            : string.Empty));
        }
	}
}
