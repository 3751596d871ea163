/*
 * Redefines the VInfrastructureElementNetworks view so that each infrastructure element row also
 * carries the VlanId of its attached network. Up drops the view and recreates it with VlanId
 * appended as the last column. Down drops it again and restores the earlier definition without
 * VlanId. In both directions, rows from VInfrastructureElement are left-joined to Network on
 * AttachedObjectId.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

#pragma warning disable CA1814 // Ungültige Arraydimensionen im Multidimensionalen Array

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260508120910_VInfrastructureElementNetwork_VlanId")]
    public partial class VInfrastructureElementNetwork_VlanId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The existing view is dropped first because the same name is reused with a new column
            // list, and the new definition cannot be created while the old one is still in place.
            migrationBuilder.DropView(
                name: "VInfrastructureElementNetworks");

            // The LEFT JOIN keeps elements that have no network, with every Network column null on
            // those rows. An element with two matching Network rows appears twice, once per
            // network. Because of e.*, the leading entries of the column list must line up with
            // VInfrastructureElement's own columns. VlanId is last in both the column list and the
            // SELECT.
            migrationBuilder.CreateView(
                name: "VInfrastructureElementNetworks",
                columns: new[] { "ElementId", "ElementDefId", "ElementName", "ElementCode", "ElementCustomerId", "GeneralStatus", "ParentId", "ParentDefId", "ParentName", "ParentProcessId", "ClusterProcessId", "NetworkId", "NetworkName", "NetworkDescription", "NetworkCode", "NetworkType", "NetworkDefId", "NetworkTransportType", "NetworkNetworkType", "NetworkClusterProcessId", "NetworkStartDate", "NetworkEndDate", "NetworkSendingSpeed", "NetworkDestinationSpeed", "NetworkcreatedDate", "NetworkCreatedUser", "NetworkCustomerId", "NetworkStatus", "VlanId" },
                sql: @"SELECT 
    e.*,
    n.Id AS NetworkId,
    n.Desription AS NetworkName,
    n.Description AS NetworkDescription,
    n.Code AS NetworkCode,
    n.Type AS NetworkType,
    n.DefId AS NetworkDefId,
    n.TransportType AS NetworkTransportType,
    n.NetType AS NetworkNetworkType,
    n.ClusterProcessId AS NetworkClusterProcessId,
    n.StartDate AS NetworkStartDate,
    n.[End] AS NetworkEndDate,
    n.SendingSpeed AS NetworkSendingSpeed,
    n.DestinationSpeed AS NetworkDestinationSpeed,
    n.createdDate AS NetworkcreatedDate,
    n.CreatedUser AS NetworkCreatedUser,
    n.CustomerId AS NetworkCustomerId,
    n.Status AS NetworkStatus,
    n.VlanId AS VlanId
FROM 
    VInfrastructureElement e
LEFT JOIN 
    Network n ON e.ElementId = n.AttachedObjectId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down undoes Up with the same drop and then restores the definition that existed
            // before this migration.
            migrationBuilder.DropView(
                name: "VInfrastructureElementNetworks");

            // This matches Up except that VlanId is missing from both the column list and the
            // SELECT, so any later change to the view must be made in both places.
            migrationBuilder.CreateView(
                name: "VInfrastructureElementNetworks",
                columns: new[] { "ElementId", "ElementDefId", "ElementName", "ElementCode", "ElementCustomerId", "GeneralStatus", "ParentId", "ParentDefId", "ParentName", "ParentProcessId", "ClusterProcessId", "NetworkId", "NetworkName", "NetworkDescription", "NetworkCode", "NetworkType", "NetworkDefId", "NetworkTransportType", "NetworkNetworkType", "NetworkClusterProcessId", "NetworkStartDate", "NetworkEndDate", "NetworkSendingSpeed", "NetworkDestinationSpeed", "NetworkcreatedDate", "NetworkCreatedUser", "NetworkCustomerId", "NetworkStatus" },
                sql: @"SELECT 
    e.*,
    n.Id AS NetworkId,
    n.Desription AS NetworkName,
    n.Description AS NetworkDescription,
    n.Code AS NetworkCode,
    n.Type AS NetworkType,
    n.DefId AS NetworkDefId,
    n.TransportType AS NetworkTransportType,
    n.NetType AS NetworkNetworkType,
    n.ClusterProcessId AS NetworkClusterProcessId,
    n.StartDate AS NetworkStartDate,
    n.[End] AS NetworkEndDate,
    n.SendingSpeed AS NetworkSendingSpeed,
    n.DestinationSpeed AS NetworkDestinationSpeed,
    n.createdDate AS NetworkcreatedDate,
    n.CreatedUser AS NetworkCreatedUser,
    n.CustomerId AS NetworkCustomerId,
    n.Status AS NetworkStatus
FROM 
    VInfrastructureElement e
LEFT JOIN 
    Network n ON e.ElementId = n.AttachedObjectId");
        }
    }
}
