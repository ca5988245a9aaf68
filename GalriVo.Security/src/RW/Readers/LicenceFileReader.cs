using System;
using System.IO;
using System.Threading;
using GalriVo.Base.Context;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using GalriVo.Security.Licenses;
using GalriVo.Security.Properties;

namespace GalriVo.Security.RW.Readers
{
    /// <summary>
    /// Reader of licence files (.lic): reading one imports it into the licence service of the
    /// current context, which checks its signature; there is no model to open, so the read file
    /// is null. The header lists the licence's fields as the file states them.
    /// </summary>
    /// <seealso cref="GalriVo.Base.RW.Readers.FileReader" />
    public sealed class LicenceFileReader : FileReader
    {
        /// <summary>
        /// The extensions
        /// </summary>
        public static readonly FileExt[] extensions = new FileExt[] { new FileExt(".lic", FileExtType.License, Resources.LicenceFileReader_Description) };

        /// <summary>
        /// <para>Gets the list of supported file extensions.</para>
        /// </summary>
        public override FileExt[] FileExtensions => extensions;

        public override string ToString()
        {
            return Resources.LicenceFileReader_Description;
        }

        /// <summary>
        /// Imports the licence read from the stream.
        /// </summary>
        protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            string text;
            using (var reader = new StreamReader(inStream, System.Text.Encoding.UTF8, true, 4096, true))
            {
                text = reader.ReadToEnd();
            }
            if (!inCancellationToken.IsCancellationRequested)
            {
                ApplicationContext.Current.LicenseService?.ImportFromString(text);
            }
            return null;
        }

        /// <summary>
        /// Lists the licence's identifier, product, device, type and expiration, or null when the
        /// stream holds no licence file.
        /// </summary>
        protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            string text;
            using (var reader = new StreamReader(inStream, System.Text.Encoding.UTF8, true, 4096, true))
            {
                text = reader.ReadToEnd();
            }
            if (!LicenseFile.TryRead(text, out LicenseFile.Entry entry))
            {
                return null;
            }

            var header = new FileHeader();
            header.List.Add(new StringFileHeaderProperty(GalriVo.Base.Properties.Resources.LicenseData_Identifier, entry.Data.Identifier.ToString()));
            header.List.Add(new StringFileHeaderProperty(GalriVo.Base.Properties.Resources.LicenseData_Product, entry.Data.Product));
            header.List.Add(new StringFileHeaderProperty(GalriVo.Base.Properties.Resources.LicenseData_DeviceId, entry.Data.DeviceId));
            header.List.Add(new StringFileHeaderProperty(GalriVo.Base.Properties.Resources.LicenseData_LicenseType, entry.Data.LicenseType.ToString()));
            header.List.Add(new DateTimeFileHeaderProperty(GalriVo.Base.Properties.Resources.LicenseData_Expiration, entry.Data.Expiration));
            return header;
        }
    }
}
