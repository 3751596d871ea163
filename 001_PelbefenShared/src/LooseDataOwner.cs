/*
 * Seven read-only Guid ids, one per named component, from the Google Chat mapping through the task
 * scheduler. Each id is distinct, so a stored owner id maps back to one component. The class is
 * not static, though it holds no instance members.
 */
namespace Pelbefen.Shared
{
    public class LooseDataOwner
    {
        public static readonly Guid GoogleChatMapping = Guid.Parse("9B6BD79C-A9AE-4AC3-905C-B54C589690E8");

        public static readonly Guid VulnerabilitiesBaseUpdater = Guid.Parse("BB55ADB1-C7C5-4285-B885-D04386A3F78C"); 
        public static readonly Guid MailboxPop3Reader = Guid.Parse("D2CA02E7-78B7-4FB0-ADF5-E7A4BDD8ED70");        
        public static readonly Guid EvaluateSoftwareVulnerabilities = Guid.Parse("6939B5DE-C150-4682-B454-5F6A8B02A164");        
        public static readonly Guid AgentRegistrationCryptography = Guid.Parse("98F87B60-B4E5-46D8-A80D-5927B14EC5C5");        
        public static readonly Guid BearerTokenIssuer = Guid.Parse("462F962A-891C-4DC2-ACED-1FD744DEED01");        
        public static readonly Guid TaskScheduler = Guid.Parse("A7C88D50-A95C-49FA-81F4-442BAFC19C09");        
    }
}
