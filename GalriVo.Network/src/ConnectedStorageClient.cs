/*
 * Copies storage connector configurations between the application's model and gRPC messages, in
 * both directions. The first Fill appends one message per connector, recording the connector kind
 * in a oneof along with its storage configurations. The second Fill merges received messages into
 * existing configurations, matched by connector identifier. Known connectors are updated in place,
 * while unknown ones are built anew and returned in a copied list, which leaves the given list
 * itself unchanged. A null return means no new connector was added, so the caller keeps its own
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Grpc.Core;
using GalriVo.Base.Extensions;
using GalriVo.Base.Storages;
using GalriVo.Network.Ftp;

namespace GalriVo.Network;

using GrpcClassReferences = GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration;

public class ConnectedStorageClient
{
    /// <summary>
    /// Returns without output when either argument is null. The destination is appended to and
    /// never cleared.
    /// </summary>
    public static void Fill(IList<IStorageConnectorConfiguration> inSource, RepeatedField<GrpcStorageConnectorConfiguration> inDestination)
    {
        if (inSource is null || inDestination is null)
        {
            return;
        }

        foreach (var storageConnectorConfiguration in inSource)
        {
            // Identifiers travel as strings, and the other Fill parses them back with Guid.Parse.
            var destStorage = new GrpcStorageConnectorConfiguration { ConnectorIdentifier = storageConnectorConfiguration.ConnectorIdentifier.ToString() };
            // Configurations of any other type get no oneof entry, so the message carries only the
            // identifier and storages. The other Fill then maps it to None and drops it.
            switch (storageConnectorConfiguration)
            {
                case LocalDiskStorageConnectorConfiguration:
                    destStorage.DerivedStorageConnectorConfiguration = new GrpcClassReferences { LocalDisk = new GrpcLocalDiskStorageConnectorConfiguration() };
                    break;

                case NetworkStorageConnectorConfiguration netConfig:
                    destStorage.DerivedStorageConnectorConfiguration = new GrpcClassReferences { Network = new GrpcNetworkConnectorConfiguration() { Host = netConfig.Host, Port = netConfig.Port, UseHttps = netConfig.UseHttps } };
                    break;

                case FtpStorageConnectorConfiguration ftpConfig:
                    // The FTP password is sent in its encrypted form; the reverse direction
                    // decrypts it before building the configuration.
                    destStorage.DerivedStorageConnectorConfiguration = new GrpcClassReferences { Ftp = new GrpcFtpStorageConnectorConfiguration() { Host = ftpConfig.Host, Login = ftpConfig.Login, EncryptedPwd = ftpConfig.EncryptedPwd } };
                    break;
            }

            // A null storage list leaves Configurations empty.
            if (storageConnectorConfiguration.StorageConfigurations is not null)
            {
                foreach (var storageConfig in storageConnectorConfiguration.StorageConfigurations)
                {
                    var destConfig = new GrpcStorageConfiguration { Identifier = storageConfig.Identifier.ToString(), Path = storageConfig.Path, Name = storageConfig.Name };
                    destStorage.Configurations.Add(destConfig);
                }
            }

            inDestination.Add(destStorage);
        }
    }

    /// <summary>
    /// Guid.Parse throws on a malformed identifier, which stops the merge partway with the in-place
    /// changes made so far already applied.
    /// </summary>
    public static List<IStorageConnectorConfiguration>? Fill(RepeatedField<GrpcStorageConnectorConfiguration> inSource, List<IStorageConnectorConfiguration> inDestination)
    {
        List<IStorageConnectorConfiguration>? list = null;
        foreach (var storageConnectorConfiguration in inSource)
        {
            var identifier = Guid.Parse(storageConnectorConfiguration.ConnectorIdentifier);
            // Whether a matching ConnectorIdentifier is found decides between creating a new
            // configuration and merging into the existing one.
            var destStorageConnectorConfiguration = inDestination.FirstOrDefault(c => c.ConnectorIdentifier == identifier);
            if (destStorageConnectorConfiguration is null)
            {
                var storageConfigurations = new IStorageConfiguration[storageConnectorConfiguration.Configurations.Count];
                for (var i = 0; i < storageConnectorConfiguration.Configurations.Count; i++)
                {
                    var storageConfiguration = storageConnectorConfiguration.Configurations[i];
                    storageConfigurations[i] = new StorageConfiguration(Guid.Parse(storageConfiguration.Identifier), storageConfiguration.Path, storageConfiguration.Name);
                }

                IStorageConnectorConfiguration? newDestStorageConnectorConfiguration = null;
                // A message with no oneof wrapper at all is treated like None.
                switch (storageConnectorConfiguration.DerivedStorageConnectorConfiguration?.ItemTypeCase ?? GrpcClassReferences.ItemTypeOneofCase.None)
                {
                    case GrpcClassReferences.ItemTypeOneofCase.None:
                        newDestStorageConnectorConfiguration = null;
                        break;

                    case GrpcClassReferences.ItemTypeOneofCase.LocalDisk:
                        newDestStorageConnectorConfiguration = new LocalDiskStorageConnectorConfiguration(storageConfigurations);
                        break;

                    case GrpcClassReferences.ItemTypeOneofCase.Network:
                        var host = storageConnectorConfiguration.DerivedStorageConnectorConfiguration.Network.Host;
                        var port = storageConnectorConfiguration.DerivedStorageConnectorConfiguration.Network.Port;
                        var useHttps = storageConnectorConfiguration.DerivedStorageConnectorConfiguration.Network.UseHttps;
                        newDestStorageConnectorConfiguration = new NetworkStorageConnectorConfiguration(identifier, host, port, useHttps, storageConfigurations);
                        break;

                    case GrpcClassReferences.ItemTypeOneofCase.Ftp:
                        var ftpHost = storageConnectorConfiguration.DerivedStorageConnectorConfiguration.Ftp.Host;
                        var login = storageConnectorConfiguration.DerivedStorageConnectorConfiguration.Ftp.Login;
                        var encryptedPwd = storageConnectorConfiguration.DerivedStorageConnectorConfiguration.Ftp.EncryptedPwd;
                        newDestStorageConnectorConfiguration = new FtpStorageConnectorConfiguration(identifier, ftpHost, login, encryptedPwd.Decrypt()!, storageConfigurations);
                        break;
                }

                if (newDestStorageConnectorConfiguration is not null)
                {
                    // The list is created lazily as a copy of inDestination, so the return stays
                    // null until at least one new connector is built. For example, destination [A]
                    // with messages for A and a new network connector B gives [A, B], with A
                    // merged in place.
                    list ??= new List<IStorageConnectorConfiguration>(inDestination);
                    list.Add(newDestStorageConnectorConfiguration);
                }
            }
            else
            {
                // Storage-level merge for a known connector: a matching identifier updates Path
                // and Name, unknown identifiers are appended, and identifiers missing from the
                // message are removed.
                List<IStorageConfiguration>? listStorageConfig = null;
                foreach (var storageConfiguration in storageConnectorConfiguration.Configurations)
                {
                    var sci = Guid.Parse(storageConfiguration.Identifier);
                    var destStorageConfiguration = destStorageConnectorConfiguration.StorageConfigurations.FirstOrDefault(c => c.Identifier == sci);
                    if (destStorageConfiguration is not null)
                    {
                        destStorageConfiguration.Path = storageConfiguration.Path;
                        destStorageConfiguration.Name = storageConfiguration.Name;
                    }
                    else
                    {
                        listStorageConfig ??= new List<IStorageConfiguration>(destStorageConnectorConfiguration.StorageConfigurations);
                        // Appended entries are created from the path and name only.
                        listStorageConfig.Add(new StorageConfiguration(storageConfiguration.Path, storageConfiguration.Name));
                    }
                }

                // The loop reads the original StorageConfigurations while removing from the copy,
                // so its indexes stay valid during removal.
                for (var i = 0; i < destStorageConnectorConfiguration.StorageConfigurations.Count; i++)
                {
                    var storageConfiguration = destStorageConnectorConfiguration.StorageConfigurations[i];
                    if (!storageConnectorConfiguration.Configurations.Any(c => Guid.Parse(c.Identifier) == storageConfiguration.Identifier))
                    {
                        listStorageConfig ??= new List<IStorageConfiguration>(destStorageConnectorConfiguration.StorageConfigurations);
                        listStorageConfig.Remove(storageConfiguration);
                    }
                }

                if (listStorageConfig is not null)
                {
                    // The storage list is replaced only when something was added or removed. Name
                    // and path updates alone have already been applied to the existing objects.
                    destStorageConnectorConfiguration.StorageConfigurations = listStorageConfig;
                }
            }
        }

        return list;
    }
}
