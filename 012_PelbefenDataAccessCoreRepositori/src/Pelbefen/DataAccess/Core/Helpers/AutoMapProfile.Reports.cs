/*
 * Registers AutoMapper maps for report types: persistence entities to domain and back, plus domain
 * report data to its web DTO.
 */
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Domain.Entities.ReportDatas;
using Pelbefen.Web.DTO;
using Pelbefen.Utilities;
using Pelbefen.Domain.Entities;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        private void MapReportsObjects()
        {
            // One-way only, so a DTO cannot be mapped back into ReportData.
            CreateMap<ReportData, Web.DTO.Reports.ReportData.ReportDataDto>()
                ;

            // ReverseMap adds the domain-to-entity direction as well.
            CreateMap<ReportDefinitionEF, ReportDefinition>().ReverseMap()
                ;

            CreateMap<ReportDefinitionTypeEF, ReportDefinitionType>().ReverseMap()
                ;
        }
    }
}
