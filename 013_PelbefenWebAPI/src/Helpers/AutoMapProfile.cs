/*
 * Registers AutoMapper maps from the audit business objects to their DTOs, and from the common
 * query DTO to the data query type. The constructor runs both groups when the profile is loaded.
 */
using AutoMapper;

namespace Pelbefen.Web.API.Helpers
{

    public class AutoMapProfile : Profile
    {
        public AutoMapProfile()
        {
            this.MapCoreAudit();

            this.MapOtherObjects();
        }

        private void MapOtherObjects()
        {
            _ = this.CreateMap<Web.DTO.Common.BaseQueryDto, Utilities.DataQueries.DataQuery>();
        }

        private void MapCoreAudit()
        {
            _ = this.CreateMap<BusinessLogic.Core.Models.AuditDetailBO, Web.DTO.Core.AuditDetail.AuditDetailDto>();
            // One business object maps to both a plain DTO and an extended DTO. The destination
            // type chosen at the call site decides which shape is produced.
            _ = this.CreateMap<BusinessLogic.Core.Models.AuditDetailBO, Web.DTO.Core.AuditDetail.AuditDetailWithTransactionDto>();
            _ = this.CreateMap<BusinessLogic.Core.Models.AuditTransactionBO, Web.DTO.Core.AuditTransaction.AuditTransactionDto>();
            _ = this.CreateMap<BusinessLogic.Core.Models.AuditTransactionBO, Web.DTO.Core.AuditTransaction.AuditTransactionWithDetailsDto>();
        }
    }
}
