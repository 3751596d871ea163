/*
 * Registers AutoMapper maps from domain objects to EF models, turning structured members into JSON
 * text with Newtonsoft.Json so each fits a single string column, and expanding a login's
 * identities into join records. Members without an explicit rule are left to AutoMapper's name
 * matching, and a null source member serializes to the text "null" rather than an empty column.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Scheduler;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Entities.Core.Schedule;

namespace Pelbefen.DataAccess.Core.Helpers;

public partial class AutoMapProfile : Profile
{
	public AutoMapProfile()
	{
		// Only DataSource needs a rule, because the EF side keeps it as JSON text instead of an
		// object.
		CreateMap<AttributeDefinition, AttributeDefinitionEF>()
			.ForMember(dst => dst.DataSource, opt => opt.MapFrom(x => JsonConvert.SerializeObject(x.DataSource)));

		// Each user identity becomes a link record that carries both ids and the login's
		// DralaDexId, so the join table is built from the login side.
		CreateMap<UserLogin, UserLoginEF>()
			.ForMember(dst => dst.UserIdentityLogins, opt => opt.MapFrom(x => x.UserIdentity.Select(y => new UserIdentityLoginEF
			{
				UserIdentityId = y.Id,
				UserLoginId = x.Id,
				DralaDexId = x.DralaDexId,
			})));

		// TimeRanges is stored as one JSON array, so a day's ranges are written and read together.
		CreateMap<ScheduleDay, ScheduleDayEF>()
			.ForMember(dst => dst.TimeRanges, opt => opt.MapFrom(x => JsonConvert.SerializeObject(x.TimeRanges)));

		// Each of the seven settings is serialized on its own, giving one JSON string per column
		// rather than one blob for the whole configuration.
		CreateMap<DirectoryServiceSynchronizationConfiguration, DirectoryServiceSynchronizationConfigurationEF>()
			.ForPath(dst => dst.ExcludedOUs, opt => opt.MapFrom(x => JsonConvert.SerializeObject(x.ExcludedOUs)))
			.ForPath(dst => dst.IncludedOUs, opt => opt.MapFrom(x => JsonConvert.SerializeObject(x.IncludedOUs)))
			.ForPath(dst => dst.ObjectFilters, opt => opt.MapFrom(x => JsonConvert.SerializeObject(x.ObjectFilters)))
			.ForPath(dst => dst.ObjectsSynchronize, opt => opt.MapFrom(x => JsonConvert.SerializeObject(x.ObjectsSynchronize)))
			.ForPath(dst => dst.ObjectsIdentification, opt => opt.MapFrom(x => JsonConvert.SerializeObject(x.ObjectsIdentification)))
			.ForPath(dst => dst.FieldMapping, opt => opt.MapFrom(x => JsonConvert.SerializeObject(x.FieldMapping)))
			.ForPath(dst => dst.AdvancedOptions, opt => opt.MapFrom(x => JsonConvert.SerializeObject(x.AdvancedOptions)));
	}
}
