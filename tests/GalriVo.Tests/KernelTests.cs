using System;
using System.IO;
using GalriVo.Base.Context;
using TelmeTroKernel;
using TelmeTroKernel.Options;
using Xunit;

namespace GalriVo.Tests
{
    /// <summary>
    /// The server's options as Program.cs reads them: TelmeTroKernel.Stores.Add() registers them,
    /// the context loads the options manager from the settings directory, OptionsUtilities reads.
    /// </summary>
    public class KernelTests
    {
        [Fact]
        public void OptionsUtilities_ReadsTheDefaults_ThenAChangedSavedValue()
        {
            string settingsDirectory = Path.Combine(Path.GetTempPath(), "GalriVoKernelTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(settingsDirectory);
            string previousDirectory = ApplicationContext.Current.SettingsDirectory;
            try
            {
                ApplicationContext.Current.SettingsDirectory = settingsDirectory;
                TelmeTroKernel.Stores.Add();
                var manager = ApplicationContext.Current.OptionsManager;
                manager.Clear();
                Assert.True(manager.Load());

                // Defaults, read from the registered options (not the fallbacks)
                Assert.NotNull(manager.Get<TelmeTroOptions>());
                Assert.NotNull(manager.Get<TelmeTroMettingOptions>());
                Guid identifier = OptionsUtilities.GetServerIdentifier();
                Assert.NotEqual(Guid.Empty, identifier);
                Assert.Equal(5050, OptionsUtilities.GetServerPort());
                Assert.False(OptionsUtilities.GetServerUseHttps());
                Assert.True(OptionsUtilities.StartMettingServer());
                Assert.Equal(9050, OptionsUtilities.GetMettingServerPort());
                Assert.Equal(10, OptionsUtilities.GetMettingServerMaxConnections());

                // Changed and saved, then read again from the file as at the next start
                manager.Get<TelmeTroOptions>().ServerPort = 6060;
                manager.Get<TelmeTroMettingOptions>().StartServer = false;
                manager.Get<TelmeTroMettingOptions>().MaxConnections = 1;
                Assert.True(manager.Save());
                manager.Clear();
                Assert.True(manager.Load());

                Assert.Equal(6060, OptionsUtilities.GetServerPort());
                Assert.False(OptionsUtilities.StartMettingServer());
                // A limit of 1 or less is not used: the utilities give 10
                Assert.Equal(10, OptionsUtilities.GetMettingServerMaxConnections());
                Assert.Equal(identifier, OptionsUtilities.GetServerIdentifier());
            }
            finally
            {
                ApplicationContext.Current.SettingsDirectory = previousDirectory;
                ApplicationContext.Current.OptionsManager.Clear();
                Directory.Delete(settingsDirectory, true);
            }
        }
    }
}
