/*
 * Defines fixed identifiers for the root type, UI and OData roles, agent types and user
 * conditional groups; a second class holds system view definition identifiers. Every member is a
 * static readonly Guid created once during type initialization. Nothing in this code links roles,
 * agent types or groups to each other.
 */
namespace Pelbefen.Shared;

using System;

public static class SystemTypeCode
{
    public static readonly Guid Root = new Guid("725BD774-E342-48EB-9599-72F947791011");

    // UI / OData Roles (Shared for WinCmp and Mobile)
    public static readonly Guid User_Role = new Guid("CB5E276D-9651-4EA6-A5AA-4F445C01ABE5");
    public static readonly Guid Admin_Role = new Guid("D6CE2202-9F01-470E-876F-4527B1DDE652");
    
    public static readonly Guid AnonymousPortalUser_Role = new Guid("C2FE20E5-29F7-4F71-9B55-35CFAD17E187");
    public static readonly Guid WindowsAgent_Role = new Guid("ECF0F65B-57B3-4DB5-BA5B-909CA5E8BC7D");
    public static readonly Guid ServiceAccount_Role = new Guid("69023737-FDE6-48FE-8990-A93C8C6113CC");
    public static readonly Guid AndroidAgent_Role = new Guid("EF814D02-B8E0-4C35-AE76-AF3876AC23D0");
    public static readonly Guid AndroidServicedesk_Role = new Guid("36EE44AB-C262-4712-84E4-64CC9302E384");
    public static readonly Guid AndroidInventory_Role = new Guid("B9189439-FC41-4184-8FED-50557023A663");


    /// <summary>
    /// Agent type ids use target-typed new, which builds the same Guid as new Guid(...).
    /// </summary>
    public static readonly Guid AgentTypeAndroid = new ("9176A98E-8E68-43F5-9D1F-3C9CFC40BC0B");
    public static readonly Guid AgentTypeWindows = new ("EFD9BF91-91E0-4BF7-A7BE-BE8D0E0BD04A");
    public static readonly Guid AgentTypeSCCM = new ("B16E26EF-C8E3-4B30-955F-7483A1887E98");
    public static readonly Guid AgentTypeIntune = new ("BFAF0321-5D9F-4788-AA91-24977156B401");
    
    /// <summary>
    /// UserIsAgent and UserIsNotAgent are separate ids; nothing here makes one exclude the other.
    /// </summary>
    public static readonly Guid UserConditionalGroup_UserIsAgent = new Guid("D7E61690-0D17-4AB5-94B2-323B1D176936");
    public static readonly Guid UserConditionalGroup_UserIsNotAgent = new Guid("3E5432A8-DB76-439A-A0BE-FDE82B0CAE1F");
    public static readonly Guid UserConditionalGroup_UserIsAdmin = new Guid("F1087D51-79BB-46DC-A97D-1224910FBFCC");
    public static readonly Guid UserConditionalDataAccessGroup_AgentReadWrite = new Guid("9B7FC70D-B63D-4EAB-BD3D-5FDBE889759B"); // Editor
    public static readonly Guid UserConditionalDataAccessGroup_AgentAdminReadWrite = new Guid("15534032-E57A-4E46-AE1F-CB589233C452"); // ODataAdminController
    public static readonly Guid UserConditionalDataAccessGroup_NotAgentReadWrite = new Guid("29E3B59E-FA56-464C-A003-148A244E6881"); // MobileWorkstationController
    public static readonly Guid UserConditionalDataAccessGroup_NotAgentReadOnly = new Guid("48E62DB3-EE52-4CE9-A269-E8D93D5300DD"); // ODataController
    /// <summary>
    /// Declared among the conditional groups but named as a role; it is a standalone id like the
    /// others.
    /// </summary>
    public static readonly Guid IssueAssigneePerson_Role = new Guid("7B22A875-BA0C-44DC-8A2D-00FAE66EC19D");
}

/// <summary>
/// Not static, yet holds only static fields. Liquidated and archived views come in two parallel
/// pairs, one for assets and one for CIs.
/// </summary>
public class UIViewDefinitionSystemCode
{
    public static readonly Guid LiquidatedAssetsView = new Guid("7340869D-4F26-46FD-A86A-CCD5BB302C00");
    public static readonly Guid ArchivedAssets = new Guid("5CFC4E03-738E-4492-A652-FF0BEE2B5BA2");
    
    public static readonly Guid LiquidatedCIsView = new Guid("BA3772DA-92DC-482D-8AA9-E2B30C45CE70");
    public static readonly Guid ArchivedCIs = new Guid("F7612B54-97AE-4A41-BEC6-FA71E722B3AF");
}
