namespace Pelbefen.Shared;

using System;

/// <summary>
/// Fixed ids of the built-in CI relation types. Each comment gives which CI sits on side A and
/// which on side B. Reversing the sides reverses the meaning of the relation.
/// </summary>
public static class SystemCIRelationCode
{
     // -------------------- MAX COUNT = 1 -------------------- 
     
    /// <summary>
    ///     SoftwareLicense (A) => ConfigurationItem (B)
    /// </summary>
    public static readonly Guid CIRelation_HasAccess_IsUsedBy = new("F38C23E0-FC6D-4CF0-A36B-6E23CE69FF63");

    /// <summary>
    ///     (A) == Organization (Of Unit) (B)
    /// </summary>
    public static readonly Guid CIRelation_Manages_IsManagedBy = new("94139919-56C7-43C0-A94F-064C69C0D4C7");

    // -------------------- MAX COUNT = NA -------------------- 

    /// <summary>
    ///     (A) => Permission (B)
    /// </summary>
    public static readonly Guid CIRelation_HasAccess_Contains = new("e70cda6c-7493-480e-a368-450144c84cb6");

    /// <summary>
    ///     (A) => (B)
    /// </summary>
    public static readonly Guid CIRelation_Is_Member_Of_Contains = new("9481FD88-A541-42DF-8211-A82095E86783");

    /// <summary>
    ///     Software (B) is Hosted On Mobile Device/Workstation/Server/VirtualServer/Data-store (A)
    /// </summary>
    public static readonly Guid CIRelation_Hosts_Is_Hosted_On = new("06EFC3FA-FA71-4DA4-890B-DFD9B865CCC2");

    /// <summary>
    ///     (A) == Workstation (B) 
    /// </summary>
    public static readonly Guid CIRelation_HasAssigned_IsAssignedTo = new("C8E4176D-B451-4F99-9EFE-7969FF1A7D22");

    /// <summary>
    ///     (A) == LogicalService (B)
    /// </summary>
    public static readonly Guid CIRelation_Uses_IsUsedBy = new("34D8C084-0FF0-455F-B79E-75C4901698CD");

    /// <summary>
    ///     (A) == Database (B)
    /// </summary>
    public static readonly Guid CIRelation_Use_Is_Attached_To = new("D2865826-95B3-4BE7-B985-9135C05033B0");

    /// <summary>
    ///     Any CI (A) == Phone (B) 
    /// </summary>
    public static readonly Guid CIRelation_Is_Connected_To = new("3D052FCB-F42F-4510-8511-BE97DAB0241D");

    /// <summary>
    ///     Organizational Unit (A) == Person (B) 
    /// </summary>
    public static readonly Guid CIRelation_Contains_Is_Located_On = new("B1A67FB0-3460-4BB2-AFA2-FC9BF41B70CC");

    /// <summary>
    ///     Person (A) == Person (who she/he reports to) (B, which is a person to whom Person A reports!)
    /// </summary>
    public static readonly Guid CIRelation_Manages_Reports_To = new("C56C4115-4CFF-4CE2-ABB0-25F11B158A62");
}
