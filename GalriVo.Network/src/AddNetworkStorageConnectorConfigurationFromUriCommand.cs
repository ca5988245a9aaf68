/*
 * Turns a link of the form scheme/host/port, optionally preceded by AddNetworkLinkPrefix, into a
 * saved network storage connector configuration. CreateLink builds such links, and
 * TryParseHostAndPort reads them back, using CheckHost and CheckPort to validate the parts.
 * CanExecute and Invoke both parse the command parameter with TryParseHostAndPort. Invoke looks
 * for an existing network configuration with the same host and port, asks the user to confirm, and
 * builds and registers the connector and its storages. Only after that does it add the
 * configuration to StoragesServiceOptions and save the options, and it reports each outcome in a
 * message box.
 */
using System;
using System.Reflection;
using GalriVo.Base;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Options;
using GalriVo.Base.Storages;
using GalriVo.Base.UI;
using GalriVo.Network.Properties;

namespace GalriVo.Network;

public sealed class AddNetworkStorageConnectorConfigurationFromUriCommand : Command
{
    #region Constants

    /// <summary>
    /// Optional text ahead of the scheme/host/port part. CreateLink adds it only when asked, and
    /// TryParseHostAndPort strips it when it is present.
    /// </summary>
    public const string AddNetworkLinkPrefix = "rcadtouch://network/add/";

    #endregion

    #region Properties

    public override string Title => Resources.Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Title;
    public override string ToolTip => Resources.Command_AddNetworkStorageConnectorConfigurationFromUriCommand_ToolTip;
    public override string ImageResourceName => "GalriVo.Base.Images.file.explorer.sourceserver";
    /// <summary>
    /// Images are looked up in the assembly that defines Stores, not in this one.
    /// </summary>
    public override Assembly? ResourceAssembly => typeof(Stores).GetTypeInfo().Assembly;

    #endregion

    #region Constructor

    public AddNetworkStorageConnectorConfigurationFromUriCommand() : base(typeof(AddNetworkStorageConnectorConfigurationFromUriCommand).FullName, null)
    {
    }

    public AddNetworkStorageConnectorConfigurationFromUriCommand(AddNetworkStorageConnectorConfigurationFromUriCommand inAddNetworkStorageConnectorConfigurationFromUriCommand) : base(inAddNetworkStorageConnectorConfigurationFromUriCommand)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds a link without the prefix. For example, CreateLink("srv", 8080, true) gives
    /// "https/srv/8080".
    /// </summary>
    public static string CreateLink(string inHost, int inPort, bool inUseHttps)
    {
        return CreateLink(inHost, inPort, inUseHttps, false);
    }

    public static string CreateLink(string inHost, int inPort, bool inUseHttps, bool inPrefix)
    {
        var scheme = inUseHttps ? "https" : "http";
        // With inPrefix the same text follows AddNetworkLinkPrefix. The host is inserted as it is,
        // so a host containing '/' produces more than three segments, and TryParseHostAndPort
        // rejects the link.
        return inPrefix ? $"{AddNetworkLinkPrefix}{scheme}/{inHost}/{inPort}" : $"{scheme}/{inHost}/{inPort}";
    }

    /// <summary>
    /// The outputs are reset first, so every false return leaves null, 0 and false. For example,
    /// "https/srv/8080" splits into three parts and yields host "srv", port 8080 and HTTPS;
    /// "srv/8080" has only two parts and fails.
    /// </summary>
    public static bool TryParseHostAndPort(string? inString, out string? outHost, out int outPort, out bool outUseHttps)
    {
        outHost = null;
        outPort = 0;
        outUseHttps = false;

        if (string.IsNullOrEmpty(inString))
        {
            return false;
        }

        var result = inString;
        // The prefix is optional, so bare and prefixed links parse the same way.
        if (result.StartsWith(AddNetworkLinkPrefix))
        {
            result = result.Replace(AddNetworkLinkPrefix, "");
        }

        var splits = result.Split('/');

        if (splits.Length != 3)
        {
            return false;
        }

        var scheme = splits[0];
        var host = splits[1];
        // A non-numeric port fails here. Zero and negative values pass TryParse and are rejected
        // by CheckPort.
        if (!int.TryParse(splits[2], out var port))
        {
            return false;
        }

        if (!CheckHost(host))
        {
            return false;
        }

        if (!CheckPort(port))
        {
            return false;
        }

        outHost = host;
        outPort = port;
        // Only an exact, case-sensitive "https" selects HTTPS; any other first segment, including
        // "HTTPS", means HTTP.
        outUseHttps = string.Equals(scheme, "https", StringComparison.Ordinal);

        return true;
    }

    public static bool CheckHost(string? inHost)
    {
        // Only emptiness is checked; any other text counts as a host.
        return !string.IsNullOrEmpty(inHost);
    }

    public static bool CheckPort(int inPort)
    {
        // No upper bound is applied, so values above 65535 are accepted.
        return inPort > 0;
    }

    public override bool CanExecute(object? inParameter)
    {
        // A non-string or unparseable parameter is rejected before the base class is consulted, so
        // the command stays disabled for invalid links.
        if (inParameter is not string parameter)
        {
            return false;
        }

        if (!TryParseHostAndPort(parameter, out _, out _, out _))
        {
            return false;
        }

        return base.CanExecute(inParameter);
    }

    protected override CommandReturns Invoke(ICommandContext inContext)
    {
        // The parameter is parsed again here rather than relying on CanExecute having been called.
        if (inContext.Parameter is not string parameter)
        {
            return CommandReturns.FailedAndDisable;
        }

        if (!TryParseHostAndPort(parameter, out var host, out var port, out var useHttps))
        {
            return CommandReturns.FailedAndDisable;
        }

        var optionsManager = ApplicationContext.Current.OptionsManager;
        var storagesServiceOptions = optionsManager.GetOptions<StoragesServiceOptions>();
        // Duplicate search: a network configuration with the same host and port counts as existing
        // whatever its scheme, and in that case the user is only told so.
        for (var i = 0; i < storagesServiceOptions.ConnectorConfigurations.Count; i++)
        {
            var connectorConfiguration = storagesServiceOptions.ConnectorConfigurations[i];
            if (connectorConfiguration.ConnectorType != typeof(NetworkStorageConnector))
            {
                continue;
            }

            if (connectorConfiguration is not NetworkStorageConnectorConfiguration networkStorageConnectorConfiguration)
            {
                continue;
            }

            if (!string.Equals(networkStorageConnectorConfiguration.Host, host))
            {
                continue;
            }

            if (networkStorageConnectorConfiguration.Port != port)
            {
                continue;
            }

            ApplicationContext.MessageBox(inContext.Owner, Resources.Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Title, Resources.Command_AddNetworkStorageConnectorConfigurationFromUriCommand_AlreadyExists, MsgBoxButton.Ok, MsgBoxIcon.Information, MsgBoxReturn.Positive);

            return CommandReturns.Ok;
        }

        var applyResult = ApplicationContext.MessageBox(inContext.Owner, Resources.Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Title, Resources.Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Apply, MsgBoxButton.YesNo, MsgBoxIcon.Question, MsgBoxReturn.Positive);
        // Declining the confirmation is not a failure, so Ok is returned and nothing is changed.
        if (applyResult != MsgBoxReturn.Positive)
        {
            return CommandReturns.Ok;
        }

        var newConnectorConfiguration = new NetworkStorageConnectorConfiguration(host, port, useHttps);
        // The new configuration starts with one default storage configuration.
        newConnectorConfiguration.StorageConfigurations.Add(new StorageConfiguration());

        var storagesService = ApplicationContext.Current.StoragesService;
        // When no connector can be generated, the user is warned and the options stay untouched,
        // since nothing has been added yet.
        var connector = newConnectorConfiguration.GenerateConnector(true);
        if (connector is null)
        {
            ApplicationContext.MessageBox(inContext.Owner, Resources.Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Title, Resources.Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Fail, MsgBoxButton.Ok, MsgBoxIcon.Warning, MsgBoxReturn.Positive);
            return CommandReturns.FailedAndDisable;
        }

        // The connector returned by Registrer is the one used afterwards, so storages are
        // generated against the instance the service returned.
        connector = storagesService.Registrer(connector);
        var storages = newConnectorConfiguration.GenerateStorages(connector);
        foreach (var storage in storages)
        {
            storagesService.Add(storage);
        }

        // The configuration is stored and the options are saved only after the connector and its
        // storages are in the service.
        storagesServiceOptions.ConnectorConfigurations.Add(newConnectorConfiguration);
        optionsManager.Save();

        ApplicationContext.MessageBox(inContext.Owner, Resources.Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Title, Resources.Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Success, MsgBoxButton.Ok, MsgBoxIcon.Information, MsgBoxReturn.Positive);

        return CommandReturns.Ok;
    }

    #endregion

    #region Command

    /// <summary>
    /// Keeps this link-driven command out of the recent and favorite command lists.
    /// </summary>
    public override CommandOptions Options => CommandOptions.DontRegisterInRecentlyUsedCommands | CommandOptions.DontRegisterInFavoritesCommands;

    /// <inheritdoc />
    protected override string GetSoftwareFeature()
    {
        return "System";
    }

    #endregion
}
