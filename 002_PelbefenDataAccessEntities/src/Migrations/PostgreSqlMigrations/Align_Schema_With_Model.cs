/*
 * Up moves the PostgreSQL schema forward in a fixed order: it drops columns, changes the type or
 * nullability of others, adds new columns, then creates the index and foreign keys that need those
 * new columns. Down walks back: foreign keys and index first, then the added columns, then the old
 * types and nullability, and finally it re-creates the dropped columns. Neither direction copies
 * values between dropped and added columns, so a round trip restores the column layout but not
 * what the dropped columns held.
 */
using System;
using System.Net;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    // Generated with EF Core's migration code generator: takes the tables the migrations before it
    // build to the columns the model maps (columns the model has and the migrations never add, columns
    // and types that differ), with the model's keys and indexes on them. Others stay as the migrations
    // made them.
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20261020000000_Align_Schema_With_Model")]
    public partial class Align_Schema_With_Model : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Whatever the dropped columns hold is discarded, and no later step copies it into the
            // added columns; LooseData loses ParentId here and gains a required OwnerId further
            // down.
            migrationBuilder.DropColumn(
                name: "ParentId",
                table: "LooseData");

            // Description goes, and a nullable Code text column is added later in its place.
            migrationBuilder.DropColumn(
                name: "Description",
                table: "OrganizationContractBillingRateUnitMultiplier");

            // DataId, BackingType and LinkId leave VDataStoreDeviceBacking; DeviceDisplayName,
            // CapacityInMegabytes and Uuid are added further down.
            migrationBuilder.DropColumn(
                name: "DataId",
                table: "VDataStoreDeviceBacking");

            migrationBuilder.DropColumn(
                name: "BackingType",
                table: "VDataStoreDeviceBacking");

            migrationBuilder.DropColumn(
                name: "LinkId",
                table: "VDataStoreDeviceBacking");

            // The old address, status and counter columns of NetworkHostInterface are dropped one
            // by one down to InterfaceNameClass; IPv4Address, the two IPv6 columns, MacAddress,
            // Alias, InterfaceIndex and NetworkInterfaceStatus are added later, none of them
            // filled from these.
            migrationBuilder.DropColumn(
                name: "IPAddress",
                table: "NetworkHostInterface");

            // MACAddress and the MacAddress added later are distinct quoted names in PostgreSQL,
            // so they are separate columns and no value moves between them.
            migrationBuilder.DropColumn(
                name: "MACAddress",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "Status",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "NetworkInterfaceType",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "LinkLayerAddress",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "OperationalStatus",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "Subnetmask",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "SubnetPrefixLength",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "Speed",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "ReceiveBytes",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "SentBytes",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "BitConnections",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "SupportsMulticast",
                table: "NetworkHostInterface");

            // Dropping a column needs no default or data check, so the order among these drops
            // does not matter; only the steps that add constraints depend on earlier ones.
            migrationBuilder.DropColumn(
                name: "Ipv4MtuConfig",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "Ipv4MtuOperational",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "Ipv6Functional",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "VendorSpecificParameters",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "PerformanceOneSecondsUsage",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "Defaultgateway",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "Estimatedthroughput",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "MacAddressClass",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "InterfaceNameClass",
                table: "NetworkHostInterface");

            // The connection table's CreatedAt and UpdatedAt are dropped, and LastConnection and
            // Count are added instead further down.
            migrationBuilder.DropColumn(
                name: "CreatedAt",
                table: "NetworkHostInterfaceConnection");

            migrationBuilder.DropColumn(
                name: "UpdatedAt",
                table: "NetworkHostInterfaceConnection");

            // Widening varchar(1024) to text keeps every stored value unchanged, since text has no
            // length limit, and nullability stays as it was.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "AgentTaskPath",
                type: "text",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "character varying(1024)",
                oldMaxLength: 1024,
                oldNullable: true);

            // Description gets the same widening, from varchar(255); Down narrows both columns
            // back.
            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "AgentTaskPath",
                type: "text",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "character varying(255)",
                oldMaxLength: 255,
                oldNullable: true);

            // Key changes from required varchar(450) to nullable text, so from here rows may store
            // a null Key.
            migrationBuilder.AlterColumn<string>(
                name: "Key",
                table: "LooseData",
                type: "text",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "character varying(450)",
                oldMaxLength: 450);

            // VlanId is widened to text here and again in VInfrastructureElementNetwork below,
            // keeping existing values.
            migrationBuilder.AlterColumn<string>(
                name: "VlanId",
                table: "VNetwork",
                type: "text",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "character varying(255)",
                oldMaxLength: 255,
                oldNullable: true);

            // AgentConditionalGroupId stops being required, so rows may now leave it null; Down
            // makes it required again and passes a default value.
            migrationBuilder.AlterColumn<Guid>(
                name: "AgentConditionalGroupId",
                table: "AgentRelation",
                type: "uuid",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uuid");

            // DralaDexId goes the other way, from nullable to required, and the given default
            // becomes the column default, so an insert that omits it takes that value.
            migrationBuilder.AlterColumn<Guid>(
                name: "DralaDexId",
                table: "AgentRelation",
                type: "uuid",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                oldClrType: typeof(Guid),
                oldType: "uuid",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "VlanId",
                table: "VInfrastructureElementNetwork",
                type: "text",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "character varying(255)",
                oldMaxLength: 255,
                oldNullable: true);

            // TaskSchedulerDefinitionId becomes optional, so a definition row may exist without
            // one.
            migrationBuilder.AlterColumn<Guid>(
                name: "TaskSchedulerDefinitionId",
                table: "AgentTaskDefinition",
                type: "uuid",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uuid");

            // AssetListDisplayValueMask widens from varchar(255) to text, keeping existing values.
            migrationBuilder.AlterColumn<string>(
                name: "AssetListDisplayValueMask",
                table: "AssetCIType",
                type: "text",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "character varying(255)",
                oldMaxLength: 255,
                oldNullable: true);

            // OxDepartment is the one column Up narrows, from text to varchar(255), so the step
            // succeeds only while every stored value has at most 255 characters; a single
            // 300-character value stops the migration.
            migrationBuilder.AlterColumn<string>(
                name: "OxDepartment",
                table: "CRUContract",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "text",
                oldNullable: true);

            // DomainGroupType becomes nullable and loses its old default of 0, since
            // oldDefaultValue names it and no new default is given; inserts that omit it now store
            // null instead of 0.
            migrationBuilder.AlterColumn<int>(
                name: "DomainGroupType",
                table: "UserGroup",
                type: "integer",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "integer",
                oldDefaultValue: 0);

            // A NOT NULL column added to a table that already has rows needs a value for them, so
            // EF sets the given default and every existing row receives it.
            migrationBuilder.AddColumn<Guid>(
                name: "OwnerId",
                table: "LooseData",
                type: "uuid",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Code is nullable, so existing rows simply get null.
            migrationBuilder.AddColumn<string>(
                name: "Code",
                table: "OrganizationContractBillingRateUnitMultiplier",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeviceDisplayName",
                table: "VDataStoreDeviceBacking",
                type: "text",
                nullable: true);

            // CapacityInMegabytes is required with default 0, so every existing backing row holds
            // 0 after Up.
            migrationBuilder.AddColumn<int>(
                name: "CapacityInMegabytes",
                table: "VDataStoreDeviceBacking",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "Uuid",
                table: "VDataStoreDeviceBacking",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "AgentTaskDefinition",
                type: "text",
                nullable: true);

            // System.Net.IPAddress maps to PostgreSQL inet, hence the System.Net import; inet
            // holds IPv4 and IPv6 addresses alike, so all three address columns share that type.
            migrationBuilder.AddColumn<IPAddress>(
                name: "IPv4Address",
                table: "NetworkHostInterface",
                type: "inet",
                nullable: true);

            migrationBuilder.AddColumn<IPAddress>(
                name: "IPv6AddressInternet",
                table: "NetworkHostInterface",
                type: "inet",
                nullable: true);

            migrationBuilder.AddColumn<IPAddress>(
                name: "IPv6AddressLinkLocal",
                table: "NetworkHostInterface",
                type: "inet",
                nullable: true);

            // varchar(17) caps MacAddress at 17 characters, and a longer value is rejected on
            // write.
            migrationBuilder.AddColumn<string>(
                name: "MacAddress",
                table: "NetworkHostInterface",
                type: "character varying(17)",
                maxLength: 17,
                nullable: true);

            // NetworkDefinitionEFId is a nullable link to NetworkDefinition, indexed and
            // constrained below, so an interface may have no network.
            migrationBuilder.AddColumn<Guid>(
                name: "NetworkDefinitionEFId",
                table: "NetworkHostInterface",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Alias",
                table: "NetworkHostInterface",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            // InterfaceIndex is nullable, while NetworkInterfaceStatus below is required and
            // starts at 0 on every existing row.
            migrationBuilder.AddColumn<int>(
                name: "InterfaceIndex",
                table: "NetworkHostInterface",
                type: "integer",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "NetworkInterfaceStatus",
                table: "NetworkHostInterface",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            // Count is a nullable bigint; LastConnection below is required, so existing connection
            // rows get the default given there.
            migrationBuilder.AddColumn<long>(
                name: "Count",
                table: "NetworkHostInterfaceConnection",
                type: "bigint",
                nullable: true);

            // The default's DateTimeKind.Unspecified matches a timestamp column without time zone.
            migrationBuilder.AddColumn<DateTime>(
                name: "LastConnection",
                table: "NetworkHostInterfaceConnection",
                type: "timestamp without time zone",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // AgentTaskQueue gains three required columns, CreatedDate, QueuedAt and
            // SourceRequestId, each with a default so rows already queued can take them.
            migrationBuilder.AddColumn<DateTime>(
                name: "CreatedDate",
                table: "AgentTaskQueue",
                type: "timestamp without time zone",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<DateTime>(
                name: "QueuedAt",
                table: "AgentTaskQueue",
                type: "timestamp without time zone",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<Guid>(
                name: "SourceRequestId",
                table: "AgentTaskQueue",
                type: "uuid",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Name and the Condition below are nullable text, so path nodes and their connections
            // need no value for them.
            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "AgentTaskPathNode",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Condition",
                table: "AgentTaskPathNodeConnection",
                type: "text",
                nullable: true);

            // The index comes after NetworkDefinitionEFId is added, since it needs the column to
            // exist, and it covers the foreign key added next.
            migrationBuilder.CreateIndex(
                name: "IX_NetworkHostInterface_NetworkDefinitionEFId",
                table: "NetworkHostInterface",
                column: "NetworkDefinitionEFId");

            // Adding this key checks existing rows: each AgentTaskScheduled.AgentTaskDefinitionId
            // must match an AgentTaskDefinition Id or the step fails. Cascade means deleting a
            // definition also deletes its scheduled rows.
            migrationBuilder.AddForeignKey(
                name: "FK_AgentTaskScheduled_AgentTaskDefinition_AgentTaskDefinitionId",
                table: "AgentTaskScheduled",
                column: "AgentTaskDefinitionId",
                principalTable: "AgentTaskDefinition",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // No onDelete is given, so EF's default NoAction applies and deleting a
            // NetworkDefinition that an interface still references is refused; null values in the
            // column are not checked against NetworkDefinition.
            migrationBuilder.AddForeignKey(
                name: "FK_NetworkHostInterface_NetworkDefinition_NetworkDefinitionEFId",
                table: "NetworkHostInterface",
                column: "NetworkDefinitionEFId",
                principalTable: "NetworkDefinition",
                principalColumn: "Id");

            // Both keys of the link table between connections and interfaces cascade, so deleting
            // either a connection or an interface removes its link rows. The name fits
            // PostgreSQL's 63-character identifier limit: FK_ (3) plus the 54-character table name
            // plus _Netw~ (6) gives 63.
            migrationBuilder.AddForeignKey(
                name: "FK_NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF_Netw~",
                table: "NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF",
                column: "ConnectionsId",
                principalTable: "NetworkHostInterfaceConnection",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // The second name ends in ~1 so it stays distinct from the first at the same length,
            // and Down must drop both by these exact names.
            migrationBuilder.AddForeignKey(
                name: "FK_NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF_Net~1",
                table: "NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF",
                column: "HostInterfacesId",
                principalTable: "NetworkHostInterface",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down first drops the foreign keys Up added, before the index and columns they rely
            // on, and finds each by the name Up gave it.
            migrationBuilder.DropForeignKey(
                name: "FK_AgentTaskScheduled_AgentTaskDefinition_AgentTaskDefinitionId",
                table: "AgentTaskScheduled");

            migrationBuilder.DropForeignKey(
                name: "FK_NetworkHostInterface_NetworkDefinition_NetworkDefinitionEFId",
                table: "NetworkHostInterface");

            migrationBuilder.DropForeignKey(
                name: "FK_NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF_Netw~",
                table: "NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF");

            migrationBuilder.DropForeignKey(
                name: "FK_NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF_Net~1",
                table: "NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF");

            // The index is dropped before NetworkDefinitionEFId, the column it covers, is removed
            // below.
            migrationBuilder.DropIndex(
                name: "IX_NetworkHostInterface_NetworkDefinitionEFId",
                table: "NetworkHostInterface");

            // Every column Up added is dropped, which discards any values written to them since Up
            // ran.
            migrationBuilder.DropColumn(
                name: "OwnerId",
                table: "LooseData");

            migrationBuilder.DropColumn(
                name: "Code",
                table: "OrganizationContractBillingRateUnitMultiplier");

            migrationBuilder.DropColumn(
                name: "DeviceDisplayName",
                table: "VDataStoreDeviceBacking");

            migrationBuilder.DropColumn(
                name: "CapacityInMegabytes",
                table: "VDataStoreDeviceBacking");

            migrationBuilder.DropColumn(
                name: "Uuid",
                table: "VDataStoreDeviceBacking");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "AgentTaskDefinition");

            // The new NetworkHostInterface columns go, and their values are not written back into
            // the old columns re-created at the end.
            migrationBuilder.DropColumn(
                name: "IPv4Address",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "IPv6AddressInternet",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "IPv6AddressLinkLocal",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "MacAddress",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "NetworkDefinitionEFId",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "Alias",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "InterfaceIndex",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "NetworkInterfaceStatus",
                table: "NetworkHostInterface");

            migrationBuilder.DropColumn(
                name: "Count",
                table: "NetworkHostInterfaceConnection");

            migrationBuilder.DropColumn(
                name: "LastConnection",
                table: "NetworkHostInterfaceConnection");

            migrationBuilder.DropColumn(
                name: "CreatedDate",
                table: "AgentTaskQueue");

            migrationBuilder.DropColumn(
                name: "QueuedAt",
                table: "AgentTaskQueue");

            migrationBuilder.DropColumn(
                name: "SourceRequestId",
                table: "AgentTaskQueue");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "AgentTaskPathNode");

            migrationBuilder.DropColumn(
                name: "Condition",
                table: "AgentTaskPathNodeConnection");

            // Narrowing back to varchar(1024) succeeds only while every Name has at most 1024
            // characters; Description below is held to 255.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "AgentTaskPath",
                type: "character varying(1024)",
                maxLength: 1024,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "text",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "AgentTaskPath",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "text",
                oldNullable: true);

            // Key becomes required varchar(450) again with a column default, and the type change
            // succeeds only while every stored Key fits 450 characters.
            migrationBuilder.AlterColumn<string>(
                name: "Key",
                table: "LooseData",
                type: "character varying(450)",
                maxLength: 450,
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "text",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "VlanId",
                table: "VNetwork",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "text",
                oldNullable: true);

            // AgentConditionalGroupId turns required and DralaDexId optional again, undoing Up's
            // two AgentRelation changes in turn.
            migrationBuilder.AlterColumn<Guid>(
                name: "AgentConditionalGroupId",
                table: "AgentRelation",
                type: "uuid",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                oldClrType: typeof(Guid),
                oldType: "uuid",
                oldNullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "DralaDexId",
                table: "AgentRelation",
                type: "uuid",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uuid");

            migrationBuilder.AlterColumn<string>(
                name: "VlanId",
                table: "VInfrastructureElementNetwork",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "text",
                oldNullable: true);

            // TaskSchedulerDefinitionId returns to required with a column default.
            migrationBuilder.AlterColumn<Guid>(
                name: "TaskSchedulerDefinitionId",
                table: "AgentTaskDefinition",
                type: "uuid",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                oldClrType: typeof(Guid),
                oldType: "uuid",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "AssetListDisplayValueMask",
                table: "AssetCIType",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "text",
                oldNullable: true);

            // OxDepartment widens back to text, which keeps every stored value.
            migrationBuilder.AlterColumn<string>(
                name: "OxDepartment",
                table: "CRUContract",
                type: "text",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "character varying(255)",
                oldMaxLength: 255,
                oldNullable: true);

            // DomainGroupType is required again, with the default of 0 that Up removed restored.
            migrationBuilder.AlterColumn<int>(
                name: "DomainGroupType",
                table: "UserGroup",
                type: "integer",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "integer",
                oldNullable: true);

            // The columns Up dropped are re-created last, after the added columns are gone, and
            // they come back holding their defaults or null, not the values they held before Up.
            migrationBuilder.AddColumn<Guid>(
                name: "ParentId",
                table: "LooseData",
                type: "uuid",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Required re-created columns carry defaults so existing rows can take them, while
            // nullable ones such as MACAddress start null.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "OrganizationContractBillingRateUnitMultiplier",
                type: "character varying(255)",
                maxLength: 255,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "DataId",
                table: "VDataStoreDeviceBacking",
                type: "character varying(255)",
                maxLength: 255,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<int>(
                name: "BackingType",
                table: "VDataStoreDeviceBacking",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "LinkId",
                table: "VDataStoreDeviceBacking",
                type: "character varying(255)",
                maxLength: 255,
                nullable: false,
                defaultValue: "");

            // IPAddress returns as a required integer with default 0, a different type from the
            // inet IPv4Address column Up added.
            migrationBuilder.AddColumn<int>(
                name: "IPAddress",
                table: "NetworkHostInterface",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "MACAddress",
                table: "NetworkHostInterface",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Status",
                table: "NetworkHostInterface",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "NetworkInterfaceType",
                table: "NetworkHostInterface",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "LinkLayerAddress",
                table: "NetworkHostInterface",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "OperationalStatus",
                table: "NetworkHostInterface",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "Subnetmask",
                table: "NetworkHostInterface",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "SubnetPrefixLength",
                table: "NetworkHostInterface",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Speed",
                table: "NetworkHostInterface",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ReceiveBytes",
                table: "NetworkHostInterface",
                type: "bigint",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "SentBytes",
                table: "NetworkHostInterface",
                type: "bigint",
                nullable: true);

            // BitConnections, SupportsMulticast and Ipv4MtuConfig store byte as smallint, since
            // PostgreSQL has no one-byte integer type.
            migrationBuilder.AddColumn<byte>(
                name: "BitConnections",
                table: "NetworkHostInterface",
                type: "smallint",
                nullable: true);

            migrationBuilder.AddColumn<byte>(
                name: "SupportsMulticast",
                table: "NetworkHostInterface",
                type: "smallint",
                nullable: false,
                defaultValue: (byte)0);

            migrationBuilder.AddColumn<byte>(
                name: "Ipv4MtuConfig",
                table: "NetworkHostInterface",
                type: "smallint",
                nullable: false,
                defaultValue: (byte)0);

            migrationBuilder.AddColumn<bool>(
                name: "Ipv4MtuOperational",
                table: "NetworkHostInterface",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "Ipv6Functional",
                table: "NetworkHostInterface",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<short>(
                name: "VendorSpecificParameters",
                table: "NetworkHostInterface",
                type: "smallint",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "PerformanceOneSecondsUsage",
                table: "NetworkHostInterface",
                type: "smallint",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "Defaultgateway",
                table: "NetworkHostInterface",
                type: "smallint",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Estimatedthroughput",
                table: "NetworkHostInterface",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MacAddressClass",
                table: "NetworkHostInterface",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "InterfaceNameClass",
                table: "NetworkHostInterface",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            // CreatedAt and UpdatedAt come back nullable, so existing connection rows hold null in
            // both after Down.
            migrationBuilder.AddColumn<DateTime>(
                name: "CreatedAt",
                table: "NetworkHostInterfaceConnection",
                type: "timestamp without time zone",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "UpdatedAt",
                table: "NetworkHostInterfaceConnection",
                type: "timestamp without time zone",
                nullable: true);
        }
    }
}
