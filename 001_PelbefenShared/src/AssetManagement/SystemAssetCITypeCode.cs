/*
 * Fixed GUID identifiers for the built-in asset configuration item types, plus a Definitions list
 * that pairs each identifier with its field name. Guid.Parse accepts upper- or lowercase hex, so
 * the mixed casing below parses the same way. A malformed literal would throw when the class is
 * first initialized.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Shared.AssetManagement;
public static class SystemAssetCITypeCode {
    public static readonly Guid Person = Guid.Parse("B372EAAB-322B-4467-BDF9-269B37C66A20");
    public static readonly Guid Document = Guid.Parse("EBCF1A5C-8098-4350-8143-4936C100391E");
    public static readonly Guid Organization = Guid.Parse("0C03D5CE-EB75-4138-9810-1553C03126BF");
    public static readonly Guid PermissionGroup = Guid.Parse("327AD916-0DBF-4B71-BE34-358E92AE9D4F");
    public static readonly Guid UserGroup = Guid.Parse("05D37335-40E6-427C-846A-3B2AA58C9757");
    public static readonly Guid VMHost = Guid.Parse("140BE756-352F-4A67-B37A-15EEB6DB390D");
    public static readonly Guid VirtualMachine = Guid.Parse("36EAE99F-FF6B-4CA8-A01D-D44E65925343");
    public static readonly Guid Network = Guid.Parse("810309B8-591E-4357-8359-8A959FEAE517");
    public static readonly Guid Datastore = Guid.Parse("5B0211C5-371C-473A-8C96-4A0CF1E17B1B");
    public static readonly Guid Cluster = Guid.Parse("C243DE16-394D-4139-A123-1C6838C83761");
    public static readonly Guid License = Guid.Parse("710130CD-FA6A-4C5D-BB06-3FC4ACAC87FC");
    public static readonly Guid Workstation = Guid.Parse("A3E877EC-23D3-4674-B507-7C0096BF215A");
    public static readonly Guid Server = Guid.Parse("91267120-B95B-4F02-9A02-D0FA7F137307");

    public static readonly Guid MobileDevice = Guid.Parse("211d97ac-3ec2-4e94-be92-42e92bdb6121");
    public static readonly Guid Printer = Guid.Parse("35e65f7c-816a-4edd-99f3-417e860dbcd3");
    public static readonly Guid Monitor = Guid.Parse("b5e1fcc5-ecd4-40be-ab00-ae5dff9a01ef");

    public static readonly Guid ITSystem = Guid.Parse("101F8947-22B8-4BBB-B516-FAAEBD7F504B");
    public static readonly Guid DataSet = Guid.Parse("FC10F861-AB8C-4146-B97D-FAB4DD95F8D7");
    public static readonly Guid NetworkDevice = Guid.Parse("D39CB713-8A86-4458-B8E2-29CF7B8411A6");

    /// <summary>
    /// Static initializers run in declaration order, so this list must stay below the fields it
    /// reads; moved above them, every entry would hold Guid.Empty. nameof ties each Name to its
    /// field, so renaming a field changes the stored name string. All 19 fields appear here in
    /// declaration order, so a new type needs both a field and an entry in this list.
    /// </summary>
    public static readonly System.Collections.Generic.IReadOnlyList<(Guid Id, string Name)> Definitions = [
        (Person, nameof(Person)),
        (Document, nameof(Document)),
        (Organization, nameof(Organization)),
        (PermissionGroup, nameof(PermissionGroup)),
        (UserGroup, nameof(UserGroup)),
        (VMHost, nameof(VMHost)),
        (VirtualMachine, nameof(VirtualMachine)),
        (Network, nameof(Network)),
        (Datastore, nameof(Datastore)),
        (Cluster, nameof(Cluster)),
        (License, nameof(License)),
        (Workstation, nameof(Workstation)),
        (Server, nameof(Server)),
        (MobileDevice, nameof(MobileDevice)),
        (Printer, nameof(Printer)),
        (Monitor, nameof(Monitor)),
        (ITSystem, nameof(ITSystem)),
        (DataSet, nameof(DataSet)),
        (NetworkDevice, nameof(NetworkDevice))
    ];
}
