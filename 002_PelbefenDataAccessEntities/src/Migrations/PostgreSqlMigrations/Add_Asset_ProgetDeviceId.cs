/*
 * Redefines the PostgreSQL view asset_device_view so that it also exposes the device's
 * proget_device_id column as ProgetDeviceId. Up and Down each run one raw SQL batch through
 * MigrationBuilder.Sql: Up builds the view with the new column, and Down rebuilds it without that
 * column. The DbContext attribute binds the migration to PostgreSQLEntityContext, and the
 * Migration attribute's identifier sets its place in the ordered migration history. No table is
 * changed here; only the view definition is replaced.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260720115628_Add_Asset_ProgetDeviceId")]
    public partial class Add_Asset_ProgetDeviceId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The view is dropped before being recreated because PostgreSQL's CREATE OR REPLACE
            // VIEW can only append columns at the end of the list, and ProgetDeviceId is inserted
            // in the middle. IF EXISTS keeps the drop from failing when the view is absent, but
            // without CASCADE the drop fails if another view depends on it. The asset_device table
            // must already have proget_device_id when this runs. Doubled quotes in the verbatim
            // string become single double quotes in SQL, so each alias keeps its mixed case
            // instead of being folded to lowercase. Each row is one asset_device (ad), and every
            // other source is a LEFT JOIN with its type filters in the ON clause. A filter that
            // does not match therefore nulls that group's columns and keeps the device row. For
            // example, a device whose 'hub' assignment has a parent type other than 'console'
            // still appears, with HubID, HubName and HubDoBackupDownload null.
            migrationBuilder.Sql(
                @"DROP VIEW IF EXISTS asset_device_view;
CREATE OR REPLACE VIEW asset_device_view AS
SELECT 
    ad.""asset_device_id"" AS ""DeviceID"",
    ad.""amb_id"" AS ""AmbID"",
    ad.""debug_device_net_id"" AS ""DeviceNetId"",
    ad.""name"" AS ""DeviceName"",
    ad.""oem_serial_number"" AS ""DeviceSerialNumber"",
    ad.""firmware_version"" AS ""DeviceFirmwareVersion"",
    ad.""serial_number"" AS ""DevicePelbefenSerialNumber"",
    ad.""debug_last_seen"" AS ""DeviceDebugLastSeen"",
    ad.""cht_code"" AS ""DeviceCht"",
    ad.""debug_last_port"" AS ""DeviceDebugLastPort"",
    ad.""does_verbose_logging"" AS ""DoesVerboseLogging"",
    ad.""proget_device_id"" AS ""ProgetDeviceId"",
    adh.""asset_device_id"" AS ""HubID"",
    adh.""name"" AS ""HubName"",
    adh.""do_download_from_upload"" AS ""HubDoBackupDownload"",
    ac.""asset_device_id"" AS ""ConsoleID"",
    act.""type_name"" AS ""ConsoleType"",
    ac.""name"" AS ""ConsoleName"",
    ac.""serial_number"" AS ""ConsoleSerialNumber"",
    ac.""version_pelbefen_os"" AS ""ConsolePelbefenOSVersion"",
    ac.""version_laserbos"" AS ""ConsoleLaserBOSVersion"",
    ac.""cht"" AS ""ConsoleCHT"",
    ac.""address"" AS ""ConsoleLocation"",
    ac.""first_sale_date"" AS ""ConsoleFirstSaleDate"",
    ac.""debug_last_poll"" AS ""ConsoleDebugLastPoll"",
    ac.""debug_last_seen"" AS ""ConsoleDebugLastSeen"",
    ac.""address_city"" AS ""ConsoleCity"",
    ac.""address_country"" AS ""ConsoleCountry"",
    ac.""customer_name"" AS ""ConsoleCustomerName"",
    ac.""is_expected_to_be_online"" AS ""IsExpectedToBeOnline"",
    ac.""tags"" AS ""ConsoleTags"",
    ac.""asset_console_id"" AS ""ConsoleDBID"",
    adl.""asset_device_id"" AS ""LaserID"",
    adl.""name"" AS ""LaserName"",
    adl.""serial_number"" AS ""LaserSerialNumber"",
    adl.""version_firmware"" AS ""LaserFirmwareVersion"",
    adl.""version_software"" AS ""LaserSoftwareVersion"",
    adl.""version_hardware"" AS ""LaserHardwareVersion"",
    adl.""debug_last_status"" AS ""DebugLastStatus"",
    adl.""head_serial_number"" AS ""LaserHeadSerialNumber"",
    adl.""head_version_firmware"" AS ""LaserHeadFirmwareVersion"",
    adl.""head_version_hardware"" AS ""LaserHeadHardwareVersion"",
    al.""asset_laserbos_connection_id"" AS ""LaserLBHId"",
    al.""ip_address_settings"" AS ""LaserIPSettings"",
    al.""has_ntp"" AS ""HasNTP""
FROM ""asset_device"" ad
LEFT JOIN ""asset_device_assignment"" ada_hub 
    ON ad.""asset_device_id"" = ada_hub.""asset_device_id_child"" 
    AND ada_hub.""asset_device_id_child_type"" = 'hub'
LEFT JOIN ""asset_device"" adh 
    ON ada_hub.""asset_device_id_parent"" = adh.""asset_device_id"" 
    AND ada_hub.""asset_device_id_parent_type"" = 'console'
LEFT JOIN ""asset_device_assignment"" ada_cons 
    ON ad.""asset_device_id"" = ada_cons.""asset_device_id_child"" 
    AND ada_cons.""asset_device_id_child_type"" = 'console'
LEFT JOIN ""asset_device"" ac 
    ON ada_cons.""asset_device_id_parent"" = ac.""asset_device_id"" 
    AND ada_cons.""asset_device_id_parent_type"" = 'cart'
LEFT JOIN ""asset_laserbos_connection"" al ON ad.""amb_id"" = al.""client_id""
LEFT JOIN ""asset_device_assignment"" ada_laser 
    ON ad.""asset_device_id"" = ada_laser.""asset_device_id_child"" 
    AND ada_laser.""asset_device_id_child_type"" = 'laser'
LEFT JOIN ""asset_device"" adl 
    ON ada_laser.""asset_device_id_parent"" = adl.""asset_device_id"" 
    AND ada_laser.""asset_device_id_parent_type"" = 'console'
LEFT JOIN ""asset_console_type"" act ON ac.""asset_console_type_id"" = act.""asset_console_type_id"";");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Restores the view exactly as Up builds it, minus the ProgetDeviceId column, so
            // rolling back yields the earlier column set and order. A drop is again required,
            // because CREATE OR REPLACE VIEW cannot remove a column. The joins are unchanged from
            // Up. The hub, console and laser columns each come from a parent asset_device found
            // through asset_device_assignment, matched on ad as the child with child type 'hub',
            // 'console' or 'laser' and on the parent type 'console', 'cart' or 'console'. The
            // laserbos connection is matched on amb_id equal to client_id, and the console type is
            // matched through the console's asset_console_type_id. If more than one assignment or
            // connection row matches a device, the device appears once for each combination. Any
            // edit to the Up query that should survive a rollback must be repeated here.
            migrationBuilder.Sql(
                @"DROP VIEW IF EXISTS asset_device_view;
CREATE OR REPLACE VIEW asset_device_view AS
SELECT 
    ad.""asset_device_id"" AS ""DeviceID"",
    ad.""amb_id"" AS ""AmbID"",
    ad.""debug_device_net_id"" AS ""DeviceNetId"",
    ad.""name"" AS ""DeviceName"",
    ad.""oem_serial_number"" AS ""DeviceSerialNumber"",
    ad.""firmware_version"" AS ""DeviceFirmwareVersion"",
    ad.""serial_number"" AS ""DevicePelbefenSerialNumber"",
    ad.""debug_last_seen"" AS ""DeviceDebugLastSeen"",
    ad.""cht_code"" AS ""DeviceCht"",
    ad.""debug_last_port"" AS ""DeviceDebugLastPort"",
    ad.""does_verbose_logging"" AS ""DoesVerboseLogging"",
    adh.""asset_device_id"" AS ""HubID"",
    adh.""name"" AS ""HubName"",
    adh.""do_download_from_upload"" AS ""HubDoBackupDownload"",
    ac.""asset_device_id"" AS ""ConsoleID"",
    act.""type_name"" AS ""ConsoleType"",
    ac.""name"" AS ""ConsoleName"",
    ac.""serial_number"" AS ""ConsoleSerialNumber"",
    ac.""version_pelbefen_os"" AS ""ConsolePelbefenOSVersion"",
    ac.""version_laserbos"" AS ""ConsoleLaserBOSVersion"",
    ac.""cht"" AS ""ConsoleCHT"",
    ac.""address"" AS ""ConsoleLocation"",
    ac.""first_sale_date"" AS ""ConsoleFirstSaleDate"",
    ac.""debug_last_poll"" AS ""ConsoleDebugLastPoll"",
    ac.""debug_last_seen"" AS ""ConsoleDebugLastSeen"",
    ac.""address_city"" AS ""ConsoleCity"",
    ac.""address_country"" AS ""ConsoleCountry"",
    ac.""customer_name"" AS ""ConsoleCustomerName"",
    ac.""is_expected_to_be_online"" AS ""IsExpectedToBeOnline"",
    ac.""tags"" AS ""ConsoleTags"",
    ac.""asset_console_id"" AS ""ConsoleDBID"",
    adl.""asset_device_id"" AS ""LaserID"",
    adl.""name"" AS ""LaserName"",
    adl.""serial_number"" AS ""LaserSerialNumber"",
    adl.""version_firmware"" AS ""LaserFirmwareVersion"",
    adl.""version_software"" AS ""LaserSoftwareVersion"",
    adl.""version_hardware"" AS ""LaserHardwareVersion"",
    adl.""debug_last_status"" AS ""DebugLastStatus"",
    adl.""head_serial_number"" AS ""LaserHeadSerialNumber"",
    adl.""head_version_firmware"" AS ""LaserHeadFirmwareVersion"",
    adl.""head_version_hardware"" AS ""LaserHeadHardwareVersion"",
    al.""asset_laserbos_connection_id"" AS ""LaserLBHId"",
    al.""ip_address_settings"" AS ""LaserIPSettings"",
    al.""has_ntp"" AS ""HasNTP""
FROM ""asset_device"" ad
LEFT JOIN ""asset_device_assignment"" ada_hub 
    ON ad.""asset_device_id"" = ada_hub.""asset_device_id_child"" 
    AND ada_hub.""asset_device_id_child_type"" = 'hub'
LEFT JOIN ""asset_device"" adh 
    ON ada_hub.""asset_device_id_parent"" = adh.""asset_device_id"" 
    AND ada_hub.""asset_device_id_parent_type"" = 'console'
LEFT JOIN ""asset_device_assignment"" ada_cons 
    ON ad.""asset_device_id"" = ada_cons.""asset_device_id_child"" 
    AND ada_cons.""asset_device_id_child_type"" = 'console'
LEFT JOIN ""asset_device"" ac 
    ON ada_cons.""asset_device_id_parent"" = ac.""asset_device_id"" 
    AND ada_cons.""asset_device_id_parent_type"" = 'cart'
LEFT JOIN ""asset_laserbos_connection"" al ON ad.""amb_id"" = al.""client_id""
LEFT JOIN ""asset_device_assignment"" ada_laser 
    ON ad.""asset_device_id"" = ada_laser.""asset_device_id_child"" 
    AND ada_laser.""asset_device_id_child_type"" = 'laser'
LEFT JOIN ""asset_device"" adl 
    ON ada_laser.""asset_device_id_parent"" = adl.""asset_device_id"" 
    AND ada_laser.""asset_device_id_parent_type"" = 'console'
LEFT JOIN ""asset_console_type"" act ON ac.""asset_console_type_id"" = act.""asset_console_type_id"";");
        }
    }
}
