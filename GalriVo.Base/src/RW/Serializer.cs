/*
 * Reads and writes one object to a single file, choosing DataContract JSON, DataContract XML or
 * XmlSerializer according to the inherited Serialization setting. The path is rebuilt from the
 * directory, the filename and that setting on every access, and all file and directory access goes
 * through the helpers on ApplicationContext.Current. Load, Save and SaveAsync only pick a
 * protected per-format method, which checks that the directory exists, opens a stream, runs the
 * framework serializer and closes the stream. A save stores the saved object's runtime type in the
 * shared ObjectType, which a later non-generic Load uses to build its deserializer.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace GalriVo.Base.RW
{

    /// <summary>
    /// Serializer helper class
    /// </summary>
    public class Serializer : SerializationHelper, ISerializer
    {
        /// <summary>
        /// Both fields start as null with the default constructor, so SetDirectory and SetFilename
        /// must be called before any load or save can find a path.
        /// </summary>
        protected string directory;
        protected string filename;

        /// <summary>
        /// Returns File path
        /// </summary>
        public string File { get => Serialization.GetFile(directory, filename);}

        /// <summary>
        /// Set target directory
        /// </summary>
        /// <param name="inDirectory">Directory</param>
        public void SetDirectory(string inDirectory)
        {
            // Only the stored value changes; File picks up the new directory on its next read,
            // since it is computed on each access.
            directory = inDirectory;
        }

        /// <summary>
        /// Set target filename
        /// </summary>
        /// <param name="inFilename">Filename</param>
        public void SetFilename(string inFilename)
        {
            filename = inFilename;
        }

        /// <summary>
        /// Clone object
        /// </summary>
        /// <returns>Cloned object</returns>
        public override object Clone()
        {
            // The copy constructor hands the source to the base copy constructor and also copies
            // the directory and filename, so the clone points at the same file.
            return new Serializer(this);
        }

        /// <summary>
        /// Loads previously serialized file
        /// </summary>
        /// <returns>Deserialized document</returns>
        public virtual object Load()
        {
            try
            {
                // Only the NewtonsoftJson case is refused; XmlSerializer and any other value fall
                // through to the default XmlSerializer branch.
                switch (Serialization)
                {
                    case SerializerType.DataContractJson:
                        return DataContractJsonLoadFromFile();
                    case SerializerType.DataContractXml:
                        return DataContractXmlLoadFromFile();
                    case SerializerType.NewtonsoftJson:
                        // Thrown inside the try, so it reaches the caller unchanged through the
                        // rethrowing catch, as do any serializer exceptions.
                        throw new NotSupportedException("NewtonsoftJson can be used only with GalriVo.Kernel pkg");
                    case SerializerType.XmlSerializer:
                    default:
                        return XmlSerializerLoadFromFile();
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Loads previously serialized file
        /// </summary>
        /// <typeparam name="T">Document type</typeparam>
        /// <returns>Deserialized document</returns>
        public virtual T Load<T>()
        {
            try
            {
                // Setting ObjectType first makes the deserializer below target T, and the change
                // persists for later non-generic Load calls on this instance.
                ObjectType = typeof(T);
                switch (Serialization)
                {
                    case SerializerType.DataContractJson:
                        return (T)DataContractJsonLoadFromFile();
                    case SerializerType.DataContractXml:
                        return (T)DataContractXmlLoadFromFile();
                    case SerializerType.NewtonsoftJson:
                        throw new NotSupportedException("NewtonsoftJson can be used only with GalriVo.Kernel pkg");
                    case SerializerType.XmlSerializer:
                    default:
                        // The cast succeeds only when the stored content deserializes to T; a
                        // missing directory or file yields null from the helper.
                        return (T)XmlSerializerLoadFromFile();
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Saves previously serialized file
        /// </summary>
        /// <param name="inObject">Document</param>
        /// <returns>False when error occured</returns>
        public virtual bool Save(object inObject)
        {
            try
            {
                // Serialization errors are not turned into false; only a null object or a missing
                // directory gives false, everything else throws.
                switch (Serialization)
                {
                    case SerializerType.DataContractJson:
                        return DataContractJsonSaveToFile(inObject);
                    case SerializerType.DataContractXml:
                        return DataContractXmlSaveToFile(inObject);
                    case SerializerType.NewtonsoftJson:
                        throw new NotSupportedException("NewtonsoftJson can be used only with GalriVo.Kernel pkg");
                    case SerializerType.XmlSerializer:
                    default:
                        return XmlSerializerSaveToFile(inObject);
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Saves previously serialized file
        /// </summary>
        /// <param name="inObject">Document</param>
        /// <returns>False when error occured</returns>
        public virtual async Task<bool> SaveAsync(object inObject)
        {
            try
            {
                // Each branch awaits its async helper, so the directory check and stream opening
                // can run asynchronously.
                switch (Serialization)
                {
                    case SerializerType.DataContractJson:
                        return await DataContractJsonSaveToFileAsync(inObject);
                    case SerializerType.DataContractXml:
                        return await DataContractXmlSaveToFileAsync(inObject);
                    case SerializerType.NewtonsoftJson:
                        throw new NotSupportedException("NewtonsoftJson can be used only with GalriVo.Kernel pkg");
                    case SerializerType.XmlSerializer:
                    default:
                        return await XmlSerializerSaveToFileAsync(inObject);
                }
            }
            catch (Exception) { throw; }
        }

        #region Constructors
        /// <summary>
        /// Creates an instance of Serializer
        /// </summary>
        public Serializer()
        {
            // With nulls here, the instance cannot locate a file until both setters have run.
            directory = null;
            filename = null;
        }

        /// <summary>
        /// Creates an instance of Serializer
        /// </summary>
        /// <param name="inDirectory">Directory</param>
        /// <param name="inFilename">Filename</param>
        /// <param name="inType">Object type</param>
        public Serializer(string inDirectory, string inFilename, Type inType)
        {
            directory = inDirectory;
            filename = inFilename;
            // Supplying the type up front lets the non-generic Load work before any Save has set
            // ObjectType.
            ObjectType = inType;
        }

        /// <summary>
        /// Creates an instance by cloning existing one
        /// </summary>
        /// <param name="inSerializer">Cloned instance</param>
        public Serializer(Serializer inSerializer)
            :base(inSerializer)
        {
            // Strings are immutable, so sharing these references between clone and source is
            // harmless.
            directory = inSerializer.directory;
            filename = inSerializer.filename;
        }
        #endregion

        #region Private methods
        protected object DataContractJsonLoadFromFile()
        {
            // A missing directory or file is reported as null rather than an exception, so callers
            // must treat null as "nothing saved yet".
            if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(directory)) return null;

            // File is read once into a local so the existence check and the open use the same
            // path.
            string file = File;
            if (!ApplicationContext.Current.FileHelper.FileExists(file)) return null;

            // Declared outside the try so the finally block can close it; it stays null if opening
            // the file throws.
            Stream fs = null;

            try
            {
                fs = ApplicationContext.Current.FileHelper.FileRead(file);
                // The known types from KnownObjectFactory let the serializer resolve derived types
                // that the declared ObjectType does not list itself.
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(ObjectType, ApplicationContext.Current.KnownObjectFactory.GetAll());
                return dataContractJsonSerializer.ReadObject(fs);
            }
            finally
            {
                // The stream is closed whether reading succeeds or throws, before the result or
                // exception leaves the method.
                if (fs != null) fs.Close();
            }
        }

        protected bool DataContractJsonSaveToFile(object inObject)
        {
            if (inObject == null) return false;
            if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(directory)) return false;

            // Recording the runtime type means, for example, that after saving an instance of a
            // derived class, a non-generic Load on this instance deserializes that derived class.
            ObjectType = inObject.GetType();

            Stream fs = null;

            try
            {
                // The directory is checked but the file is not, because writing creates or
                // replaces it.
                fs = ApplicationContext.Current.FileHelper.FileWrite(File, true);
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(ObjectType, ApplicationContext.Current.KnownObjectFactory.GetAll());
                dataContractJsonSerializer.WriteObject(fs, inObject);
            }
            finally
            {
                if (fs != null) fs.Close();
            }

            // True is reached only when WriteObject finished without throwing.
            return true;
        }

        protected async Task<bool> DataContractJsonSaveToFileAsync(object inObject)
        {
            if (inObject == null) return false;
            // Only this check and the stream opening are awaited; WriteObject below still writes
            // synchronously.
            if (!await ApplicationContext.Current.DirectoryHelper.DirectoryExistsAsync(directory)) return false;

            ObjectType = inObject.GetType();

            Stream fs = null;

            try
            {
                fs = await ApplicationContext.Current.FileHelper.FileWriteAsync(File, true);
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(ObjectType, ApplicationContext.Current.KnownObjectFactory.GetAll());
                // Known types are passed here too, so the written content can be read back by the
                // matching load with the same factory contents.
                dataContractJsonSerializer.WriteObject(fs, inObject);
            }
            finally
            {
                if (fs != null) fs.Close();
            }

            return true;
        }

        protected object DataContractXmlLoadFromFile()
        {
            // Same null-on-missing contract as the JSON loader, with DataContractSerializer
            // producing XML instead of JSON.
            if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(directory)) return null;

            string file = File;

            if (!ApplicationContext.Current.FileHelper.FileExists(file)) return null;

            Stream fs = null;

            try
            {
                fs = ApplicationContext.Current.FileHelper.FileRead(file);
                // ObjectType must be set beforehand by a constructor, Load<T> or an earlier save;
                // the DataContract constructor is given it directly.
                var dataContractSerializer = new DataContractSerializer(ObjectType, ApplicationContext.Current.KnownObjectFactory.GetAll());
                return dataContractSerializer.ReadObject(fs);
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        protected bool DataContractXmlSaveToFile(object inObject)
        {
            if (inObject == null) return false;
            if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(directory)) return false;

            // Overwrites any type set by a constructor or Load<T>, so the instance now describes
            // the last object written.
            ObjectType = inObject.GetType();

            Stream fs = null;

            try
            {
                fs = ApplicationContext.Current.FileHelper.FileWrite(File, true);
                var dataContractSerializer = new DataContractSerializer(ObjectType, ApplicationContext.Current.KnownObjectFactory.GetAll());
                dataContractSerializer.WriteObject(fs, inObject);
            }
            finally
            {
                if (fs != null) fs.Close();
            }

            return true;
        }

        protected async Task<bool> DataContractXmlSaveToFileAsync(object inObject)
        {
            if (inObject == null) return false;
            if (!await ApplicationContext.Current.DirectoryHelper.DirectoryExistsAsync(directory)) return false;

            // As in the other async savers, the type is recorded before the stream is opened, so
            // it changes even when opening fails.
            ObjectType = inObject.GetType();

            Stream fs = null;

            try
            {
                fs = await ApplicationContext.Current.FileHelper.FileWriteAsync(File, true);
                var dataContractSerializer = new DataContractSerializer(ObjectType, ApplicationContext.Current.KnownObjectFactory.GetAll());
                dataContractSerializer.WriteObject(fs, inObject);
            }
            finally
            {
                if (fs != null) fs.Close();
            }

            return true;
        }

        protected object XmlSerializerLoadFromFile()
        {
            // The XmlSerializer path gets no known types from the factory; only ObjectType is
            // given to its constructor.
            if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(directory)) return null;

            string file = File;

            if (!ApplicationContext.Current.FileHelper.FileExists(file)) return null;

            Stream fs = null;

            try
            {
                fs = ApplicationContext.Current.FileHelper.FileRead(file);
                // The single-type constructor reuses the serializer generated for ObjectType.
                XmlSerializer xmlSerializer = new XmlSerializer(ObjectType);
                // Deserialize reads from the current stream position, which is the start for a
                // freshly opened stream.
                return xmlSerializer.Deserialize(fs);
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        protected bool XmlSerializerSaveToFile(object inObject)
        {
            if (inObject == null) return false;
            if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(directory)) return false;

            // XmlSerializer is built from this runtime type, so the root element matches the
            // actual class of inObject.
            ObjectType = inObject.GetType();

            Stream fs = null;

            try
            {
                fs = ApplicationContext.Current.FileHelper.FileWrite(File, true);
                XmlSerializer xmlSerializer = new XmlSerializer(ObjectType);
                xmlSerializer.Serialize(fs, inObject);
            }
            finally
            {
                // Closing here flushes the written content before the method reports true.
                if (fs != null) fs.Close();
            }

            return true;
        }

        protected async Task<bool> XmlSerializerSaveToFileAsync(object inObject)
        {
            if (inObject == null) return false;
            if (!await ApplicationContext.Current.DirectoryHelper.DirectoryExistsAsync(directory)) return false;

            ObjectType = inObject.GetType();

            Stream fs = null;

            try
            {
                fs = await ApplicationContext.Current.FileHelper.FileWriteAsync(File, true);
                XmlSerializer xmlSerializer = new XmlSerializer(ObjectType);
                // Serialize runs synchronously on the stream obtained asynchronously above.
                xmlSerializer.Serialize(fs, inObject);
            }
            finally
            {
                if (fs != null) fs.Close();
            }

            // Returned only after the stream has been closed in the finally block.
            return true;
        }
        #endregion
    }

}
