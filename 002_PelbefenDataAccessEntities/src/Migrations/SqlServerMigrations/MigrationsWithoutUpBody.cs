using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    // These migrations stand in the tree without the body of their Up. The schema changes they made
    // are part of Squashes/squash1.sql and squash2.sql, which are generated from the model less what
    // the migrations with a body add, so Up has nothing left to apply for them on SQL Server.

    public partial class Add_AgentTaskPathNode_Name
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_AgentTaskScheduled_Status_Error
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_Asset_ProgetDeviceId
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_CRUContractHistory
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_CRUContractIndex_Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_Code_To_AssetCitype
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_Condition_AgentTaskPathNodeConnection
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_Country_To_OrganizationPerson
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_HttpRequestActionQueue_ParentId
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_IssueCategoryUserAccess
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_IssueHttpRequestHistory_StatusCode
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_IssueUserAccess
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_Issue_LastStatusChangeDate
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_Projects
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_Unit_Based_Billing_Support
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_UsedByAssignmentDate_To_Asset
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Add_WithdrawReason_To_CRUContract
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class AddedConfigurationItemDiagram
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Agent_AddedRegistrationStatus
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Change_CRUContractHistory_Subject_Length
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class DirectoryServiceWorkstation_DisabledDate
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class DirectoryServiceWorkstation_Disabled_CreatedDate
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class IssueStatusAggregationTime
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Issue_AddedEmailThreadId
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class NetworkHostInterface_Nullable_Columns
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class NetworkHostNetworkInterface
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class Role_Person_UserIdentity_BusinessApprover
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class ServiceAccount_TableAdded
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class SystemConfiguration_AddedEntity
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class TablesCryptography_PasswordFieldsIncresedSize
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class UserGroupEF_Hidden
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class UserGroup_Disabled
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class UserGroup_DomainGroupType
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class UserGroup_DomainGroupType_Nullable
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }

    public partial class WorkflowNode_SlaDefinition_AddedTranslationn3
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }
}
