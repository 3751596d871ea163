using AutoMapper;
using Pelbefen.DataAccess.Entities.Models.Credentials;
using Pelbefen.Domain.Entities.Credentials;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile : Profile
    {

        private void MapSettingsCredential()
        {
            // Each credential kind is mapped both ways with default member matching.
            this.CreateMap<CredentialEF, Credential>().ReverseMap();
            this.CreateMap<CredentialSnmpEF, CredentialSnmp>().ReverseMap();
            this.CreateMap<CredentialWindowsEF, CredentialWindows>().ReverseMap();

        }
    }
}
