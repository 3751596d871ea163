/*
 * Registers AutoMapper maps between DTOs and view models for report schedule tasks, data sources,
 * dictionaries, forms, organization persons, schedule definitions, recurrence options and issues.
 * Most maps copy same-named members, and the custom members flatten nested objects to a display
 * value or an id, join or split excluded dates as text, or sum enum values into one flag value.
 * The method is private, so its maps are added only when another part of the partial
 * AutoMapProfile calls it.
 */
using AutoMapper;
using Dates.Recurring;
using Pelbefen.Shared.Scheduler;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.OrganizationPerson;
using Pelbefen.Web.Console.Models.Core.ScheduleDefinition;
using Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.CMDB.DataSource;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.ScheduleDefinition;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.DTO.Core.NotificationTemplate;


namespace Pelbefen.Web.Console.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        private void MapDictionariesAndForms()
        {


            #region Report Schedule Task
            // The nested Source object is reduced to its DisplayValue text for the view model.
            CreateMap<ReportScheduleTaskDto, ReportScheduleTaskVM>()
             .ForMember(x => x.Source, opt => opt.MapFrom(x => x.Source.DisplayValue));
            #endregion

            #region DataSourceConfigurationDto
            CreateMap<DataSourceConfigurationDto, DataSourceConfigurationVM>();
            #endregion

            #region FormDefinitionConfigDto
            CreateMap<FormDefinitionConfigDto, FormDefinitionConfigVM>();
            #endregion

            #region Dictionary Value
            // Only the UserConditionalGroupId of each eligible group reaches the view model, as a
            // list of ids.
            CreateMap<DictionaryValueDto, DictionaryValueVM>()
                .ForMember(x => x.UserConditionalGroupIds, opt => opt.MapFrom(y => y.EligibleUserConditionalGroups.ConvertAll(x => x.UserConditionalGroupId)));
            // The reverse map rebuilds group DTOs with only UserConditionalGroupId set, so other
            // members of the original group DTOs are not carried back.
            CreateMap<DictionaryValueVM, DictionaryValueDto>()
                .ForMember(x => x.EligibleUserConditionalGroups, opt => opt.MapFrom(y => y.UserConditionalGroupIds.ConvertAll(x => new DictionaryValueUserConditionalGroupDto() { UserConditionalGroupId = x })));
            #endregion

            #region DICTIONARIES

            #region DictionaryDataSourceDto

            CreateMap<DictionaryDataSourceDto, DictionaryDataSourceVM>();

            #endregion DictionaryDataSourceDto

            #region PrintSetupDto

            CreateMap<PrintSetupDto, PrintSetupVM>();

            #endregion PrintSetupDto

            #region NotificationTemplateDto

            CreateMap<NotificationTemplateDto, NotificationTemplateVM>();
            #endregion NotificationTemplateDto

            #region DictionaryFormDefinitionDto

            CreateMap<DictionaryFormDefinitionDto, DictionaryFormDefinitionVM>();
            // This maps a different FormDefinitionConfigDto, from the Settings.Form.FormDefinition
            // namespace, to the same FormDefinitionConfigVM as the earlier map. The full name
            // tells the two source types apart.
            CreateMap<Pelbefen.Web.DTO.Settings.Form.FormDefinition.FormDefinitionConfigDto, FormDefinitionConfigVM>();

            #endregion DictionaryFormDefinitionDto
            #endregion

            #region CMDB

            #region SynchronizationServicesDto

            // DataSourceList receives only the Id of each SourceList entry, not the entries
            // themselves.
            CreateMap<DataSourcesDto, DataSourcesVM>()
                .ForMember(x => x.DataSourceList, opt => opt.MapFrom(x => x.SourceList.Select(x => x.Id)));
            #endregion SynchronizationServicesDto

            #endregion  CMDB

            #region Organization
            CreateMap<OrganizationPersonDto, OrganizationPersonVM>()
                .ForMember(x => x.ManagedGroupName, opt => opt.MapFrom(y => y.ManagerGroup.DisplayValue))
                ;
            #endregion

            #region ScheduledDefinition

            // Excluded dates are written as "yyyy.MM.dd" text joined by ';'. The time part is
            // dropped, and two dates give text of the form "yyyy.MM.dd;yyyy.MM.dd".
            CreateMap<ScheduleDefinitionDto, ScheduleDefinitionVM>()
                .ForMember(x => x.ExcludedDates, opt => opt.MapFrom(x => String.Join(';', x.ExcludedDates.Select(d => d.Date.ToString("yyyy.MM.dd")))));

            // This is the inverse of the join above. Empty pieces are removed, so empty text or a
            // trailing ';' adds no date. Each piece is trimmed and parsed with the invariant
            // culture, and a piece that does not match "yyyy.MM.dd" makes ParseExact throw.
            CreateMap<ScheduleDefinitionVM, Web.DTO.CMDB.ScheduleDefinition.Commands.UpdateScheduleDefinitionCommand>()
                .ForPath(x => x.ExcludedDates, opt => opt.MapFrom(x => x.ExcludedDates.Split(";", StringSplitOptions.RemoveEmptyEntries).Select(c => DateTime.ParseExact(c.Trim(), "yyyy.MM.dd", System.Globalization.CultureInfo.InvariantCulture))));
            
            // The create command parses excluded dates exactly as the update command does.
            CreateMap<ScheduleDefinitionVM, Web.DTO.CMDB.ScheduleDefinition.Commands.CreateScheduleDefinitionCommand>()
                .ForPath(x => x.ExcludedDates, opt => opt.MapFrom(x => x.ExcludedDates.Split(";", StringSplitOptions.RemoveEmptyEntries).Select(c => DateTime.ParseExact(c.Trim(), "yyyy.MM.dd", System.Globalization.CultureInfo.InvariantCulture))));

            #endregion

            #region TaskSchedulerDefinition

            // Each selected value is cast to int and summed into one flag value, and an empty
            // selection gives 0. The sum matches a bitwise OR only when the values are distinct
            // single bits: 1 and 4 give 5, but 4 selected twice gives 8.
            CreateMap<RecurenceOptionsVM, RecurenceOptionsDto>()
                .ForMember(x => x.MonthOfTheYearFlag, opt => opt.MapFrom(x => x.MonthIndexes.Select(s => (int)s).Aggregate(0, (a, c) => a + c)))
                .ForMember(x => x.DaysOfMonthFlag, opt => opt.MapFrom(x => (DaysOfTheMonth)x.DaysOfMonth.Select(s => (uint)s).Aggregate(0u, (a, c) => a + c)))
                .ForMember(x => x.DaysOfWeekFlag, opt => opt.MapFrom(x => x.DaysOfWeek.Select(s => (int)s).Aggregate(0, (a, c) => a + c)))
                ;
            #endregion

            #region Issue
            // Each optional reference becomes its Id, or null when it is missing, so the view
            // model id stays empty instead of the mapping reading Id on a null object.
            CreateMap<IssueDto, IssueVM>()
                .ForMember(x => x.IssueCategoryId, opt => opt.MapFrom(x => x.IssueCategory != null ? (Guid?)x.IssueCategory.Id : null))
                .ForMember(x => x.IssueUrgencyId, opt => opt.MapFrom(x => x.IssueUrgency != null ? (Guid?)x.IssueUrgency.Id : null))
                .ForMember(x => x.CommunicationChannelId, opt => opt.MapFrom(x => x.CommunicationChannel != null ? (Guid?)x.CommunicationChannel.Id : null))
                ;

            #endregion

        }
    }
}
