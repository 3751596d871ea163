/*
 * Seeds a default SNMP credential when the repository holds none. After an AnyAsync check it picks
 * a display name for the context's user language and builds a CredentialSnmp marked Default, with
 * port 161, SNMP version 2c and read community "public".
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Credentials;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DefaultCredentialSNMPDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The check matches any stored SNMP credential, not only one marked Default. A single
        // existing record therefore skips the whole seeder.
        bool alreadyExists = await context.CredentialSnmpRepository.AnyAsync();

        if (alreadyExists) return;

        string defaultName;
        // Six languages have their own text. Any other language takes the default branch, which
        // reuses the English name.
        switch (context.UserLanguage)
        {
            case Pelbefen.Shared.LanguageCode.PL_PL:
                defaultName = "Domyślna konfiguracja poświadczeń SNMP";
                break;
            case Pelbefen.Shared.LanguageCode.EN_US:
                defaultName = "Default SNMP credentials configuration";
                break;
            case Pelbefen.Shared.LanguageCode.DE_DE:
                defaultName = "Standardkonfiguration der SNMP-Anmeldeinformationen";
                break;
            case Pelbefen.Shared.LanguageCode.ES_ES:
                defaultName = "Configuración predeterminada de credenciales SNMP";
                break;
            case Pelbefen.Shared.LanguageCode.FR_FR:
                defaultName = "Configuration des informations d'identification SNMP par défaut";
                break;
            case Pelbefen.Shared.LanguageCode.VI_VN:
                defaultName = "Cấu hình thông tin xác thực SNMP mặc định";
                break;
            default:
                defaultName = "Default SNMP credentials configuration";
                break;
        }

        // 161 is the standard SNMP agent port. The protocol version is stored as the int value of
        // the enum member, and AuthenticationProtocol and EncryptionType are set to 0.
        var defaultCredentialSNMP = new CredentialSnmp()
        {
            Name = defaultName,
            PortNumber = 161,
            ProtocolVersion = (int)Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Enums.SNMPProtocolVersionEnum.SNMPVersion2C,
            ReadCommunity = "public",
            Default = true,
            AuthenticationProtocol = 0,
            EncryptionType = 0
        };
    }
}
