using AutoMapper;
using Pelbefen.DataAccess.Entities.Models.Credentials;
using Pelbefen.Domain.Entities.Credentials;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile : Profile
    {

        private void MapSettingsCredential()
        {
            // Each credential kind is mapped both ways with default member matching; a credential's data is stored as CredentialData.
            this.CreateMap<CredentialEF, Credential>().ForMember(x => x.Data, o => o.MapFrom(y => y.CredentialData)).ReverseMap();
            this.CreateMap<CredentialSnmpEF, CredentialSnmp>().ReverseMap();
            this.CreateMap<CredentialWindowsEF, CredentialWindows>().ReverseMap();

        }
    }
}
