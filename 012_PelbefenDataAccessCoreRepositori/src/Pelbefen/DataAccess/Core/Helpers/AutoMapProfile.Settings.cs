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
            // The SNMP columns name the credential's members otherwise (the numbers are kept as text).
            this.CreateMap<CredentialSnmpEF, CredentialSnmp>().ForMember(x => x.PortNumber, o => o.MapFrom(x => x.Port)).ForMember(x => x.ProtocolVersion, o => o.MapFrom(x => x.Version))
                .ForMember(x => x.UserName, o => o.MapFrom(x => x.SecurityName)).ForMember(x => x.AuthenticationProtocol, o => o.MapFrom(x => x.AuthProtocol)).ForMember(x => x.AuthenticationPassword, o => o.MapFrom(x => x.AuthPassword))
                .ForMember(x => x.EncryptionType, o => o.MapFrom(x => x.EncryptProtocol)).ForMember(x => x.EncryptionPassword, o => o.MapFrom(x => x.EncryptPassword)).ReverseMap();
            this.CreateMap<CredentialWindowsEF, CredentialWindows>().ReverseMap();

        }
    }
}
