INSERT INTO "__EFMigrationsHistory" ("MigrationId", "ProductVersion")
VALUES ('20260211094849_Add_AgentConditionalGroup_Table', '10.0.15');
