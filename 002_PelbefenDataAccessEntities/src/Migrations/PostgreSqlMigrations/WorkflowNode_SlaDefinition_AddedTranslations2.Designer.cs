using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260603100332_WorkflowNode_SlaDefinition_AddedTranslations2")]
    public partial class WorkflowNode_SlaDefinition_AddedTranslations2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "DescriptionId",
                table: "WorkflowNode",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "NameId",
                table: "WorkflowNode",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DescriptionId",
                table: "SLADefinition",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "NameId",
                table: "SLADefinition",
                type: "uuid",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_WorkflowNode_DescriptionId",
                table: "WorkflowNode",
                column: "DescriptionId");

            migrationBuilder.CreateIndex(
                name: "IX_WorkflowNode_NameId",
                table: "WorkflowNode",
                column: "NameId");

            migrationBuilder.CreateIndex(
                name: "IX_SLADefinition_DescriptionId",
                table: "SLADefinition",
                column: "DescriptionId");

            migrationBuilder.CreateIndex(
                name: "IX_SLADefinition_NameId",
                table: "SLADefinition",
                column: "NameId");

            migrationBuilder.AddForeignKey(
                name: "FK_SLADefinition_Translations_DescriptionId",
                table: "SLADefinition",
                column: "DescriptionId",
                principalTable: "Translations",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_SLADefinition_Translations_NameId",
                table: "SLADefinition",
                column: "NameId",
                principalTable: "Translations",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_WorkflowNode_Translations_DescriptionId",
                table: "WorkflowNode",
                column: "DescriptionId",
                principalTable: "Translations",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_WorkflowNode_Translations_NameId",
                table: "WorkflowNode",
                column: "NameId",
                principalTable: "Translations",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_SLADefinition_Translations_DescriptionId",
                table: "SLADefinition");

            migrationBuilder.DropForeignKey(
                name: "FK_SLADefinition_Translations_NameId",
                table: "SLADefinition");

            migrationBuilder.DropForeignKey(
                name: "FK_WorkflowNode_Translations_DescriptionId",
                table: "WorkflowNode");

            migrationBuilder.DropForeignKey(
                name: "FK_WorkflowNode_Translations_NameId",
                table: "WorkflowNode");

            migrationBuilder.DropIndex(
                name: "IX_WorkflowNode_DescriptionId",
                table: "WorkflowNode");

            migrationBuilder.DropIndex(
                name: "IX_WorkflowNode_NameId",
                table: "WorkflowNode");

            migrationBuilder.DropIndex(
                name: "IX_SLADefinition_DescriptionId",
                table: "SLADefinition");

            migrationBuilder.DropIndex(
                name: "IX_SLADefinition_NameId",
                table: "SLADefinition");

            migrationBuilder.DropColumn(
                name: "DescriptionId",
                table: "WorkflowNode");

            migrationBuilder.DropColumn(
                name: "NameId",
                table: "WorkflowNode");

            migrationBuilder.DropColumn(
                name: "DescriptionId",
                table: "SLADefinition");

            migrationBuilder.DropColumn(
                name: "NameId",
                table: "SLADefinition");
        }
    }
}
