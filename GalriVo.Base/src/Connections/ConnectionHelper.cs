using GalriVo.Base.Extensions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalriVo.Base.Context;
using GalriVo.Core.Helpers;

namespace GalriVo.Base.Connections
{
    /// <summary>
    /// Helper class pour les connexions.
    /// </summary>
    public class ConnectionHelper : IConnectionHelper
    {
        #region Protected Fields

        /// <summary>
        /// Kept exactly as passed in; ToString returns it unchanged, including any password it
        /// holds.
        /// </summary>
        protected readonly string ConnectionString;
        /// <summary>
        /// Built once by GetDictionary and never rebuilt. The string is split on every ';' and
        /// segments without '=' are dropped. Each remaining segment is cut at its first '=' only,
        /// and both sides are trimmed. So "Server = db1 ;Password=a=b;junk" gives server "db1" and
        /// password "a=b". Keys compare case-insensitively, which is why the alias lists below can
        /// all be written in lower case.
        /// </summary>
        protected readonly Dictionary<string, string> Parameters;

        #endregion Protected Fields

        #region Public Fields

        public static readonly string[] RepositoryTypeAliases = { "repositorytype" };
        /// <summary>
        /// The value under this key is the full type name used to pick the connection class.
        /// Without it, GetConnectionType has no name to resolve.
        /// </summary>
        public static readonly string[] RepositoryConnectionTypeAliases =
            {
                "repositoryconnectiontype"
            };
        public static readonly string[] FilenameAliases = { "attachdbfilename" };
        /// <summary>
        /// Alias order is the lookup priority, because GetValue returns the first alias present.
        /// With both "server=a" and "host=b" the result is "a".
        /// </summary>
        public static readonly string[] ServerAliases =
            {
                "server", "host", "address", "addr",
                "network address"
            };
        public static readonly string[] PortAliases = { "port" };
        /// <summary>
        /// "initial catalog" is also in InitialCatalogAliases, so a string that sets only that key
        /// answers both GetDatabaseName and GetInitialCatalogName.
        /// </summary>
        public static readonly string[] DatabaseAliases =
            {
                "database", "initial catalog"
            };
        public static readonly string[] DataSourceAliases =
            {
                "data source", "datasource"
            };
        public static readonly string[] InitialCatalogAliases =
            {
                "initial catalog", "initialcatalog"
            };
        public static readonly string[] UsernameAliases =
            {
                "user id", "uid", "username",
                "user name", "user"
            };
        public static readonly string[] PasswordAliases = { "password", "pwd" };
        public static readonly string[] LazyLoadingAliases =
            {
                "lazyloading", "lazyloadingenabled"
            };
        public static readonly string[] ProxyCreationAliases =
            {
                "proxycreation", "proxycreationenabled"
            };
        public static readonly string[] UseDatabaseNullSemanticsAliases =
            { "usedatabasenullsemantics" };
        public static readonly string[] AutoDetectChangesAliases =
            {
                "autodetectchanges", "autodetectchangesenabled"
            };
        public static readonly string[] ValidateOnSaveAliases =
            {
                "validateonsave", "validateonsaveenabled"
            };
        public static readonly string[] EnsureTransactionsForFunctionsAndCommandsAliases =
            {
                "ensuretransactionsforfunctionsandcommands"
            };
        public static readonly string[] IntegratedSecurityAliases =
            {
                "integrated security", "integratedsecurity",
                "integratedsecurityenabled"
            };
        public static readonly string[] PersistSecurityInfoAliases =
            { "persistsecurityinfo" };
        public static readonly string[] CaseSensitiveAliases =
            { "casesensitive" };

        #endregion Public Fields

        #region Public Constructors

        /// <summary>
        /// Throws on a null string, since parsing runs here at once. It also throws on a key
        /// repeated in any casing, e.g. "Port=1;port=2", because the dictionary refuses duplicates.
        /// The static GetConnection filters out null and empty strings before reaching this point.
        /// </summary>
        public ConnectionHelper(string inConnectionString)
        {
            // Obtension de la chaîne de connexion
            ConnectionString = inConnectionString;
            // Obtension des valeurs de la chaîne de connexion par couple clé-valeur
            Parameters = GetDictionary(ConnectionString);
        }

        #endregion Public Constructors

        #region Overrides

        public override string ToString()
        {
            return ConnectionString;
        }

        #endregion Overrides

        #region Public Methods

        /// <summary>
        /// Obtenir une instance de connexion représenté par cette instance.
        /// </summary>
        /// <returns>Instance représentant la connexion.</returns>
        public IConnection GetConnection()
        {
            // Instantiation de la connexion
            return InstantiateConnection(GetConnectionType(), this);
        }

        /// <summary>
        /// Obtenir le type de connexion représenté par cette instance.
        /// </summary>
        /// <returns>Type représentant la connexion.</returns>
        public Type GetConnectionType()
        {
            return GetConnectionType(Parameters);
        }

        /// <summary>
        /// Obtenir par prioritaires la valeur associée aux différents alias.
        /// </summary>
        /// <param name="inAliases">Alias à rechercher.</param>
        /// <returns>Valeur associées aux aliases (valeur null si non défini).</returns>
        public string GetValue(string[] inAliases)
        {
            // Aliases are tried in array order; an empty array returns null.
            return GetValue(Parameters, inAliases);
        }

        /// <summary>
        /// Obtenir le nom du fichier de la base de données.
        /// </summary>
        /// <returns>Le nom du fichier de la base de données (null si non défini).</returns>
        public string GetFilename()
        {
            return GetValue(Parameters, FilenameAliases);
        }

        /// <summary>
        /// Obtenir le mot de passe de l'utilisateur.
        /// </summary>
        /// <returns>Le mot de passe de l'utilisateur (null si non défini).</returns>
        public string GetPassword()
        {
            return GetValue(Parameters, PasswordAliases);
        }

        /// <summary>
        /// Obtenir le mot de passe de l'utilisateur encrypté.
        /// </summary>
        /// <returns>Le mot de passe de l'utilisateur encrypté (null si non défini).</returns>
        public string GetEncryptedPassword()
        {
            // Obtension du mot de passe
            var result = GetPassword();
            // Si il est défini
            if (!string.IsNullOrEmpty(result))
            {
                // Encryptage du mot de passe
                result = result.Encrypt();
            }
            // A null or empty password is returned as read, without passing through Encrypt.
            return result;
        }

        /// <summary>
        /// Obtenir le nom de l'utilisateur.
        /// </summary>
        /// <returns>Le nom de l'utilisateur (null si non défini).</returns>
        public string GetUsername()
        {
            return GetValue(Parameters, UsernameAliases);
        }

        /// <summary>
        /// Obtenir le nom de la base de données.
        /// </summary>
        /// <returns>Le nom de la base de données (null si non défini).</returns>
        public string GetDatabaseName()
        {
            return GetValue(Parameters, DatabaseAliases);
        }

        /// <summary>
        /// Obtenir le nom de la source de données.
        /// </summary>
        /// <returns>Le nom de la source de données (null si non défini).</returns>
        public string GetDataSourceName()
        {
            return GetValue(Parameters, DataSourceAliases);
        }

        /// <summary>
        /// Obtenir le nom du catalog initial de la base de données.
        /// </summary>
        /// <returns>Le nom du catalog initial de la base de données (null si non défini).</returns>
        public string GetInitialCatalogName()
        {
            return GetValue(Parameters, InitialCatalogAliases);
        }

        /// <summary>
        /// Obtenir le nom du server.
        /// </summary>
        /// <returns>Le nom du server (null si non défini).</returns>
        public string GetServerName()
        {
            return GetValue(Parameters, ServerAliases);
        }

        /// <summary>
        /// Obtenir le port du server.
        /// </summary>
        /// <returns>Le port du server (null si non défini).</returns>
        public uint? GetPort()
        {
            // Variable de résultat
            uint port;
            // Si il n'y a pas de valeur
            if (!uint.TryParse(GetValue(Parameters, PortAliases), out port))
            {
                // Null when the key is missing or empty, or when its value is not an unsigned
                // 32-bit number, e.g. "-1" or "abc". "1433" gives 1433.
                return null;
            }
            return port;
        }

        /// <summary>
        /// Est-ce que l'utilisateur a dit d'utiliser des "transactions" pour les fonctions et les commandes.
        /// </summary>
        /// <returns>Valeur déterminant si l'utilisateur a dit d'utiliser des "transactions" pour les fonctions et les commandes (null si non défini).</returns>
        public bool? EnsureTransactionsForFunctionsAndCommands()
        {
            // Variable de résultat
            bool result;
            // Si il n'y a pas de valeur
            if (!bool.TryParse(GetValue(Parameters,
                                        EnsureTransactionsForFunctionsAndCommandsAliases), out result))
            {
                // bool.TryParse accepts only "true" or "false", in any casing. "1", "yes" or an
                // empty value give null, the same as a missing key, so callers cannot tell the two
                // apart. The other flag methods below follow the same rule.
                return null;
            }
            return result;
        }

        /// <summary>
        /// Est-ce que l'utilisateur a dit d'activer le "lazy loading".
        /// </summary>
        /// <returns>Valeur déterminant si l'utilisateur a dit d'activer le "lazy loading" (null si non défini).</returns>
        public bool? LazyLoadingEnabled()
        {
            // Variable de résultat
            bool result;
            // Si il n'y a pas de valeur
            if (!bool.TryParse(GetValue(Parameters, LazyLoadingAliases), out result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Est-ce que l'utilisateur a dit d'activer la création des "proxy".
        /// </summary>
        /// <returns>Valeur déterminant si l'utilisateur a dit d'activer la création des "proxy" (null si non défini).</returns>
        public bool? ProxyCreationEnabled()
        {
            // Variable de résultat
            bool result;
            // Si il n'y a pas de valeur
            if (!bool.TryParse(GetValue(Parameters, ProxyCreationAliases), out result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Est-ce que l'utilisateur a dit d'utiliser un "SQL semantics".
        /// </summary>
        /// <returns>Valeur déterminant si l'utilisateur a dit d'utiliser un "SQL semantics" (null si non défini).</returns>
        public bool? UseDatabaseNullSemantics()
        {
            // Variable de résultat
            bool result;
            // Si il n'y a pas de valeur
            if (!bool.TryParse(GetValue(Parameters,
                                        UseDatabaseNullSemanticsAliases), out result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Est-ce que l'utilisateur a dit d'utiliser la détection automatiquement les changements dans les entités.
        /// </summary>
        /// <returns>Valeur déterminant si l'utilisateur a dit d'utiliser la détection automatiquement les changements dans les entités (null si non défini).</returns>
        public bool? AutoDetectChangesEnabled()
        {
            // Variable de résultat
            bool result;
            // Si il n'y a pas de valeur
            if (!bool.TryParse(GetValue(Parameters, AutoDetectChangesAliases), out result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Est-ce que l'utilisateur a dit d'activer la validation automatique des entités lors de l'enregistrement.
        /// </summary>
        /// <returns>Valeur déterminant si l'utilisateur a dit activer la validation automatique des entités lors de l'enregistrement (null si non défini).</returns>
        public bool? ValidateOnSaveEnabled()
        {
            // Variable de résultat
            bool result;
            // Si il n'y a pas de valeur
            if (!bool.TryParse(GetValue(Parameters, ValidateOnSaveAliases), out result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Est-ce que l'utilisateur a dit d'utiliser la sécurité intégrée.
        /// </summary>
        /// <returns>Valeur déterminant si l'utilisateur a dit d'utiliser la sécurité intégrée (null si non défini).</returns>
        public bool? IntegratedSecurityEnabled()
        {
            // Variable de résultat
            bool result;
            // Si il n'y a pas de valeur
            if (!bool.TryParse(GetValue(Parameters, IntegratedSecurityAliases), out result))
            {
                // "Integrated Security=SSPI" gives null here, because only "true" or "false" is
                // recognised.
                return null;
            }
            return result;
        }

        /// <summary>
        /// Est-ce que l'utilisateur a dit d'utiliser l'option "persister la sécurité" de la base de données.
        /// </summary>
        /// <returns>Valeur déterminant si l'utilisateur a dit d'utiliser l'option "persister la sécurité" de la base de données (null si non défini).</returns>
        public bool? PersistSecurityInfoEnabled()
        {
            // Variable de résultat
            bool result;
            // Si il n'y a pas de valeur
            if (!bool.TryParse(GetValue(Parameters, PersistSecurityInfoAliases), out result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Est-ce que l'utilisateur a dit d'utiliser l'option "casse sensible" de la base de données.
        /// </summary>
        /// <returns>Valeur déterminant si l'utilisateur a dit d'utiliser l'option "casse sensible" de la base de données (null si non défini).</returns>
        public bool? CaseSensitiveEnabled()
        {
            // Variable de résultat
            bool result;
            // Si il n'y a pas de valeur
            if (!bool.TryParse(GetValue(Parameters, CaseSensitiveAliases), out result))
            {
                return null;
            }
            return result;
        }

        #endregion Public Methods

        #region Public Static Methods

        /// <summary>
        /// Obtenir une instance de connexion représenté par cette chaîne de connexion.
        /// </summary>
        /// <param name="inConnectionString">Chaîne de connexion.</param>
        /// <returns>Instance représentant la connexion.</returns>
        public static IConnection GetConnection(string inConnectionString)
        {
            // Si il manque des parametres
            if (string.IsNullOrEmpty(inConnectionString))
                return null;
            // Null and empty strings have already returned null above, so the constructor never
            // parses a null string from this path.
            var connection = new ConnectionHelper(inConnectionString);
            return connection.GetConnection();
        }

        /// <summary>
        /// Obtenir une instance de connexion représenté par cette chaîne de connexion.
        /// </summary>
        /// <typeparam name="T">Type représentant la connexion.</typeparam>
        /// <param name="inConnectionString">Chaîne de connexion.</param>
        /// <returns>Instance représentant la connexion.</returns>
        public static T GetConnection<T>(string inConnectionString)
            where T : class, IConnection
        {
            // A connection of another class yields null through "as" rather than an invalid-cast
            // exception.
            return GetConnection(inConnectionString) as T;
        }

        #endregion Public Static Methods

        #region Protected Static Methods

        /// <summary>
        /// Instantiate une connexion.
        /// </summary>
        /// <param name="inConnectionType">Type de la connexion.</param>
        /// <param name="inConnectionHelper">Helper permettant de renseigner la connexion.</param>
        /// <returns>La connexion.</returns>
        protected static IConnection InstantiateConnection(Type inConnectionType,
                                                           IConnectionHelper inConnectionHelper)
        {
            // Vérification des valeurs
            if (inConnectionType == null)
            {
                // Each failed check in this method returns null instead of throwing. GetConnection
                // therefore returns null for a null type, a type without IConnection, or a class
                // lacking the expected constructor.
                return null;
            }
            // Si ce n'est pas un type connexion
            if (!inConnectionType.GetTypeInfo().ImplementedInterfaces
                                  .Contains(typeof (IConnection)))
            {
                // ImplementedInterfaces also lists interfaces inherited from base classes. This
                // check is what keeps the cast on the final line from failing.
                return null;
            }
            // Obtension du constructeur avec la chaîne de connexion
            var constructorInfo = inConnectionType.GetConstructor(new[]
                                                                  {
                                                                      typeof (IConnectionHelper)
                                                                  },
                                                                  true);
            // Si le constructeur est absent
            if (constructorInfo == null)
            {
                // The class must declare a constructor taking an IConnectionHelper. This helper
                // itself is passed in, so the new connection reads its settings from the same
                // parsed dictionary.
                return null;
            }
            // Instantiation de la connexion
            return (IConnection) constructorInfo.Invoke(new object[] { inConnectionHelper });
        }

        /// <summary>
        /// Obtenir le type de connexion représenté par un dictionnaire de paramètres.
        /// </summary>
        /// <param name="inParameters">Les paramètres d'une connexion.</param>
        /// <returns>Type représentant la connexion.</returns>
        protected static Type GetConnectionType(IDictionary<string, string> inParameters)
        {
            // The name comes from the "repositoryconnectiontype" key and is null when that key is
            // absent; turning it into a Type is left to ApplicationContext.Current.
            return ApplicationContext.Current.GetType(GetConnectionTypeFullname(inParameters));
        }

        /// <summary>
        /// Obtenir le nom complet du type de connexion représenté par un dictionnaire de paramètres.
        /// </summary>
        /// <param name="inParameters">Les paramètres d'une connexion.</param>
        /// <returns>Nom complet du type représentant la connexion.</returns>
        protected static string GetConnectionTypeFullname(IDictionary<string, string> inParameters)
        {
            // Uses the same first-alias-wins lookup as every other setting.
            return GetValue(inParameters, RepositoryConnectionTypeAliases);
        }

        /// <summary>
        /// Obtenir un dictionnaire à partir d'une chaîne de connexion.
        /// </summary>
        /// <param name="inConnectionString">Chaîne de connexion.</param>
        /// <returns>Dictionnaire clé-valeur des valeurs de la connection.</returns>
        protected static Dictionary<string, string> GetDictionary(string inConnectionString)
        {
            // On transforme les arguments de la chaîne de connection en dictionnaire clé-valeur
            return (inConnectionString.Split(';')
                                             .Where(kvp => kvp.Contains('='))
                                             .Select(kvp => kvp.Split(new[] { '=' }, 2))
                                             .ToDictionary(kvp => kvp[0].Trim(),
                                                           kvp => kvp[1].Trim(),
                                                           StringComparer.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Obtenir par prioritaires la valeur associée aux différents alias.
        /// </summary>
        /// <param name="inParameters">Paramètres à rechercher.</param>
        /// <param name="inKeyAliases">Alias à rechercher.</param>
        /// <returns>Valeur associées aux aliases (valeur null si non défini).</returns>
        protected static string GetValue(IDictionary<string, string> inParameters,
                                         params string[] inKeyAliases)
        {
            // Pour chaque alias
            foreach (var alias in inKeyAliases)
            {
                // Variable de valeur
                string value;
                // Si on trouve un alias
                if (inParameters.TryGetValue(alias, out value))
                {
                    // Stops at the first alias present even if its value is empty.
                    // "server=;host=db1" returns "" for ServerAliases, not "db1".
                    return value;
                }
            }
            // Null only when none of the aliases appears as a key.
            return null;
        }

        #endregion Protected Static Methods
    }
}
