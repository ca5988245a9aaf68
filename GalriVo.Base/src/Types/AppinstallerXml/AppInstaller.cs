/*
 * Maps a Windows App Installer XML document onto plain classes for XmlSerializer and loads it from
 * a URI or a stream. FromUri downloads the whole file into memory and passes it to Deserialize,
 * which parses it with DTDs prohibited and no resolver. Both methods log any exception and return
 * null, so callers test for null rather than catch. The nested classes mirror the document's
 * elements: the root holds a main bundle or package, a Dependencies list of Package entries and
 * update settings whose OnLaunch element carries an hour interval, all as attribute-backed strings
 * except that interval.
 */
namespace GalriVo.Base.Types.AppinstallerXml {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The root element; XmlRoot binds it to the App Installer schema namespace, so a document
    /// whose root is in another namespace fails to deserialize.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/appx/appinstaller/2017/2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.microsoft.com/appx/appinstaller/2017/2", IsNullable=false)]
    public class AppInstaller {
        
        private AppInstallerMainBundle mainBundleField;

        private AppInstallerMainPackage mainPackageField;

        /// <summary>
        /// May stay null when the document has no Dependencies element, so callers should check it
        /// before iterating.
        /// </summary>
        private AppInstallerPackage[] dependenciesField;

        private AppInstallerUpdateSettings updateSettingsField;

        private string uriField;

        private string versionField;

        /// <summary>
        /// MainBundle and MainPackage are separate child elements, and each is null when its
        /// element is absent.
        /// </summary>
        public AppInstallerMainBundle MainBundle {
            get {
                return this.mainBundleField;
            }
            set {
                this.mainBundleField = value;
            }
        }

        public AppInstallerMainPackage MainPackage {
            get {
                return this.mainPackageField;
            }
            set {
                this.mainPackageField = value;
            }
        }

        /// <summary>
        /// Each Package child under Dependencies becomes one AppInstallerPackage; IsNullable=false
        /// means nil items are not expected.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Package", IsNullable=false)]
        public AppInstallerPackage[] Dependencies {
            get {
                return this.dependenciesField;
            }
            set {
                this.dependenciesField = value;
            }
        }

        public AppInstallerUpdateSettings UpdateSettings {
            get {
                return this.updateSettingsField;
            }
            set {
                this.updateSettingsField = value;
            }
        }

        /// <summary>
        /// Uri and Version are read from root attributes and kept as raw strings; nothing parses or
        /// validates them here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Uri {
            get {
                return this.uriField;
            }
            set {
                this.uriField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        /// <summary>
        /// A null URI returns null without any network access; any download or parse failure is
        /// logged and also turns into null.
        /// </summary>
        public static global::GalriVo.Base.Types.AppinstallerXml.AppInstaller FromUri(System.Uri inUri) {
            if (inUri == null) {
                return null;
            }

            // Declared outside the try block so that the finally block can dispose whatever was
            // created, including on the early returns.
            System.Net.WebClient client = null;
            byte[] appinstallerData = null;
            System.IO.MemoryStream stream = null;
            try {
                client = new System.Net.WebClient();
                appinstallerData = client.DownloadData(inUri);
                if (appinstallerData == null) {
                    return null;
                }

                // An empty download is rejected here, before parsing, instead of letting the XML
                // reader fail on it.
                if (appinstallerData.Length == 0) {
                    return null;
                }

                stream = new System.IO.MemoryStream(appinstallerData);

                // Deserialize catches its own errors and returns null, so the catch below mainly
                // covers download failures.
                return global::GalriVo.Base.Types.AppinstallerXml.AppInstaller.Deserialize(stream);
            }
            catch (System.Exception ex) {
                GalriVo.Base.LogHelper.Exception("AppInstaller.FromUri", ex);
                return null;
            }
            finally {
                if (client != null) {
                    client.Dispose();
                }

                if (stream != null) {
                    stream.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the stream as text, with StreamReader detecting the encoding from a byte order
        /// mark and otherwise defaulting to UTF-8.
        /// </summary>
        public static global::GalriVo.Base.Types.AppinstallerXml.AppInstaller Deserialize(System.IO.Stream inStream) {
            System.IO.StreamReader streamReader = null;
            try {
                streamReader = new System.IO.StreamReader(inStream);
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(global::GalriVo.Base.Types.AppinstallerXml.AppInstaller));
                var readerSettings = new System.Xml.XmlReaderSettings();
                // A document containing a DTD raises an XmlException here, which the catch turns
                // into a logged null result.
                readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                // With no resolver, external entities and schemas are never fetched while parsing.
                readerSettings.XmlResolver = null;
                using (var xmlReader = System.Xml.XmlReader.Create(streamReader, readerSettings)) {
                    // If the root element does not match, XmlSerializer throws
                    // InvalidOperationException, and the catch below returns null.
                    return ((global::GalriVo.Base.Types.AppinstallerXml.AppInstaller)serializer.Deserialize(xmlReader));
                }
            }
            catch (System.Exception ex) {
                GalriVo.Base.LogHelper.Exception("AppInstaller.Deserialize", ex);
                return null;
            }
            finally {
                // Disposing the StreamReader also closes inStream, so the caller cannot reuse the
                // stream afterwards; FromUri disposing its MemoryStream again is harmless.
                if (streamReader != null) {
                    streamReader.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Attributes of the MainBundle element, all kept as unparsed strings.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/appx/appinstaller/2017/2")]
    public class AppInstallerMainBundle {
        
        private string nameField;

        private string versionField;

        private string publisherField;

        private string uriField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Publisher {
            get {
                return this.publisherField;
            }
            set {
                this.publisherField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Uri {
            get {
                return this.uriField;
            }
            set {
                this.uriField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/appx/appinstaller/2017/2")]
    public class AppInstallerUpdateSettingsOnLaunch {
        
        /// <summary>
        /// Stored as a byte, so only 0–255 fits: an attribute value of 300 makes XmlSerializer
        /// throw and Deserialize return null, and a missing attribute leaves 0.
        /// </summary>
        private byte hoursBetweenUpdateChecksField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte HoursBetweenUpdateChecks {
            get {
                return this.hoursBetweenUpdateChecksField;
            }
            set {
                this.hoursBetweenUpdateChecksField = value;
            }
        }
    }

    /// <summary>
    /// Same attributes as the bundle, plus ProcessorArchitecture.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/appx/appinstaller/2017/2")]
    public class AppInstallerMainPackage {
        
        private string nameField;

        private string versionField;

        private string publisherField;

        private string uriField;

        private string processorArchitectureField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Publisher {
            get {
                return this.publisherField;
            }
            set {
                this.publisherField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Uri {
            get {
                return this.uriField;
            }
            set {
                this.uriField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProcessorArchitecture {
            get {
                return this.processorArchitectureField;
            }
            set {
                this.processorArchitectureField = value;
            }
        }
    }

    /// <summary>
    /// Holds only the OnLaunch element, which is null when it is absent.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/appx/appinstaller/2017/2")]
    public class AppInstallerUpdateSettings {
        
        private AppInstallerUpdateSettingsOnLaunch onLaunchField;

        public AppInstallerUpdateSettingsOnLaunch OnLaunch {
            get {
                return this.onLaunchField;
            }
            set {
                this.onLaunchField = value;
            }
        }
    }

    /// <summary>
    /// One dependency entry from the Dependencies list; every field is an XML attribute, so their
    /// order in the document does not matter.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/appx/appinstaller/2017/2")]
    public class AppInstallerPackage {
        
        private string nameField;

        private string publisherField;

        private string processorArchitectureField;

        private string uriField;

        private string versionField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Publisher {
            get {
                return this.publisherField;
            }
            set {
                this.publisherField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProcessorArchitecture {
            get {
                return this.processorArchitectureField;
            }
            set {
                this.processorArchitectureField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Uri {
            get {
                return this.uriField;
            }
            set {
                this.uriField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }
}
