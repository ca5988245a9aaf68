/*
 * Helper that supplies a connection and its type, plus the settings used to build one: file,
 * credentials, database, source, catalog and server names, port and behaviour flags.
 */
using GalriVo.Core.Helpers;
using System;

namespace GalriVo.Base.Connections
{
    public interface IConnectionHelper : IHelper
    {
        IConnection GetConnection();
        Type GetConnectionType();
        /// <summary>
        /// Takes several alias keys for the same setting and returns one string value.
        /// </summary>
        string GetValue(string[] inAliases);
        string GetFilename();
        string GetPassword();
        string GetEncryptedPassword();
        string GetUsername();
        string GetDatabaseName();
        string GetDataSourceName();
        string GetInitialCatalogName();
        string GetServerName();
        uint? GetPort();
        /// <summary>
        /// Nullable results can be null, giving no value for that setting.
        /// </summary>
        bool? EnsureTransactionsForFunctionsAndCommands();
        bool? LazyLoadingEnabled();
        bool? ProxyCreationEnabled();
        bool? UseDatabaseNullSemantics();
        bool? AutoDetectChangesEnabled();
        bool? ValidateOnSaveEnabled();
        bool? IntegratedSecurityEnabled();
        bool? PersistSecurityInfoEnabled();
        bool? CaseSensitiveEnabled();
    }
}
