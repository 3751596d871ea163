/*
 * Registers AutoMapper maps from ARP scan DTOs to a display view model and a detail view model,
 * and for the detail model derives a CVSS score and a combined CVE description from the scan's
 * related vulnerability records.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;
using Pelbefen.Web.DTO.AgentsInventory;
using System;
using System.Linq;
using System.Security.Claims;
using Pelbefen.Web.Console.Models.CMDB.DataSource.Network;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

namespace Pelbefen.Web.Console.Helpers
{
	public partial class AutoMapProfile : Profile
	{
		private void MapArpScans()
		{
			// The map of DeviceDiscoveryResultGenericDto<DeviceDto> is left out: neither it nor DeviceDiscoveryResultGenericVM stands in this tree.
			CreateMap<ScanArpDto, ScanArpDisplayVM>();
			// CVSSScore takes each related record's highest score across the v3.1, v3.0 and v2
			// fields, then the highest of those, so records scoring 9.8/9.1/7.5 and 5.3/5.0/4.3
			// give 9.8; no relations gives 0. CveDescription lists non-blank descriptions oldest
			// first as "published: description", drops duplicate lines, and separates them with
			// HTML double breaks.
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
