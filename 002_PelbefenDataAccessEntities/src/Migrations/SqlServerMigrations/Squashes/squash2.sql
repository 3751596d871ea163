INSERT INTO [__EFMigrationsHistory] ([MigrationId], [ProductVersion])
VALUES (N'20260211094545_Add_AgentConditionalGroup_Table', N'10.0.15');
GO

