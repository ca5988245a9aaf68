/*
 * Reads CAD model files through the native kernel exposed by NativeMethods and turns them into
 * GalriVo items collected in a CoreTechFile. Read and ReadHeader each run one kernel session,
 * opened by StartAPI under a static one-slot semaphore and closed by StopAPI. LoadFile configures
 * tessellation, loads and converts the model, then walks the tree from the root occurrence:
 * occurrences lead to components, components to bodies, bodies to shells, shells to faces, loops
 * and coedges, and those to curves and surfaces. One dictionary keyed by kernel id,
 * already_written, is threaded through every importer, so shared geometry is built once and a
 * failed build is not retried. Layers and reused occurrence nodes are tracked in two more
 * dictionaries created per load.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using GalriVo.Geometry.Curves;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using GalriVo.Core.UI;
using GalriVo.Geometry.Surfaces;
using GalriVo.Geometry.Representations;
using GalriVo.Base.UI;
using GalriVo.Geometry.Shapes;
using GalriVo.Base.Geometry;
using GalriVo.Geometry;
using GalriVo.Geometry.Assemblies;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Vertexes;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Clouds;
using GalriVo.Base.Types;
using GalriVo.Base.RW;
using GalriVo.RW.CoreTech.Properties;
using GalriVo.Base.Maths;
using GalriVo.RW.CoreTech.Wrapper;
using GalriVo.RW.CoreTech.Wrapper.Classes;
using GalriVo.RW.CoreTech.Wrapper.Enums;
using GalriVo.RW.CoreTech.Wrapper.Structures;

namespace GalriVo.RW.CoreTech
{
    /// <summary>
    /// The session lock and the progress handler are static and shared by every instance, while the
    /// only per-instance state is the visualisation flag set by the constructors.
    /// </summary>
    internal sealed class CoreTechReader
    {
        #region Fields

        /// <summary>
        /// Allows one kernel session at a time. StartAPI waits on it, and it is released either
        /// when initialisation fails or after the background shutdown in StopAPI finishes.
        /// </summary>
        private static Semaphore _pool = new Semaphore(1, 1);
        /// <summary>
        /// Passed by Read and ReadHeader to StartAPI, which applies it with kio_change_unit once
        /// the kernel is initialised.
        /// </summary>
        private const double s_unit = 1;
        /// <summary>
        /// Passed by Read and ReadHeader to StartAPI, which applies it with kio_change_tolerance
        /// after the unit change.
        /// </summary>
        private const double s_tolerance = 0.00001;
        /// <summary>
        /// Divisor applied to the surface sizes that scale texture coordinates in
        /// ImportShellFacesWithVisualization.
        /// </summary>
        private const double UnitarySpanRealLength = 1;
        /// <summary>
        /// Set by LoadFile only while a load runs; the semaphore held for the whole session keeps a
        /// second LoadFile from replacing it at the same time.
        /// </summary>
        private static IProgress<ProgressValue> s_progressHandler = null;
        /// <summary>
        /// Set once by the constructors; the parameterless constructor sets it to true.
        /// </summary>
        private readonly bool importVisualization;

        #endregion

        #region Static methods

        /// <summary>
        /// Links the scene object to each of the object's layers, creating a Layer the first time
        /// an id is seen. It returns IO_ERROR_NO_LAYER when there are no layers or any kernel call
        /// fails.
        /// </summary>
        public static CT_IO_ERROR AskLayers(ulong inObjectId, ISceneObject inSceneObject, CoreTechFile inFile, Dictionary<int, Layer> inLayerById)
        {
            // With a null object this returns before any kernel query, so a call made with null
            // adds no layers.
            if (inSceneObject == null)
                return CT_IO_ERROR.IO_ERROR;

            // Number of layer-id attributes on the object; each one links the object to one layer.
            int numOfAttrib = 0;
            CT_IO_ERROR error =
                NativeMethods.kio_object_ask_nb_attributes(inObjectId, CT_ATTRIB_TYPE_ENUM.CT_ATTRIB_LAYERID, ref numOfAttrib);

            // If the count itself cannot be read, the kernel's error code is returned as it is
            // rather than IO_ERROR_NO_LAYER.
            if (error != CT_IO_ERROR.IO_OK)
                return error;

            if (numOfAttrib < 1)
                return CT_IO_ERROR.IO_ERROR_NO_LAYER;

            // The loop stops at the first failed kernel call; layers linked before that failure
            // stay linked.
            for (int i = 0; i < numOfAttrib && error == CT_IO_ERROR.IO_OK; i++)
            {
                // Makes the i-th layer attribute the kernel's current attribute, which the field
                // queries below then read from.
                error = NativeMethods.kio_object_search_attribute(inObjectId, CT_ATTRIB_TYPE_ENUM.CT_ATTRIB_LAYERID, i);

                if (error == CT_IO_ERROR.IO_OK)
                {
                    int id = 0;
                    // Field 0 of the current attribute holds the layer id used as the dictionary
                    // key.
                    error = NativeMethods.kio_current_attrib_ask_int_field(0, ref id);

                    if (error == CT_IO_ERROR.IO_OK)
                    {
                        // Layers are shared across the whole file by kernel id, so each one is
                        // created once and added to the file items once.
                        if (!inLayerById.TryGetValue(id, out Layer layer))
                        {
                            ///Importation d'un nouveau calque.
                            NativeMethods.kio_current_attrib_ask_str_field(1, out string name);
                            // Fields 1 and 3 give the name and description; their status does not
                            // feed into error, so the layer is created even if these string
                            // queries fail.
                            NativeMethods.kio_current_attrib_ask_str_field(3, out string description);

                            layer = new Layer();
                            layer.SetUserNameRaw(name);
                            layer.SetUserDescrRaw(description);

                            inFile.Items.Add(layer);
                            inLayerById.Add(id, layer);
                        }

                        // Runs for both new and already known layers, so an object on several
                        // layers is linked to each of them.
                        layer.AddSceneObject(inSceneObject, false);

                    }
                }
            }

            // Only a pass where every call succeeded returns IO_OK; a failure after the count is
            // reported as IO_ERROR_NO_LAYER whatever the kernel returned.
            if (error == CT_IO_ERROR.IO_OK)
                return error;
            return CT_IO_ERROR.IO_ERROR_NO_LAYER;
        }

        #region ImportOccurrence

        /// <summary>
        /// Returns false when the id is 0 or not an occurrence. Its own id is cached as null after
        /// its children are imported.
        /// </summary>
        private bool ImportOccurrence(ulong inObjectId, CoreTechFile inFile, AssembliesAssembly inParentAssembly,
            Dictionary<ulong, IReferenceable> already_written, Dictionary<int, Layer> inLayerById)
        {
            if (inObjectId == 0)
                return false;

            if (!NativeMethods.kio_object_isa(inObjectId, CT_OBJECT_TYPE.CT_OCCURRENCE_TYPE))
                return false;

            // The kernel fills 16 doubles; entries 0 to 2, 4 to 6 and 8 to 10 are read as the X, Y
            // and Z axes and 12 to 14 as the origin.
            double[] cMatrix = new double[16];
            CT_IO_ERROR err = NativeMethods.kio_occurrence_ask_position(inObjectId, cMatrix);

            UnitVector AxeX = new UnitVector(cMatrix[0], cMatrix[1], cMatrix[2]);
            UnitVector AxeY = new UnitVector(cMatrix[4], cMatrix[5], cMatrix[6]);
            UnitVector AxeZ = new UnitVector(cMatrix[8], cMatrix[9], cMatrix[10]);
            Point ptO = new Point(cMatrix[12], cMatrix[13], cMatrix[14]);
            Frame frameO = new Frame(ptO, AxeX, AxeY, AxeZ);

            ulong pInstance = 0;
            err = NativeMethods.kio_occurrence_ask_instance(inObjectId, ref pInstance);

            ulong pComponent = 0;
            err = NativeMethods.kio_occurrence_ask_component(inObjectId, ref pComponent);

            bool isActif = true;
            err = NativeMethods.kio_occurrence_is_active(inObjectId, ref isActif);

            bool IsVisible = true;
            err = NativeMethods.kio_occurrence_is_visible(inObjectId, ref IsVisible);

            double transparancy = 0;
            err = NativeMethods.kio_occurrence_ask_transparency(inObjectId, ref transparancy);

            CT_COLOR_STRUCT color = new CT_COLOR_STRUCT();
            err = NativeMethods.AskColor(inObjectId, ref color);


            // The instance and the component are each dispatched through ImportObject, which
            // chooses the importer from the kernel type and returns at once for id 0.
            ImportObject(pInstance, inFile, inParentAssembly, already_written, inLayerById);
            ImportObject(pComponent, inFile, inParentAssembly, already_written, inLayerById);


            CT_LIST_IO sub_occurrences = new CT_LIST_IO();
            // Children go into the same parent assembly, since this method creates no assembly
            // node of its own.
            if (NativeMethods.kio_occurrence_ask_sub_occurrences(inObjectId, sub_occurrences) == CT_IO_ERROR.IO_OK)
                ImportMultipleObjects(sub_occurrences, inFile, inParentAssembly, already_written, inLayerById);

            already_written.Add(inObjectId, null);

            return true;
        }

        #endregion

        #region ImportComponent

        /// <summary>
        /// Checks that the id is a component, imports each object of the component into the
        /// caller's parent assembly through ImportMultipleObjects, and then caches the id as null;
        /// returns false for id 0 or a non-component.
        /// </summary>
        private bool ImportComponent(ulong inObjectId, CoreTechFile inFile, AssembliesAssembly inParentAssembly,
            Dictionary<ulong, IReferenceable> already_written, Dictionary<int, Layer> inLayerById)
        {
            if (inObjectId == 0)
                return false;

            if (!NativeMethods.kio_object_isa(inObjectId, CT_OBJECT_TYPE.CT_COMPONENT_TYPE))
                return false;

            string pString = NativeMethods.AskObjectName(inObjectId);

            bool isVisible = NativeMethods.kio_object_is_visible(inObjectId);

            AskLayers(inObjectId, null, inFile, inLayerById);

            CT_OBJECT_TYPE type = CT_OBJECT_TYPE.CT_OBJECT_NO_TYPE;
            CT_IO_ERROR error = NativeMethods.kio_object_ask_type(inObjectId, ref type);

            BaseAssembly assembly;
            if (type == CT_OBJECT_TYPE.CT_PART_TYPE)
                assembly = new ShapesAssembly();


            CT_LIST_IO sub_objects = new CT_LIST_IO();
            // A failed object query skips the children but the component is still cached and true
            // returned.
            error = NativeMethods.kio_component_ask_objects(inObjectId, sub_objects);
            if (error == CT_IO_ERROR.IO_OK)
                ImportMultipleObjects(sub_objects, inFile, inParentAssembly, already_written, inLayerById);

            already_written.Add(inObjectId, null);
            return true;
        }

        #endregion

        #endregion

        #region Ctors

        /// <summary>
        /// Visualisation import is on by default.
        /// </summary>
        public CoreTechReader()
        {
            this.importVisualization = true;
        }

        /// <summary>
        /// Lets the caller choose the visualisation flag.
        /// </summary>
        public CoreTechReader(bool inImportVisualization)
        {
            this.importVisualization = inImportVisualization;
        }

        #endregion

        #region IFileReader methods

        /// <summary>
        /// Runs one full kernel session: StartAPI, LoadFile, then StopAPI in finally, but only if
        /// the start succeeded. Any exception is logged and becomes null, as does a failed start or
        /// load.
        /// </summary>
        public CoreTechFile Read(string inPath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Records whether StartAPI took the semaphore, so finally calls StopAPI, which
            // releases it, exactly when the start returned true.
            bool started = false;
            try
            {
                // Empty strings are passed for the application and work paths.
                started = StartAPI(s_unit, s_tolerance, "", "");

                if (!started)
                    return null;

                // LoadFile returns null on the kernel failures it checks, so callers see null both
                // for a failed start and for a failed load.
                return LoadFile(inPath, inCancellationToken, inProgress);
            }
            catch (Exception ex)
            {
                LogHelper.Log(nameof(CoreTechReader), $"Exception in {nameof(Read)} : {ex}", GalriVo.Core.Logs.LogType.Error);
                return null;
            }
            finally
            {
                if (started)
                {
                    StopAPI();
                }
            }
        }

        /// <summary>
        /// Opens a session only to query file-level information by path; no LoadFile runs, so no
        /// geometry is built and the result is a FileHeader instead of a CoreTechFile.
        /// </summary>
        public IFileHeader ReadHeader(string inPath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            bool started = false;
            try
            {
                started = StartAPI(s_unit, s_tolerance, "", "");

                if (!started)
                    return null;

                // Every header query below takes the file path itself rather than a loaded model.
                CT_STR fileFull = new CT_STR(inPath);
                NativeMethods.kio_ask_file_type(fileFull, out string fileType);
                NativeMethods.kio_ask_file_emettor(fileFull, out string emettor);
                int idCount = NativeMethods.kio_ask_file_nb_of_ids(fileFull);
                int currentConfigId = NativeMethods.kio_ask_file_active_config(fileFull);
                double tolerance = NativeMethods.kio_ask_file_tolerance(fileFull);
                double unit = NativeMethods.kio_ask_file_unit(fileFull);
                NativeMethods.kio_ask_file_uuid(fileFull, out string uuid);

                FileHeader header = new FileHeader();

                // Strings are added only when non-empty, while the numeric values are always
                // added.
                if (!string.IsNullOrEmpty(fileType))
                    header.List.Add(new StringFileHeaderProperty("FileType", fileType));
                if (!string.IsNullOrEmpty(emettor))
                    header.List.Add(new StringFileHeaderProperty("Emettor", emettor));
                // Unit and tolerance are taken from the file as stored, not from the session
                // values s_unit and s_tolerance.
                header.List.Add(new DoubleFileHeaderProperty("Unit", unit));
                header.List.Add(new DoubleFileHeaderProperty("Tolerance", tolerance));
                header.List.Add(new IntFileHeaderProperty("IdCurrent", currentConfigId));
                header.List.Add(new IntFileHeaderProperty("IdCount", idCount));
                if (!string.IsNullOrEmpty(uuid))
                    header.List.Add(new StringFileHeaderProperty("UUID", uuid));

                return header;
            }
            catch (Exception ex)
            {
                LogHelper.Log(nameof(CoreTechReader), $"Exception in {nameof(Read)} : {ex}", GalriVo.Core.Logs.LogType.Error);
                return null;
            }
            finally
            {
                if (started)
                {
                    StopAPI();
                }
            }
        }

        /// <summary>
        /// The kernel reads files by path: a file stream is read from its file, any other stream from a
        /// temporary copy, deleted afterwards.
        /// </summary>
        public CoreTechFile Read(System.IO.Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return ReadByPath(inStream, path => Read(path, inCancellationToken, inProgress));
        }

        /// <summary>
        /// As Read(Stream): the header of a file stream's file, or of a temporary copy of any other stream.
        /// </summary>
        public IFileHeader ReadHeader(System.IO.Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return ReadByPath(inStream, path => ReadHeader(path, inCancellationToken, inProgress));
        }

        /// <summary>
        /// Gives inRead a real path: a FileStream's own file name is passed straight through, any
        /// other stream is copied into a fresh temporary file that is deleted once inRead returns
        /// or throws.
        /// </summary>
        private static T ReadByPath<T>(System.IO.Stream inStream, Func<string, T> inRead)
        {
            // A FileStream is not read here; the kernel opens the file by name, so the stream's
            // current position plays no part.
            if (inStream is System.IO.FileStream fileStream)
                return inRead(fileStream.Name);

            // GetTempFileName creates an empty file with a unique name, which File.Create then
            // truncates and fills.
            string path = System.IO.Path.GetTempFileName();
            // The using block closes the copy before inRead runs, so the kernel can open the
            // finished file. CopyTo starts from the stream's current position.
            using (System.IO.FileStream copy = System.IO.File.Create(path))
                inStream.CopyTo(copy);
            try
            {
                return inRead(path);
            }
            finally
            {
                // Runs whether inRead returns or throws, so the temporary copy never outlives the
                // call.
                System.IO.File.Delete(path);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Takes the session semaphore, initialises the kernel and applies the unit and tolerance.
        /// Returns false only when initialisation fails; a failed unit or tolerance change still
        /// returns true, which keeps the caller responsible for StopAPI.
        /// </summary>
        private bool StartAPI(double inUnit, double inTolerance, string inApppath, string inWorkpath)
        {
            // Blocks until any earlier session has been shut down. Because StopAPI releases
            // asynchronously, a second read can start only once the previous kernel shutdown has
            // completed.
            _pool.WaitOne();

            // The application name handed to the kernel comes from NativeMethods.
            CT_STR appliName = new CT_STR(NativeMethods.Get_kernel_io_appli_name_kod());
            CT_STR appPath = new CT_STR(inApppath);
            CT_STR workPath = new CT_STR(inWorkpath);

            // 0.001 and 0.01 are fixed values given at initialisation; the caller's unit and
            // tolerance are applied afterwards by separate calls.
            CT_IO_ERROR code = NativeMethods.kio_initialize_kernel(appliName, 0.001, 0.01, appPath, workPath,
                CT_KERNEL_FLAGS.CT_KERNEL_FLAGS_USE_DEFAULT);
            if (code != CT_IO_ERROR.IO_OK)
            {
                LogHelper.Log(nameof(CoreTechReader), $"{nameof(StartAPI)}.{nameof(NativeMethods.kio_initialize_kernel)} : {code}",
                    GalriVo.Core.Logs.LogType.Error);
                // Read and ReadHeader call StopAPI only when this returns true, so a failed
                // initialisation has to release the semaphore here or every later read would block
                // forever.
                _pool.Release();
                return false;
            }

            // A failed unit change is logged and ends the method, so the tolerance change and
            // version log are skipped.
            code = NativeMethods.kio_change_unit(inUnit);
            if (code != CT_IO_ERROR.IO_OK)
            {
                LogHelper.Log(nameof(CoreTechReader), $"{nameof(StartAPI)}.{nameof(NativeMethods.kio_change_unit)} : {code}",
                    GalriVo.Core.Logs.LogType.Error);
                // Returning true keeps the session counted as started, so the caller's finally
                // block still shuts the kernel down and releases the semaphore even though the
                // unit change failed.
                return true;
            }

            code = NativeMethods.kio_change_tolerance(inTolerance);
            if (code != CT_IO_ERROR.IO_OK)
            {
                LogHelper.Log(nameof(CoreTechReader), $"{nameof(StartAPI)}.{nameof(NativeMethods.kio_change_tolerance)} : {code}",
                    GalriVo.Core.Logs.LogType.Error);
                // As with the unit, a failed tolerance change keeps the session counted as started
                // and skips only the version log.
                return true;
            }

            // The kernel version is logged at info level on every successful start.
            NativeMethods.kio_ask_version(out string version);
            LogHelper.Log(nameof(CoreTechReader), $"{nameof(StartAPI)} : " + version, GalriVo.Core.Logs.LogType.Info);
            return true;
        }

        /// <summary>
        /// Returns true at once, before the shutdown has run, so its result says nothing about
        /// whether the kernel shut down cleanly.
        /// </summary>
        private bool StopAPI()
        {
            // Shutdown runs on a background task and this method returns before it completes. The
            // continuation releases the semaphore whatever the shutdown result is, so the next
            // StartAPI waits for it.
            Task.Run(() =>
            {
                // A shutdown error is logged inside the task; the task's false result is not read
                // by the continuation.
                CT_IO_ERROR code = NativeMethods.kio_shutdown_kernel();
                if (code != CT_IO_ERROR.IO_OK)
                {
                    LogHelper.Log(nameof(CoreTechReader), $"{nameof(StopAPI)} : {code}", GalriVo.Core.Logs.LogType.Error);
                    return false;
                }
                return true;
            }).ContinueWith(task =>
            {
                _pool.Release();
            }).ConfigureAwait(false);

            return true;
        }

        /// <summary>
        /// Prints the same file-level values that ReadHeader collects, plus the name of each id, to
        /// the console.
        /// </summary>
        private void GetFileInformation(string inFilePath)
        {
            CT_STR fileFull = new CT_STR(inFilePath);
            NativeMethods.kio_ask_file_type(fileFull, out string fileType);
            NativeMethods.kio_ask_file_emettor(fileFull, out string emettor);
            int idCount = NativeMethods.kio_ask_file_nb_of_ids(fileFull);
            int currentConfigId = NativeMethods.kio_ask_file_active_config(fileFull);
            double tolerance = NativeMethods.kio_ask_file_tolerance(fileFull);
            double unit = NativeMethods.kio_ask_file_unit(fileFull);
            NativeMethods.kio_ask_file_uuid(fileFull, out string uuid);

            Console.WriteLine(" - File type\t: " + fileType);
            Console.WriteLine(" - emettor\t: " + emettor);
            Console.WriteLine($" - unit (m)\t: {unit}");
            Console.WriteLine($" - tolerance\t: {tolerance}");
            Console.WriteLine($" - id current\t: {currentConfigId}");
            Console.WriteLine($" - id count\t: {idCount}");
            // Names are listed by index from 0 to idCount - 1, so a count of 0 or less prints
            // none.
            for (int i = 0; i < idCount; i++)
            {
                NativeMethods.kio_ask_file_id_ith_name(fileFull, i, out string idName);
                Console.WriteLine($" --- id {i}:\t{idName}");
            }
            Console.WriteLine(" - UUID\t: " + uuid);
        }

        /// <summary>
        /// The attribute names the delegate type through which the kernel calls this method.
        /// </summary>
        [MonoPInvokeCallback(typeof(NativeMethods.ProgessCallback))]
        private static void ProgressChange(int inProgress)
        {
            // The callback is static because the kernel calls it natively. LoadFile clears the
            // handler in its finally block.
            s_progressHandler?.Report(new ProgressValue(inProgress));
        }

        /// <summary>
        /// Reads and replaces the kernel's tessellation settings, loads and converts the file, then
        /// builds the CoreTechFile from the root occurrence and logs load, convert and import
        /// timings. Returns null when reading or changing the tessellation settings fails or when
        /// the load fails.
        /// </summary>
        private CoreTechFile LoadFile(string inFilePath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            try
            {
                // The native callback is registered only when a progress sink is given; with null
                // progress the kernel callback is not touched.
                if (inProgress != null)
                {
                    s_progressHandler = inProgress;
                    NativeMethods.kio_change_progressbar_callback(ProgressChange);
                }

                if (inProgress != null)
                {
                    // The application's progress helper, when one is found, gets a stage message
                    // at 0; this is separate from the percentage reports sent by the kernel
                    // callback.
                    var helper_progress = GalriVo.Base.Context.ApplicationContext.Current.FindHelper<IProgressHelper>();
                    if (helper_progress != null)
                        helper_progress.Progress(Resources.CoreTechReader_Progress_ReadingFile, new ProgressValue(0));
                }

                // get default parameter tesselation
                double sag = 0, length = 0, angle = 0, curve_sag = 0, curve_length = 0, curve_angle = 0;
                bool fine_tesselator = false;
                CT_TESS_DATA_TYPE vertex_data_type = CT_TESS_DATA_TYPE.CT_TESS_USE_DEFAULT;
                CT_TESS_DATA_TYPE normal_data_type = CT_TESS_DATA_TYPE.CT_TESS_USE_DEFAULT;
                CT_TESS_DATA_TYPE param_data_type = CT_TESS_DATA_TYPE.CT_TESS_USE_DEFAULT;

                // The current parameters are read before being replaced; only the status of this
                // read decides whether the load goes on.
                CT_IO_ERROR code = NativeMethods.kio_ask_tesselation_parameters(ref sag, ref length, ref angle, ref curve_sag, ref curve_length, ref curve_angle,
                                                ref fine_tesselator, ref vertex_data_type, ref normal_data_type, ref param_data_type);
                if (code != CT_IO_ERROR.IO_OK)
                {
                    LogHelper.Log(nameof(CoreTechReader), $"{nameof(LoadFile)}.{nameof(NativeMethods.kio_ask_tesselation_parameters)} : {code}",
                        GalriVo.Core.Logs.LogType.Error);
                    return null; // can't read file correctly
                }

                ///On va chercher les paramètres de tesselation (Linraire / angulaire) dans les paramètres utilisateur
                double linearTolerance = 10;
                // These defaults of 10 are kept only when no tolerances provider is available.
                double angularTolerance = 10;

                // The provider comes from the application context, so the tessellation follows the
                // user's visualisation tolerances.
                ITolerancesProvider tolerancessetting = GalriVo.Base.Context.ApplicationContext.Current.DefaultTolerancesService.GetTolerancesProvider();
                if (tolerancessetting != null)
                {
                    // The user's linear tolerance is scaled by 0.001, so 0.5 becomes 0.0005. The
                    // angle is converted to degrees because the kernel takes degrees.
                    linearTolerance = tolerancessetting.VisualizationLinearTolerance * 0.001;
                    angularTolerance = Angle.RadiansToDegrees(tolerancessetting.VisualizationAngularTolerance);
                }

                // The defaults read above are overwritten. Only their retrieval must succeed,
                // otherwise the load is abandoned.
                sag = linearTolerance;
                // Both length limits are set to 0, both sag values take the linear tolerance and
                // both angles take the angular tolerance.
                length = 0;
                angle = angularTolerance;
                curve_sag = linearTolerance;
                curve_length = 0;
                curve_angle = angularTolerance;
                fine_tesselator = false;
                // Float data is requested for vertices, normals and parameters;
                // ImportShellFacesWithVisualization later views these buffers as Float3 and Float2
                // spans, which depends on this choice.
                vertex_data_type = CT_TESS_DATA_TYPE.CT_TESS_FLOAT;
                normal_data_type = CT_TESS_DATA_TYPE.CT_TESS_FLOAT;
                param_data_type = CT_TESS_DATA_TYPE.CT_TESS_FLOAT;
                code = NativeMethods.kio_change_tesselation_parameters(sag, length, angle, curve_sag, curve_length, curve_angle,
                                fine_tesselator, vertex_data_type, normal_data_type, param_data_type);
                if (code != CT_IO_ERROR.IO_OK)
                {
                    LogHelper.Log(nameof(CoreTechReader), $"{nameof(LoadFile)}.{nameof(NativeMethods.kio_change_tesselation_parameters)} : {code}",
                        GalriVo.Core.Logs.LogType.Error);

                    return null; // can't read file correctly
                }

                // load file
                CT_STR file_full_path = new CT_STR(inFilePath);
                ulong pRootObject = 0;
                // Exact geometry and tessellation are both loaded, preferring exact geometry where
                // both exist; attributes are read so that names, colours and layer ids can be
                // queried later.
                CT_LOAD_FLAGS flags = CT_LOAD_FLAGS.CT_LOAD_FLAG_USE_READ_TOPOLOGY |
                                      CT_LOAD_FLAGS.CT_LOAD_FLAG_ISOLATED_FACES |
                                      CT_LOAD_FLAGS.CT_LOAD_FLAG_ISOLATED_SURFACES |
                                      CT_LOAD_FLAGS.CT_LOAD_FLAGS_LOAD_EXTERNAL_REF |
                                      CT_LOAD_FLAGS.CT_LOAD_FLAGS_EXACT_GEOM |
                                      CT_LOAD_FLAGS.CT_LOAD_FLAGS_TESSELATION |
                                      CT_LOAD_FLAGS.CT_LOAD_FLAGS_IF_BOTH_PREFER_EXACT |
                                      CT_LOAD_FLAGS.CT_LOAD_FLAGS_READ_ATTRIBUTES |
                                      CT_LOAD_FLAGS.CT_LOAD_FLAGS_REMOVE_EMPTY_COMPONENTS |
                                      CT_LOAD_FLAGS.CT_LOAD_FLAGS_KEEP_ORIGINAL_DATA;
                // Configuration 0 is loaded and no extra search paths are given for external
                // references.
                int configuration = 0;
                CT_STR externalPaths = new CT_STR("");
                // Wall-clock timing around the load, reported in the profiling log below.
                DateTime start_load = System.DateTime.Now;
                code = NativeMethods.kio_load_file(file_full_path, ref pRootObject, flags, configuration, externalPaths);
                var load_duration = System.DateTime.Now - start_load;

                // A failed load returns null without a log entry, unlike the tessellation failures
                // above.
                if (code != CT_IO_ERROR.IO_OK)
                {
                    return null;
                }

                if (inProgress != null)
                {
                    var helper_progress = GalriVo.Base.Context.ApplicationContext.Current.FindHelper<IProgressHelper>();
                    if (helper_progress != null)
                        helper_progress.Progress(Resources.CoreTechReader_Progress_ConvertingFile, new ProgressValue(0));
                }

                /// Conversion du fichier CoreTech en Body
                code = NativeMethods.kio_ask_main_object(ref pRootObject);

                // Conversion timing starts after the main object has been asked again.
                DateTime start_convert = System.DateTime.Now;
                ///Conversion en topoly , edge visu mode = 3D
                CT_CONVERT_TOPOLOGY topology = new CT_CONVERT_TOPOLOGY();
                // Init sets the defaults first, so the edge policy set after it is the only field
                // changed from them.
                topology.Init();
                topology.edge_policy = CT_EDGE_POLICY.ONLY_3D;

                CT_CONVERT_TESSELLATION tessellation = new CT_CONVERT_TESSELLATION();
                tessellation.Init();
                // The object initialiser replaces whatever Init placed in parameters; only sag,
                // length and angle are given, taken from the values sent to the kernel above.
                tessellation.parameters = new CT_TESSELLATION_PARAMETERS
                {
                    sag_in_mm = sag,
                    length_in_mm = length,
                    angle_in_degree = angle,
                };

                CT_CONVERT_PMI pmi = new CT_CONVERT_PMI();
                pmi.Init();
                // PMI data is not kept by the conversion.
                pmi.keep = false;

                CT_CONVERT_OPTIONS options = new CT_CONVERT_OPTIONS();
                options.Init();
                options.topology = topology;
                options.tessellation = tessellation;
                options.pmi = pmi;
                // The conversion works on the main object with these options; its status does not
                // stop the import.
                code = NativeMethods.kio_convert(ref options, pRootObject);

                var convert_duration = System.DateTime.Now - start_convert;

                if (inProgress != null)
                {
                    var helper_progress = GalriVo.Base.Context.ApplicationContext.Current.FindHelper<IProgressHelper>();
                    if (helper_progress != null)
                        helper_progress.Progress("Import du fichier...", new ProgressValue(0));
                }

                // Import timing covers the whole tree walk below.
                var start_import = System.DateTime.Now;

                // get root object
                code = NativeMethods.kio_ask_main_object(ref pRootObject);

                // get root occurrence
                ulong root_occurrence = 0;
                // The root component's root occurrence is the starting node of the GalriVo tree.
                code = NativeMethods.kio_component_ask_root_occurrence(pRootObject, ref root_occurrence);
                // Import starts from the root occurrence rather than from the main object.
                pRootObject = root_occurrence;

                // import content
                Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written
                    = new Dictionary<ulong, GalriVo.Base.Editables.IReferenceable>();

                // Shared by the whole load so that each layer id becomes one Layer item, whatever
                // object first refers to it.
                Dictionary<int, Layer> layerbyId = new Dictionary<int, Layer>();

                // Lets instances of one component under one parent share a single
                // AssemblyOccurrence; it lives only for this load.
                Dictionary<OccurrenceAndParent, AssemblyOccurrence> assemblyOccurrenceByComponentId
                    = new Dictionary<OccurrenceAndParent, AssemblyOccurrence>();


                // A fresh file and root assembly are built per load, named after the file name
                // without its folder.
                var file = new CoreTechFile();
                var root_assembly = new ImportedFileAssembly(inFilePath);
                root_assembly.SetUserNameRaw(System.IO.Path.GetFileName(inFilePath));
                // The root assembly is added before the import, so it is the first item in the
                // file.
                file.Items.Add(root_assembly);
                // The root has parent id 0 and no inherited colour.
                ImportOccurrence2(root_occurrence, root_assembly, 0, file, null, already_written, layerbyId, assemblyOccurrenceByComponentId);

                var import_duration = System.DateTime.Now - start_import;

                string profiling = string.Empty;

                // Durations are logged as minutes.seconds.milliseconds, so 1 min 5 s 42 ms prints
                // as 1.5.042.
                if (load_duration.Minutes > 0)
                    profiling = $"kio_load_file {load_duration.Minutes}.{load_duration.Seconds}.{load_duration.Milliseconds.ToString().PadLeft(3, '0')}";
                else
                    profiling = $"kio_load_file {load_duration.Seconds}.{load_duration.Milliseconds.ToString().PadLeft(3, '0')}";
                LogHelper.Log(nameof(CoreTechReader), profiling, GalriVo.Core.Logs.LogType.Info);


                // Same minutes.seconds.milliseconds format as the load timing above.
                if (convert_duration.Minutes > 0)
                    profiling = $"kio_convert {convert_duration.Minutes}.{convert_duration.Seconds}.{convert_duration.Milliseconds.ToString().PadLeft(3, '0')}";
                else
                    profiling = $"kio_convert {convert_duration.Seconds}.{convert_duration.Milliseconds.ToString().PadLeft(3, '0')}";
                LogHelper.Log(nameof(CoreTechReader), profiling, GalriVo.Core.Logs.LogType.Info);

                // The import timing uses the same format.
                if (import_duration.Minutes > 0)
                    profiling = $"import {import_duration.Minutes}.{import_duration.Seconds}.{import_duration.Milliseconds.ToString().PadLeft(3, '0')}";
                else
                    profiling = $"import {import_duration.Seconds}.{import_duration.Milliseconds.ToString().PadLeft(3, '0')}";
                LogHelper.Log(nameof(CoreTechReader), profiling, GalriVo.Core.Logs.LogType.Info);

                return file;
            }
            finally
            {
                // Cleared even when the load throws, so a late kernel callback finds null and
                // reports nothing.
                s_progressHandler = null;
            }
        }

        /// <summary>
        /// Key pairing two kernel ids; in ImportOccurrence2 OccurrenceId holds the component id and
        /// ParentId the id of the enclosing component, 0 at the root, so one component under two
        /// different parents gets two occurrence nodes.
        /// </summary>
        private struct OccurrenceAndParent : IEquatable<OccurrenceAndParent>
        {
            public readonly ulong OccurrenceId;
            public readonly ulong ParentId;

            public OccurrenceAndParent(ulong inOccurrenceId, ulong inParentId)
            {
                this.OccurrenceId = inOccurrenceId;
                this.ParentId = inParentId;
            }

            #region IEquatable implementation

            /// <summary>
            /// Dictionary lookups use this through IEquatable, so both ids must match for a key to
            /// be found.
            /// </summary>
            public bool Equals(OccurrenceAndParent other)
            {
                return this.OccurrenceId == other.OccurrenceId && this.ParentId == other.ParentId;
            }

            #endregion

            #region Object overrides

            /// <summary>
            /// For example, ids 5 and 3 hash to 6, as do 6 and 0; both pairs land in one bucket and
            /// Equals tells them apart.
            /// </summary>
            public override int GetHashCode()
            {
                // The hash folds both 64-bit ids into an int. Equal keys always hash the same, and
                // collisions are resolved by Equals.
                return (int)(this.OccurrenceId ^ this.ParentId);
            }

            #endregion
        }

        /// <summary>
        /// Imports one occurrence under inParent: reads the instance placement and colour, reuses
        /// or creates an AssemblyOccurrence that holds one transform per instance, imports the
        /// component through ImportComponent2, and then links the component as the occurrence's
        /// source or, with no instance, straight into inParent. inColor is the colour passed down
        /// from above, null when there is none.
        /// </summary>
        private static void ImportOccurrence2(ulong inObjectId,
            AssembliesAssembly inParent, ulong inParentId,
            CoreTechFile inFile, Base.Geometry.Color inColor,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            Dictionary<int, Layer> inLayerById,
            Dictionary<OccurrenceAndParent, AssemblyOccurrence> assemblyOccurrenceByComponentId)
        {
            ulong pInstance = 0;
            CT_IO_ERROR CTError = NativeMethods.kio_occurrence_ask_instance(inObjectId, ref pInstance);

            var transfo = Frame.OXYZ;
            var color = inColor;

            // An instance id of 0 means there is no placement of its own. The identity frame is
            // used, no occurrence node is made, and the component is added directly to the parent.
            if (pInstance > 0)
            {
                if (color == null)
                {
                    // An inherited colour wins. The instance's colour is read only when nothing
                    // was passed down.
                    NativeMethods.AskColor(pInstance, out color);
                }

                double[] cMatrix = new double[16];
                // CT_MATRIX_ALL asks for the full instance matrix, which is unpacked with the same
                // layout as in ImportOccurrence.
                CTError = NativeMethods.kio_instance_ask_matrix(pInstance, cMatrix, CT_MATRIX_TYPE.CT_MATRIX_ALL);

                var AxeX = new UnitVector(cMatrix[0], cMatrix[1], cMatrix[2]);
                var AxeY = new UnitVector(cMatrix[4], cMatrix[5], cMatrix[6]);
                var AxeZ = new UnitVector(cMatrix[8], cMatrix[9], cMatrix[10]);
                var ptO = new Point(cMatrix[12], cMatrix[13], cMatrix[14]);
                // Entries 3, 7, 11 and 15 of the matrix are not read.
                transfo = new Frame(ptO, AxeX, AxeY, AxeZ);
            }

            ulong component_id = 0;
            // Without a component there is nothing to import, so the occurrence is dropped,
            // including any placement already read.
            if (NativeMethods.kio_occurrence_ask_component(inObjectId,
                        ref component_id) != CT_IO_ERROR.IO_OK)
            {
                return;
            }


            AssemblyOccurrence occurrence = null;

            var instanceName = string.Empty;
            if (pInstance > 0)
            {
                // The instance's name labels the transform, so each placement of a shared
                // component keeps its own name.
                instanceName = NativeMethods.AskObjectName(pInstance);
                // The transform maps the identity frame onto the instance frame read above.
                var itemdefinedTransformation = new ItemDefinedTransformation(
                   new BasicFrameRef(Frame.OXYZ),
                   new BasicFrameRef(transfo));
                itemdefinedTransformation.SetUserNameRaw(instanceName);

                // The same component under the same parent reuses one occurrence node and only
                // gains another transform, so repeated instances share a single definition.
                if (assemblyOccurrenceByComponentId.TryGetValue(new OccurrenceAndParent(component_id, inParentId), out occurrence))
                {
                    // The key is the parent's id, but the stored occurrence must also hang under
                    // this very parent assembly before it is reused.
                    if (occurrence.Parent == inParent)
                    {
                        occurrence.AddTransfoRaw(itemdefinedTransformation);
                        return;
                    }
                }

                occurrence = new AssemblyOccurrence();

                // The new occurrence is attached to the parent and listed in the file before its
                // component is imported.
                inParent.AddAssemblyRaw(occurrence);
                inFile.Items.Add(occurrence);

                occurrence.AddTransfoRaw(itemdefinedTransformation);

                // This key is added only after the lookup above missed or found a different
                // parent. In the second case Add throws, because the key already exists.
                assemblyOccurrenceByComponentId.Add(new OccurrenceAndParent(component_id, inParentId), occurrence);
            }//else pas de nouvelle transfo car la composante contient déjà son repère.


            ///Recuperation des drapeaux de modifications de l'occurence.
            CT_MODIFIERS modifiers = new CT_MODIFIERS();
            // The modifiers are read per occurrence and passed by ref to ImportComponent2, where
            // they can replace bodies. The colour forwarded there is the resolved colour only when
            // there is an instance; without one null is passed, so a colour inherited from above
            // is not used for this component.
            NativeMethods.kio_occurrence_ask_modifiers(inObjectId, ref modifiers);

            ///Importation de la composante.
            var componentAssembly = ImportComponent2(
                inObjectId, component_id, ref modifiers, inFile,
                ((pInstance > 0) && (color != null) ? color : null),
                already_written, inLayerById, assemblyOccurrenceByComponentId);

            // occurrence is non-null only when the occurrence has an instance, whether it was
            // created or reused.
            if (occurrence != null)
            {
                occurrence.SetSourceRaw(componentAssembly);
                // The occurrence's display name is built from the component's name.
                occurrence.SetUserNameRaw("Exemplaires de '" + componentAssembly.UserName + "'");
                // The component is reached through the occurrence, so it is flagged as a ghost
                // rather than shown as its own item.
                componentAssembly.SetIsGhostRaw(true);
            }
            else
            {
                // Because ImportComponent2 returns the cached assembly for a repeated component
                // id, the same assembly can be attached under more than one parent this way.
                inParent.AddAssemblyRaw(componentAssembly);
            }
        }

        /// <summary>
        /// Returns the AssembliesAssembly for a component, building it on first use: name,
        /// visibility, layers and colour, then each object of the component by type, then the
        /// occurrence's sub-occurrences through ImportOccurrence2. The modifiers belong to the
        /// occurrence that led here.
        /// </summary>
        private static GalriVo.Geometry.Assemblies.AssembliesAssembly ImportComponent2(ulong inObjectId,
            ulong inComponentId,
            ref CT_MODIFIERS inModifiers, CoreTechFile inFile, Base.Geometry.Color inInstanceColor,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            Dictionary<int, Layer> inLayerById,
            Dictionary<OccurrenceAndParent, AssemblyOccurrence> assemblyOccurrenceByComponentId)
        {
            GalriVo.Base.Editables.IReferenceable referenceable;
            // Components are cached by id, so every occurrence of one component returns the same
            // assembly.
            if (already_written.TryGetValue(inComponentId, out referenceable))
                return referenceable as GalriVo.Geometry.Assemblies.AssembliesAssembly;

            var componentAssembly = new GalriVo.Geometry.Assemblies.AssembliesAssembly();
            componentAssembly.SetUserNameRaw(NativeMethods.AskObjectName(inComponentId));
            componentAssembly.SetIsVisibleRaw(NativeMethods.kio_object_is_visible(inComponentId));

            // Layers are read from inObjectId, the occurrence, while the name and visibility come
            // from the component id.
            AskLayers(inObjectId, componentAssembly, inFile, inLayerById);


            inFile.Items.Add(componentAssembly);
            // The assembly is cached before its children are imported, so a nested occurrence of
            // the same component finds it instead of importing it again.
            already_written.Add(inComponentId, componentAssembly);

            // An instance colour from the caller wins; the component's own colour is asked only
            // when none was passed.
            var componentColor = inInstanceColor;
            if (componentColor == null)
            {
                NativeMethods.AskColor(inComponentId, out componentColor);
            }

            CT_LIST_IO sub_objects = new CT_LIST_IO();
            // Objects are listed from the component id, and the occurrence's modifiers are applied
            // to that list before it is walked.
            if (NativeMethods.kio_component_ask_objects(inComponentId,
                sub_objects) == CT_IO_ERROR.IO_OK)
            {
                // The occurrence's modifiers may replace bodies in the object list before it is
                // iterated.
                NativeMethods.kio_occurrence_replace_bodies(ref inModifiers, sub_objects);
                // The loop ends at the first id that is not above 0.
                sub_objects.IteratorInitialize();
                ulong pSubObjectId = 0;
                while ((pSubObjectId = sub_objects.IteratorIter()) > 0)
                {
                    CT_OBJECT_TYPE objecttype = CT_OBJECT_TYPE.CT_OBJECT_NO_TYPE;
                    NativeMethods.kio_object_ask_type(pSubObjectId, ref objecttype);
                    // Dispatch is on the exact kernel type; HGEOMSET objects share the solid path,
                    // and any type not listed goes to ImportObject2.
                    switch (objecttype)
                    {
                        case CT_OBJECT_TYPE.CT_SOLID_TYPE:
                        case CT_OBJECT_TYPE.CT_HGEOMSET_TYPE:
                            {
                                // Solids and HGEOMSET objects receive the component's resolved
                                // colour.
                                ImportSolid2(pSubObjectId, ref inModifiers, inFile, componentAssembly, componentColor, already_written);
                                break;
                            }
                        case CT_OBJECT_TYPE.CT_GEOMSET_TYPE:
                            {
                                ImportGeomSet2(pSubObjectId, ref inModifiers, inFile, componentAssembly, already_written);
                                break;
                            }
                        case CT_OBJECT_TYPE.CT_BODY_TYPE:
                            {
                                // A body already imported elsewhere comes back from the cache and
                                // is attached again to this component.
                                var shapesAssembly = ImportBody2(pSubObjectId, ref inModifiers, inFile, componentColor, componentAssembly, already_written, inLayerById);
                                // A body that yields no assembly is skipped without being
                                // attached.
                                if (shapesAssembly == null)
                                    continue;
                                componentAssembly.AddAssemblyRaw(shapesAssembly);
                                break;
                            }
                        default:
                            {
                                ImportObject2(pSubObjectId, ref inModifiers, inFile, componentAssembly, componentColor, already_written);
                                break;
                            }
                    }
                }
            }

            // Sub-occurrences are asked of inObjectId, the occurrence, not of the component id.
            CT_LIST_IO sub_occurrences = new CT_LIST_IO();
            if (NativeMethods.kio_occurrence_ask_sub_occurrences(inObjectId,
                     sub_occurrences) == CT_IO_ERROR.IO_OK)
            {
                sub_occurrences.IteratorInitialize();

                // The loop value is discarded and IteratorAskCurrent gives the current id.
                // componentColor is passed down as the inherited colour, and since
                // ImportOccurrence2 prefers an inherited colour to an instance's own, it overrides
                // the colours of nested instances.
                while (sub_occurrences.IteratorIter() > 0)
                {
                    // The component id is passed as the parent id, which forms the key for
                    // occurrence reuse one level down.
                    ImportOccurrence2(sub_occurrences.IteratorAskCurrent(),
                        componentAssembly, inComponentId, inFile,
                        componentColor,
                        already_written, inLayerById, assemblyOccurrenceByComponentId);
                }
            }

            // The cached assembly from the first import is returned for every later occurrence of
            // the same component.
            return componentAssembly;
        }

        /// <summary>
        /// Visits each node of a solid by index and hands it to ImportBranch2 with recursive set to
        /// false; a node whose lookup fails is skipped.
        /// </summary>
        private static void ImportSolid2(ulong inObjectId, ref CT_MODIFIERS inModifiers, CoreTechFile inFile,
            AssembliesAssembly inParentAssembly, GalriVo.Base.Geometry.Color inColor,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written)
        {
            // A count of 0 or less runs no iterations.
            int nb_shape_descriptor = NativeMethods.kio_solid_ask_node_count(inObjectId);
            for (int ui = 0; ui < nb_shape_descriptor; ui++)
            {
                ulong pShapeDescriptorId = 0;
                if (NativeMethods.kio_solid_ask_ith_node(inObjectId, ui, ref pShapeDescriptorId) != CT_IO_ERROR.IO_OK)
                    continue;

                ImportBranch2(pShapeDescriptorId, ref inModifiers, inFile, inParentAssembly, inColor, already_written, false);
            }
        }

        private static void ImportGeomSet2(ulong inObjectId, ref CT_MODIFIERS inModifiers, CoreTechFile inFile,
            AssembliesAssembly inParentAssembly,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written)
        {
            ///Exemple : Un webloc dans l'arborescence des pièces : il contient des plans ...
            ///Pour l'instant on n'est pas intéressé par ces éléments.
        }

        /// <summary>
        /// Forwards to ImportBody; the modifiers are accepted here but not passed on.
        /// </summary>
        private static GalriVo.Geometry.Assemblies.ShapesAssembly ImportBody2(ulong inObjectId,
            ref CT_MODIFIERS inModifiers, CoreTechFile inFile, GalriVo.Base.Geometry.Color inColor,
            AssembliesAssembly inComponentAssembly,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            Dictionary<int, Layer> inLayerById)
        {
            return ImportBody(inObjectId, inFile, inColor, inComponentAssembly, already_written, inLayerById);
        }

        /// <summary>
        /// When recursive is true, walks the nodes of a branch, sending sub-branches back here and
        /// any other node to ImportObject2.
        /// </summary>
        private static void ImportBranch2(ulong inObjectId, ref CT_MODIFIERS inModifiers, CoreTechFile inFile,
            AssembliesAssembly inParentAssembly, GalriVo.Base.Geometry.Color inColor,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            bool recursive)
        {

            // Nested branches are visited with recursive false, so the descent goes at most one
            // level.
            if (recursive)
            {
                CT_LIST_IO nodes = new CT_LIST_IO();
                NativeMethods.kio_hbranch_ask_nodes(inObjectId, nodes, false);

                nodes.IteratorInitialize();
                while (nodes.IteratorIter() > 0)
                {
                    ulong pNode = nodes.IteratorAskCurrent();
                    if (NativeMethods.kio_object_isa(pNode, CT_OBJECT_TYPE.CT_HBRANCH_TYPE))
                    {
                        ImportBranch2(pNode, ref inModifiers, inFile, inParentAssembly, inColor, already_written, false);
                    }
                    else
                    {
                        ImportObject2(pNode, ref inModifiers, inFile, inParentAssembly, inColor, already_written);
                    }
                }
            }
        }

        private static void ImportObject2(ulong inObjectId, ref CT_MODIFIERS inModifiers, CoreTechFile inFile,
            AssembliesAssembly inParentAssembly, Base.Geometry.Color inColor,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written)
        {
        }

        /// <summary>
        /// Dispatches an object id by kind: the kernel type is first folded to the component, curve
        /// or PMI base type, then occurrences, components and bodies are imported and every other
        /// kind falls through the switch. Returns true for any non-zero id, whatever the import
        /// did.
        /// </summary>
        private bool ImportObject(ulong inObjectId, CoreTechFile inFile, AssembliesAssembly inParentAssembly,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written, Dictionary<int, Layer> inLayerById)
        {
            if (inObjectId == 0)
                return false;

            CT_OBJECT_TYPE objType = CT_OBJECT_TYPE.CT_OBJECT_NO_TYPE;
            CT_IO_ERROR error = NativeMethods.kio_object_ask_type(inObjectId, ref objType);

            // The subtype tests run in this order, so a type that belongs to more than one base
            // takes the first match.
            if (NativeMethods.kio_object_isa_subtype(objType, CT_OBJECT_TYPE.CT_COMPONENT_TYPE))
                objType = CT_OBJECT_TYPE.CT_COMPONENT_TYPE;
            else if (NativeMethods.kio_object_isa_subtype(objType, CT_OBJECT_TYPE.CT_CURVE_TYPE))
                objType = CT_OBJECT_TYPE.CT_CURVE_TYPE;
            else if (NativeMethods.kio_object_isa_subtype(objType, CT_OBJECT_TYPE.CT_PMI_TYPE))
                objType = CT_OBJECT_TYPE.CT_PMI_TYPE;

            switch (objType)
            {
                case CT_OBJECT_TYPE.CT_OCCURRENCE_TYPE:
                    ImportOccurrence(inObjectId, inFile, inParentAssembly, already_written, inLayerById);
                    break;
                case CT_OBJECT_TYPE.CT_COMPONENT_TYPE:
                    ImportComponent(inObjectId, inFile, inParentAssembly, already_written, inLayerById);
                    break;
                case CT_OBJECT_TYPE.CT_BODY_TYPE:
                    {
                        ///Les PMI , points , lignes , courbes , sont des body.
                        var sa = ImportBody(inObjectId, inFile, null, inParentAssembly, already_written, inLayerById);
                        if (sa != null)
                        {
                            inParentAssembly.AddAssemblyRaw(sa);
                        }
                        break;
                    }
            }

            return true;
        }

        /// <summary>
        /// Imports every id of the list through ImportObject, in list order and into the same
        /// parent assembly; the per-object results are ignored.
        /// </summary>
        private void ImportMultipleObjects(CT_LIST_IO objects, CoreTechFile inFile,
            AssembliesAssembly inParentAssembly,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written, Dictionary<int, Layer> inLayerById)
        {
            objects.IteratorInitialize();
            while (objects.IteratorIter() > 0)
            {
                ImportObject(objects.IteratorAskCurrent(), inFile, inParentAssembly, already_written, inLayerById);
            }
        }

        /// <summary>
        /// Converts a kernel curve into a GalriVo curve, reusing the cache by id. outIsReversed
        /// always reports the kernel's sense flag and the curve is never reversed here; callers
        /// decide. Returns false for id 0, a non-curve, or a first attempt that built nothing; a
        /// cached failure returns true with a null curve.
        /// </summary>
        private static bool ImportCurve(ulong inCurveId, CoreTechFile inFile, Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            out GalriVo.Geometry.Curves.Curve outCurve, out bool outIsReversed)
        {
            outCurve = null;
            outIsReversed = false;

            if (inCurveId == 0)
                return false;

            if (!NativeMethods.kio_object_isa(inCurveId, CT_OBJECT_TYPE.CT_CURVE_TYPE))
                return false;

            CT_CURVE curve_parameters = new CT_CURVE();
            // The generic parameters are read before the cache check, so outIsReversed is filled
            // even when the curve comes from the cache.
            CT_IO_ERROR code = NativeMethods.kio_curve_ask_parameters(inCurveId, ref curve_parameters);

            outIsReversed = curve_parameters.sense == CT_ORIENTATION.CT_REVERSE;

            IReferenceable referenceable;
            if (already_written.TryGetValue(inCurveId, out referenceable))
            {
                outCurve = referenceable as GalriVo.Geometry.Curves.Curve;
                return true;
            }
            CT_OBJECT_TYPE type = CT_OBJECT_TYPE.CT_OBJECT_NO_TYPE;
            // The exact type picks the conversion; analytic kinds keep their exact form while the
            // SP kinds are sampled.
            code = NativeMethods.kio_object_ask_type(inCurveId, ref type);
            switch (type)
            {
                // linear
                case CT_OBJECT_TYPE.CT_LINE_TYPE:
                    {
                        CT_COORDINATE coordinate = new CT_COORDINATE();
                        CT_VECTOR vector = new CT_VECTOR();
                        double start_t = 0;
                        double end_t = 0;
                        code = NativeMethods.kio_line_ask_parameters(inCurveId,
                                                    ref coordinate, ref vector, ref start_t, ref end_t);
                        var origin = new Point(coordinate.x, coordinate.y, coordinate.z);
                        var direction = new UnitVector(vector.x, vector.y, vector.z);
                        // The origin is moved to the start parameter and the vector spans start to
                        // end. For example, origin (0,0,0), direction x, start 2 and end 5 give a
                        // segment from (2,0,0) with vector (3,0,0).
                        if (start_t != 0)
                            origin += start_t * direction;
                        var origin_ref = new BasicPointRef(origin);
                        var magnitude_ref = new BasicVectorRef((end_t - start_t) * direction);
                        outCurve = new ByPointAndVectorLineCurve(origin_ref, magnitude_ref);
                        break;
                    }
                // circular
                case CT_OBJECT_TYPE.CT_CIRCLE_TYPE:
                    {
                        CT_COORDINATE center = new CT_COORDINATE();
                        CT_VECTOR axis = new CT_VECTOR();
                        double radius = 0;
                        CT_VECTOR x_direction = new CT_VECTOR();
                        double start_t, end_t;
                        start_t = 0.0;
                        end_t = 0.0;
                        code = NativeMethods.kio_circle_ask_parameters(inCurveId, ref center, ref axis,
                                                ref radius, ref x_direction, ref start_t, ref end_t);

                        // The circle's axis becomes the frame's Z and x_direction its X, through
                        // the three-vector CreateFrame.
                        var frame = CreateFrame(ref center, ref axis, ref x_direction);
                        outCurve = new CircleCurve(new BasicFrameRef(frame), radius);
                        // The range keeps the kernel's start and end parameters, so a partial arc
                        // stays partial.
                        outCurve.SetRangeRaw(new GalriVo.Geometry.Range1D(start_t, end_t));

                        break;
                    }
                case CT_OBJECT_TYPE.CT_ELLIPSE_TYPE:
                    {
                        CT_COORDINATE center = new CT_COORDINATE();
                        CT_VECTOR axis = new CT_VECTOR();
                        double major_axis = 0;
                        double minor_axis = 0;
                        CT_VECTOR x_direction = new CT_VECTOR();
                        double start_t, end_t;
                        start_t = 0.0;
                        end_t = 0.0;
                        code = NativeMethods.kio_ellipse_ask_parameters(inCurveId,
                                ref center, ref axis, ref major_axis, ref minor_axis,
                                ref x_direction, ref start_t, ref end_t);

                        var frame = CreateFrame(ref center, ref axis, ref x_direction);
                        // The ellipse uses the same frame construction as the circle, with the
                        // major and minor values passed in that order.
                        outCurve = new EllipseCurve(new BasicFrameRef(frame), major_axis, minor_axis);
                        outCurve.SetRangeRaw(new GalriVo.Geometry.Range1D(start_t, end_t));
                        break;
                    }
                case CT_OBJECT_TYPE.CT_C_NURBS_TYPE:
                    CT_NURBS curve_data_parameters = new CT_NURBS();
                    code = NativeMethods.kio_cnurbs_ask_parameters(inCurveId, ref curve_data_parameters);
                    // Knot values and their multiplicities come as separate arrays and are passed
                    // to CreateBSpline that way.
                    var knots = curve_data_parameters.knot_val.ToSpan();
                    var multiplicities = curve_data_parameters.knot_mul.ToSpan();
                    var weights = curve_data_parameters.weights.ToSpan();
                    // The kernel gives the order while the B-spline takes a degree, so a cubic of
                    // order 4 has degree 3.
                    var galriVoBspline = NativeMethods.CreateBSpline(knots, multiplicities, curve_data_parameters.order - 1, curve_parameters.is_periodic);
                    var pole2s = curve_data_parameters.ctrl_hull.ToSpan();
                    var pole_refs = new List<PointRef>(pole2s.Length);
                    for (int k = 0; k < pole2s.Length; ++k)
                    {
                        ref var pole = ref pole2s[k];
                        pole_refs.Add(new BasicPointRef(pole.x, pole.y, pole.z));
                    }

                    // weights2 stays null when the kernel gives no weights, which selects the
                    // constructor without weights both here and in the fallback below.
                    List<double> weights2 = null;
                    BSplineCurve bSplineCurve;
                    if (weights.Length > 0)
                    {
                        weights2 = new List<double>(weights.Length);
                        for (int k = 0; k < weights.Length; ++k)
                        {
                            weights2.Add(weights[k]);
                        }
                        bSplineCurve = new BSplineCurve(galriVoBspline, pole_refs, weights2);
                    }
                    else
                    {
                        bSplineCurve = new BSplineCurve(galriVoBspline, pole_refs);
                    }
                    try
                    {
                        if (bSplineCurve.Bs.IsPeriodic)
                        {
                            // The periodic flag is cleared first so that MakePeriodicRaw rebuilds
                            // the curve in periodic form. If it throws, the curve is rebuilt from
                            // the same knots, poles and weights.
                            bSplineCurve.Bs.SetIsPeriodicRaw(false);
                            bSplineCurve.MakePeriodicRaw();
                        }

                    }
                    catch (Exception ex)
                    {
                        LogHelper.Log(nameof(BSplineCurve), $"{nameof(BSplineCurve.MakePeriodicRaw)} : {ex}",
                            GalriVo.Core.Logs.LogType.Error);

                        if (weights2 != null)
                            bSplineCurve = new BSplineCurve(galriVoBspline, pole_refs, weights2);
                        else
                            bSplineCurve = new BSplineCurve(galriVoBspline, pole_refs);
                    }

                    outCurve = bSplineCurve;
                    break;
                case CT_OBJECT_TYPE.CT_POLYLINE_TYPE:
                    {
                        CT_POLYLINE_PARAM line_parameters = new CT_POLYLINE_PARAM();
                        code = NativeMethods.kio_polyline_ask_parameters(inCurveId, ref line_parameters);
                        // Points come from the polyline's own parameters, whose sense flag decides
                        // the order they are copied in.
                        var points = line_parameters.points.ToSpan();
                        var list_point = new List<Point>(points.Length);
                        // Reversed polylines are stored with their points in reverse order instead
                        // of carrying a sense flag.
                        if (line_parameters.sense == CT_ORIENTATION.CT_REVERSE)
                        {
                            for (int i = points.Length - 1; i >= 0; --i)
                            {
                                ref var pt = ref points[i];
                                list_point.Add(new Point(pt.x, pt.y, pt.z));
                            }
                        }
                        else
                        {
                            for (int i = 0; i < points.Length; ++i)
                            {
                                ref var pt = ref points[i];
                                list_point.Add(new Point(pt.x, pt.y, pt.z));
                            }
                        }
                        // Closure comes from the generic curve parameters, while points and range
                        // come from the polyline parameters.
                        outCurve = new GalriVo.Geometry.Curves.PolylineCurve(list_point, curve_parameters.is_close);
                        // The polyline keeps the kernel's start and end parameters as its range.
                        outCurve.SetRangeRaw(new GalriVo.Geometry.Range1D(line_parameters.start_t, line_parameters.end_t));

                        break;
                    }
                case CT_OBJECT_TYPE.CT_SP_LINE_TYPE:
                    {
                        // These curve types are replaced by a tessellated polyline over the
                        // curve's own parameter range.
                        double umin = curve_parameters.start_t;
                        double umax = curve_parameters.end_t;

                        CT_ARRAY_CT_COORDINATE tesselation = new CT_ARRAY_CT_COORDINATE();
                        // Sample points come from the kernel's tessellation between start_t and
                        // end_t; unlike the plain polyline case, no range is set on the result.
                        code = NativeMethods.kio_curve_compute_tessellation(inCurveId, umin, umax, ref tesselation);
                        var points = tesselation.ToSpan();
                        var list_point = new List<Point>(points.Length);
                        for (int i = 0; i < points.Length; ++i)
                        {
                            ref var pt = ref points[i];
                            list_point.Add(new Point(pt.x, pt.y, pt.z));
                        }
                        outCurve = new PolylineCurve(list_point, curve_parameters.is_close);

                        break;
                    }
                // Same tessellated fallback as the SP line case.
                case CT_OBJECT_TYPE.CT_SP_CIRCLE_TYPE:
                    {
                        double umin = curve_parameters.start_t;
                        double umax = curve_parameters.end_t;
                        CT_ARRAY_CT_COORDINATE tesselation = new CT_ARRAY_CT_COORDINATE();
                        code = NativeMethods.kio_curve_compute_tessellation(inCurveId, umin, umax, ref tesselation);
                        var points = tesselation.ToSpan();
                        var list_point = new List<Point>(points.Length);
                        for (int i = 0; i < points.Length; ++i)
                        {
                            ref var pt = ref points[i];
                            list_point.Add(new Point(pt.x, pt.y, pt.z));
                        }
                        outCurve = new PolylineCurve(list_point, curve_parameters.is_close);

                        break;
                    }
                // Same tessellated fallback again, here for SP NURBS curves.
                case CT_OBJECT_TYPE.CT_SP_NURBS_TYPE:
                    {
                        double umin = curve_parameters.start_t;
                        double umax = curve_parameters.end_t;
                        CT_ARRAY_CT_COORDINATE tesselation = new CT_ARRAY_CT_COORDINATE();
                        code = NativeMethods.kio_curve_compute_tessellation(inCurveId, umin, umax, ref tesselation);
                        var points = tesselation.ToSpan();
                        var list_point = new List<Point>(points.Length);
                        for (int i = 0; i < points.Length; ++i)
                        {
                            ref var pt = ref points[i];
                            list_point.Add(new Point(pt.x, pt.y, pt.z));
                        }
                        outCurve = new PolylineCurve(list_point, curve_parameters.is_close);
                        break;
                    }
                default:
                    // An unhandled type leaves outCurve null, which is cached below like any other
                    // failure.
                    LogHelper.Log(nameof(CoreTechReader), $"{nameof(ImportCurve)} {type} not implemented", GalriVo.Core.Logs.LogType.Error);
                    break;
            }
            // Null results are cached too, so a curve that failed is not attempted again.
            already_written.Add(inCurveId, outCurve);
            if (outCurve != null)
                inFile.Items.Add(outCurve);
            else
                LogHelper.Log("", "", GalriVo.Core.Logs.LogType.Info);
            // A first failure returns false, while a later call for the same id finds the cached
            // null and returns true.
            return outCurve != null;
        }

        /// <summary>
        /// Converts a kernel surface into a GalriVo surface, with the same caching as ImportCurve,
        /// including cached failures. Analytic kinds build a frame through CreateFrame, and every
        /// kind takes its reversed flag from the generic surface parameters; revolution, swept and
        /// offset surfaces first import their basis curve or surface through the same cache.
        /// </summary>
        private static bool ImportSurface(ulong inSurfaceId, CoreTechFile inFile, Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            out GalriVo.Geometry.Surfaces.Surface outSurface)
        {
            outSurface = null;

            if (inSurfaceId == 0)
                return false;

            if (!NativeMethods.kio_object_isa(inSurfaceId, CT_OBJECT_TYPE.CT_SURFACE_TYPE))
                return false;

            IReferenceable referenceable;
            if (already_written.TryGetValue(inSurfaceId, out referenceable))
            {
                outSurface = referenceable as GalriVo.Geometry.Surfaces.Surface;
                return true;
            }

            CT_SURFACE surface_parameters = new CT_SURFACE();
            // The generic parameters give the sense and periodic flags used by every case below.
            CT_IO_ERROR code = NativeMethods.kio_surface_ask_parameters(inSurfaceId, ref surface_parameters);

            CT_OBJECT_TYPE type = CT_OBJECT_TYPE.CT_OBJECT_NO_TYPE;
            code = NativeMethods.kio_object_ask_type(inSurfaceId, ref type);
            switch (type)
            {
                case CT_OBJECT_TYPE.CT_PLANE_TYPE:
                    {
                        CT_COORDINATE po = new CT_COORDINATE();
                        CT_VECTOR vz = new CT_VECTOR();
                        CT_VECTOR vx = new CT_VECTOR();
                        code = NativeMethods.kio_plane_ask_parameters(inSurfaceId, ref po, ref vz, ref vx);

                        // The plane's normal becomes the frame's Z and vx its X.
                        var frame = CreateFrame(ref po, ref vz, ref vx);
                        var plane = new PlanarSurface(surface_parameters.sense == CT_ORIENTATION.CT_REVERSE,
                            new BasicFrameRef(frame));
                        outSurface = plane;

                        break;
                    }
                case CT_OBJECT_TYPE.CT_CYLINDER_TYPE:
                    {
                        CT_COORDINATE origin = new CT_COORDINATE();
                        CT_VECTOR axis = new CT_VECTOR();
                        double radius = 0;
                        CT_VECTOR x_direction = new CT_VECTOR();
                        code = NativeMethods.kio_cylinder_ask_parameters(inSurfaceId, ref origin, ref axis, ref radius, ref x_direction);

                        // Cylinder, cone, sphere and torus all build their frame from origin or
                        // centre, axis as Z and x_direction as X.
                        var frame = CreateFrame(ref origin, ref axis, ref x_direction);
                        var cylinder = new CylindricalSurface(surface_parameters.sense == CT_ORIENTATION.CT_REVERSE,
                            new BasicFrameRef(frame), radius);
                        outSurface = cylinder;

                        break;
                    }
                case CT_OBJECT_TYPE.CT_CONE_TYPE:
                    {
                        CT_COORDINATE origin = new CT_COORDINATE();
                        CT_VECTOR axis = new CT_VECTOR();
                        double radius = 0;
                        double half_angle = 0;
                        CT_VECTOR x_direction = new CT_VECTOR();
                        code = NativeMethods.kio_cone_ask_parameters(inSurfaceId,
                                            ref origin, ref axis, ref radius, ref half_angle, ref x_direction);

                        var frame = CreateFrame(ref origin, ref axis, ref x_direction);
                        var cone = new ConicalSurface(surface_parameters.sense == CT_ORIENTATION.CT_REVERSE, 
                            new BasicFrameRef(frame), radius, half_angle);

                        outSurface = cone;

                        break;
                    }
                case CT_OBJECT_TYPE.CT_SPHERE_TYPE:
                    {
                        CT_COORDINATE center = new CT_COORDINATE();
                        CT_VECTOR axis = new CT_VECTOR();
                        double radius = 0;
                        CT_VECTOR x_direction = new CT_VECTOR();
                        code = NativeMethods.kio_sphere_ask_parameters(inSurfaceId,
                                         ref center, ref axis, ref radius, ref x_direction);

                        var frame = CreateFrame(ref center, ref axis, ref x_direction);
                        var sphere = new SphericalSurface(surface_parameters.sense == CT_ORIENTATION.CT_REVERSE, 
                            new BasicFrameRef(frame), radius);
                        outSurface = sphere;

                        break;
                    }
                case CT_OBJECT_TYPE.CT_TORUS_TYPE:
                    {
                        CT_COORDINATE origin = new CT_COORDINATE();
                        CT_VECTOR axis = new CT_VECTOR();
                        double major_radius = 0;
                        double minor_radius = 0;
                        CT_VECTOR x_direction = new CT_VECTOR();
                        code = NativeMethods.kio_torus_ask_parameters(inSurfaceId, ref origin, ref axis, ref major_radius,
                                        ref minor_radius, ref x_direction);

                        var frame = CreateFrame(ref origin, ref axis, ref x_direction);
                        var torus = new ToroidalSurface(surface_parameters.sense == CT_ORIENTATION.CT_REVERSE,
                            new BasicFrameRef(frame), major_radius, minor_radius);
                        outSurface = torus;

                        break;
                    }
                case CT_OBJECT_TYPE.CT_S_REVOL_TYPE:
                    {
                        CT_COORDINATE origin = new CT_COORDINATE();
                        CT_VECTOR axis = new CT_VECTOR();
                        ulong pCurveId = 0;
                        code = NativeMethods.kio_revolution_ask_parameters(inSurfaceId, ref origin, ref axis, ref pCurveId);
                        Curve basis_curve;
                        bool is_reversed;
                        // was_cached is read before ImportCurve, because ImportCurve caches any
                        // curve it imports and the check afterwards would be true for it.
                        bool was_cached = already_written.ContainsKey(pCurveId);
                        ImportCurve(pCurveId, inFile, already_written, out basis_curve, out is_reversed);
                        // The basis curve is cached and may be shared, so reversing it here also
                        // affects any later user of the same curve.
                        if (is_reversed && !was_cached && basis_curve != null)
                            basis_curve.ReverseDirectionRaw();

                        // The revolution axis is built straight from the kernel origin and axis,
                        // without CreateFrame.
                        var axis_ref = new BasicAxisRef(new Axis(new Point(origin.x, origin.y, origin.z),
                                                         new UnitVector(axis.x, axis.y, axis.z)));
                        var revolute = new RevoluteSurface(surface_parameters.sense == CT_ORIENTATION.CT_REVERSE, 
                            basis_curve, axis_ref);
                        outSurface = revolute;

                        break;
                    }
                case CT_OBJECT_TYPE.CT_S_OFFSET_TYPE:
                    {
                        ulong pBasisSurfaceId = 0;
                        double offset = 0;
                        code = NativeMethods.kio_offest_ask_parameters(inSurfaceId, ref pBasisSurfaceId, ref offset);
                        Surface basis_surface;
                        // The basis surface goes through the same cache, so one basis shared by
                        // several offsets is built once; if it cannot be built, basis_surface is
                        // null and the offset is still created.
                        ImportSurface(pBasisSurfaceId, inFile, already_written, out basis_surface);

                        var offset_surface = new OffsetSurface(surface_parameters.sense == CT_ORIENTATION.CT_REVERSE, basis_surface, offset, false);
                        outSurface = offset_surface;
                        break;
                    }
                case CT_OBJECT_TYPE.CT_S_NURBS_TYPE:
                    CT_SNURBS surface_data_parameters = new CT_SNURBS();
                    code = NativeMethods.kio_nurbs_ask_params(inSurfaceId, ref surface_data_parameters);
                    var knotsU = surface_data_parameters.uknot_val.ToSpan();
                    var multiplicitiesU = surface_data_parameters.uknot_mul.ToSpan();
                    var knotsV = surface_data_parameters.vknot_val.ToSpan();
                    var multiplicitiesV = surface_data_parameters.vknot_mul.ToSpan();
                    // As for curves, each direction's order is turned into a degree by subtracting
                    // 1, and each direction has its own periodic flag.
                    var galriVoUBspline = NativeMethods.CreateBSpline(knotsU, multiplicitiesU, surface_data_parameters.u_order - 1, surface_parameters.is_periodic_in_u);
                    var galriVoVBspline = NativeMethods.CreateBSpline(knotsV, multiplicitiesV, surface_data_parameters.v_order - 1, surface_parameters.is_periodic_in_v);

                    // The control hull arrives as a jagged array; each inner array becomes one row
                    // of pole refs, in the kernel's order.
                    var ctrlHull = surface_data_parameters.ctrl_hull.ToJaggedArray();
                    List<List<PointRef>> pole_refs = new List<List<PointRef>>(ctrlHull.Length);
                    for (int k = 0; k < ctrlHull.Length; ++k)
                    {
                        CT_COORDINATE[] v = ctrlHull[k];
                        var pole_refs2 = new List<PointRef>(v.Length);
                        for (int l = 0; l < v.Length; ++l)
                        {
                            CT_COORDINATE coord = v[l];
                            pole_refs2.Add(new BasicPointRef(coord.x, coord.y, coord.z));
                        }
                        pole_refs.Add(pole_refs2);
                    }
                    List<List<double>> weights = surface_data_parameters.weights.ToJaggedList();
                    BSplineSurface bSplineSurface;
                    // When ToJaggedList gives null, the surface is built without weights.
                    if (weights != null)
                    {
                        bSplineSurface = new BSplineSurface(false, galriVoUBspline, galriVoVBspline, pole_refs, weights);
                    }
                    else
                    {
                        bSplineSurface = new BSplineSurface(false,galriVoUBspline, galriVoVBspline, pole_refs);
                    }
                    // U and V are handled independently with the same clear-then-rebuild step as
                    // the NURBS curve; a failure in one direction leaves the other untouched.
                    if (bSplineSurface.UBs.IsPeriodic)
                    {
                        try
                        {
                            bSplineSurface.UBs.SetIsPeriodicRaw(false);
                            bSplineSurface.MakeUPeriodic();
                        }
                        catch (Exception)
                        {
                            // On failure the flag is put back so the surface still reports itself
                            // as periodic in U.
                            bSplineSurface.UBs.SetIsPeriodicRaw(true);
                        }
                    }
                    if (bSplineSurface.VBs.IsPeriodic)
                    {
                        try
                        {
                            bSplineSurface.VBs.SetIsPeriodicRaw(false);
                            bSplineSurface.MakeVPeriodic();
                        }
                        catch (Exception)
                        {
                            bSplineSurface.VBs.SetIsPeriodicRaw(true);
                        }
                    }
                    outSurface = bSplineSurface;

                    break;
                case CT_OBJECT_TYPE.CT_SWEPT_TYPE:
                    {
                        ulong pCurveId = 0;
                        CT_VECTOR translation = new CT_VECTOR();
                        // Swept surfaces use the same was_cached rule as revolution surfaces
                        // before reversing their basis curve.
                        code = NativeMethods.kio_swept_ask_parameters(inSurfaceId, ref pCurveId, ref translation);
                        Curve basis_curve;
                        bool is_reversed;
                        bool was_cached = already_written.ContainsKey(pCurveId);
                        ImportCurve(pCurveId, inFile, already_written, out basis_curve, out is_reversed);
                        if (is_reversed && !was_cached && basis_curve != null)
                            basis_curve.ReverseDirectionRaw();

                        // The extrusion vector is kept as given, including its length.
                        var translation_ref = new BasicVectorRef(new Vector(translation.x, translation.y, translation.z));
                        var extruded = new ExtrudedSurface(surface_parameters.sense == CT_ORIENTATION.CT_REVERSE, basis_curve, translation_ref);
                        outSurface = extruded;
                        break;
                    }
                default:
                    LogHelper.Log(nameof(CoreTechReader), $"{nameof(ImportSurface)} {type} not implemented", GalriVo.Core.Logs.LogType.Error);
                    break;
            }
            // Failed surfaces are also cached as null and are not retried.
            already_written.Add(inSurfaceId, outSurface);
            if (outSurface != null)
                inFile.Items.Add(outSurface);
            // As in ImportCurve, a first failure returns false and later calls for the same id
            // return true with null.
            return outSurface != null;
        }

        /// <summary>
        /// Returns the ShapesAssembly for a body, building it on first use: name, visibility,
        /// layers, colour, then one shape per shell. Unlike components, a body is cached only after
        /// its shells have been imported.
        /// </summary>
        private static ShapesAssembly ImportBody(ulong inObjectId, CoreTechFile inFile, GalriVo.Base.Geometry.Color inColor, AssembliesAssembly inComponentAssembly,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written, Dictionary<int, Layer> inLayerById)
        {
            GalriVo.Base.Editables.IReferenceable referenceable;
            if (already_written.TryGetValue(inObjectId, out referenceable))
                return referenceable as GalriVo.Geometry.Assemblies.ShapesAssembly;

            var shapesAssembly = new GalriVo.Geometry.Assemblies.ShapesAssembly();

            shapesAssembly.SetUserNameRaw(NativeMethods.AskObjectName(inObjectId));
            shapesAssembly.SetIsVisibleRaw(NativeMethods.kio_object_is_visible(inObjectId));

            // Layers are linked before the assembly is listed in the file, so a new layer appears
            // in Items ahead of it.
            AskLayers(inObjectId, shapesAssembly, inFile, inLayerById);

            inFile.Items.Add(shapesAssembly);

            // inComponentAssembly is read only when the body has no name of its own.
            if (string.IsNullOrEmpty(shapesAssembly.UserName))
            {
                shapesAssembly.SetUserNameRaw(inComponentAssembly.UserName);
            }

            //La couleur du body va toujours avoir la priorité sur la couleur du Component.
            var color = inColor;
            // The colour passed in is used when there is one; the body's own colour is asked only
            // when it is null.
            if (color == null)
            {
                NativeMethods.AskColor(inObjectId, out color);
            }

            CT_LIST_IO shells = new CT_LIST_IO();
            if (NativeMethods.kio_body_ask_shells(inObjectId, shells) == CT_IO_ERROR.IO_OK)
            {
                // Objects may return null, in which case the body keeps no shapes but is still
                // cached and returned.
                var ref_shells = shells.Objects();
                if (ref_shells != null)
                {
                    for (int i = 0; i < ref_shells.Count; i++)
                    {
                        GalriVo.Geometry.Shapes.IShape shape;
                        // A failed shell is logged and skipped. A shell already imported returns
                        // true with a null shape and is skipped silently, so a shell shared by two
                        // bodies is attached only to the first one imported.
                        if (!ImportShell(ref_shells[i], inFile, color, already_written, inLayerById, out shape))
                        {
                            LogHelper.Log(nameof(CoreTechReader), $"{nameof(ImportShell)} fail to create shape", GalriVo.Core.Logs.LogType.Warning);
                        }
                        else if (shape != null)
                        {
                            if (string.IsNullOrEmpty(shape.UserName))
                            {
                                // An unnamed shape takes the assembly's name, which may itself
                                // come from the component.
                                shape.SetUserNameRaw(shapesAssembly.UserName);
                            }
                            shapesAssembly.AddShapeRaw(shape);
                        }
                    }
                }
            }

            // Cached only after its shells are done, so the entry always holds the finished
            // assembly.
            already_written.Add(inObjectId, shapesAssembly);

            return shapesAssembly;
        }

        /// <summary>
        /// Turns a shell into one shape chosen by its property flags: a PointsCloud for vertex
        /// shells, a ManifoldSolidBrep around a ClosedShape for solid or sheet shells, or a
        /// RenderingHybridShape built from per-face tessellation for discrete shells. A shell
        /// matching none of these yields no shape.
        /// </summary>
        private static bool ImportShell(ulong inShellId, CoreTechFile inFile, GalriVo.Base.Geometry.Color inColor, Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            Dictionary<int, Layer> inLayerById, out GalriVo.Geometry.Shapes.IShape outShape)
        {
            outShape = null;

            if (inShellId == 0)
                return false;

            if (!NativeMethods.kio_object_isa(inShellId, CT_OBJECT_TYPE.CT_SHELL_TYPE))
                return false;

            /// Déjà parcouru
            if (already_written.ContainsKey(inShellId))
            {
                // Returns true with outShape null, which ImportBody treats as nothing to add.
                return true;
            }

            ///Récupère la couleur
            var isVisible = NativeMethods.kio_object_is_visible(inShellId);

            var color = inColor;
            if (color == null)
            {
                // The colour passed down wins; the shell's own colour is asked only when none was
                // passed.
                NativeMethods.AskColor(inShellId, out color);
            }

            CT_SHELL_PROPERTIES properties = CT_SHELL_PROPERTIES.CT_SHELL_PROPERTIES_NONE;
            var CTError = NativeMethods.kio_shell_ask_properties(inShellId, ref properties);

            // Each flag is tested with a mask, so a shell can carry several at once.
            bool bIsSolid = ((properties & CT_SHELL_PROPERTIES.CT_SOLID_SHELL) == CT_SHELL_PROPERTIES.CT_SOLID_SHELL);
            bool bIsSurface = ((properties & CT_SHELL_PROPERTIES.CT_SHEET_SHELL) == CT_SHELL_PROPERTIES.CT_SHEET_SHELL);
            bool bIsDiscretised = ((properties & CT_SHELL_PROPERTIES.CT_DISCRETE_SHELL) == CT_SHELL_PROPERTIES.CT_DISCRETE_SHELL);
            bool bIsPointcloud = ((properties & CT_SHELL_PROPERTIES.CT_VERTEX_SHELL) == CT_SHELL_PROPERTIES.CT_VERTEX_SHELL);

            CT_LIST_IO ct_faces = new CT_LIST_IO();

            // Point clouds are tested first, so a shell with several property flags follows the
            // first matching branch.
            if (bIsPointcloud)
            {
                CT_LIST_IO ct_vertice = new CT_LIST_IO();
                if (NativeMethods.kio_shell_ask_vertices(inShellId, ct_vertice) == CT_IO_ERROR.IO_OK)
                {
                    var verticeRefs = ct_vertice.Objects();
                    // Only shells with more than two vertices become a point cloud. A point whose
                    // query fails leaves a default vertex in its slot and does not extend the
                    // bounds.
                    if (verticeRefs != null && verticeRefs.Count > 2)
                    {
                        var vertexes = new RenderingColoredVertex16[verticeRefs.Count];
                        var aabb = new RangeF3D();
                        CT_COORDINATE aPoint = new CT_COORDINATE();

                        for (int i = 0; i < verticeRefs.Count; ++i)
                        {
                            if (NativeMethods.kio_point_ask_parameters(verticeRefs[i], ref aPoint)  == CT_IO_ERROR.IO_OK)
                            {
                                // Coordinates are narrowed from double to float for the rendering
                                // vertex.
                                var vertex = new RenderingColoredVertex16((float)(aPoint.x), (float)(aPoint.y), (float)(aPoint.z));
                                vertexes[i] = vertex;

                                aabb.Extend(vertex.X, vertex.Y, vertex.Z);
                            }
                        }
                        

                        var pc = new PointsCloud(vertexes, aabb);
                        outShape = pc;
                    }
                }
            }
            else if (bIsSolid || bIsSurface)
            {
                var shape = new GalriVo.Geometry.Shapes.ClosedShape();

                var brep = new GalriVo.Geometry.Shapes.ManifoldSolidBrep();
                brep.SetOuterRaw(shape);

                // The brep records whether the shell is a sheet rather than a closed solid.
                brep.SetIsSurfaceRaw(bIsSurface);

                outShape = brep;

                // Faces, exact geometry and the render mesh are all filled into shape by this
                // call, using the colour resolved above.
                ImportShellFacesWithVisualization(inShellId, inFile, already_written, shape, color);
            }
            else if (bIsDiscretised)
            {
                // Set when any face has its own colour; it decides below whether the colour goes
                // on faces or on the whole shape.
                bool atLeastOneFaceHasColor = false;

                var shape = new GalriVo.Geometry.Shapes.RenderingHybridShape();

                // Discrete shells are marked as surfaces, and the two-sided rendering check at the
                // end reads this flag.
                shape.SetIsSurfaceRaw(true);

                outShape = shape;
                // Records, per face index, the triangle numbers of that face in the shared mesh.
                var mBrowser = new MeshBrowser();

                RenderingVertex40[] vertexes = null;
                int[] triangleIndices = null;

                var ct_faces_status = NativeMethods.kio_shell_ask_faces(inShellId, ct_faces);

                ///Init list
                CT_ARRAY_CT_COORDINATE ace_coordinates = new CT_ARRAY_CT_COORDINATE();
                // The three arrays are reused for every face's tessellation call in both passes.
                CT_ARRAY_CT_VECTOR ace_vectors = new CT_ARRAY_CT_VECTOR();
                CT_ARRAY_UINT uint_array = new CT_ARRAY_UINT();

                // Running totals of vertices and indices already written; each face's offsets are
                // taken from them.
                int currentVertexCount = 0;
                int currentIndexCount = 0;

                if (ct_faces_status == CT_IO_ERROR.IO_OK)
                {
                    var refFaces = ct_faces.Objects();
                    if (refFaces != null)
                    {                        
                        int vertexCount = 0;
                        int triangleCount = 0;
                        int indexCount = 0;

                        var faces = new List<GalriVo.Geometry.Faces.Face>(refFaces.Count);

                        for (int i = 0; i < refFaces.Count; i++)
                        {
                            var face_id = refFaces[i];
                            // This first pass only totals the sizes so that the vertex and index
                            // arrays are allocated once. The second pass must apply exactly the
                            // same acceptance test, or it would write past the end of the arrays.
                            if (NativeMethods.kio_face_ask_tessellation(face_id, ref ace_coordinates, ref ace_vectors, ref uint_array) is var code && code == CT_IO_ERROR.IO_OK)
                            {
                                var verticesSpan = ace_coordinates.ToSpan();
                                var normalsSpan = ace_vectors.ToSpan();
                                var indicesSpan = uint_array.ToSpan();

                                if (verticesSpan.Length != 0 && verticesSpan.Length == normalsSpan.Length && indicesSpan.Length != 0)
                                {
                                    vertexCount += verticesSpan.Length;
                                    triangleCount += normalsSpan.Length;
                                    indexCount += indicesSpan.Length;
                                }
                            }
                        }

                        // Sized once from the totals of the faces that passed the test.
                        vertexes = new RenderingVertex40[vertexCount];
                        triangleIndices = new int[indexCount];
                    }

                    // Both arrays stay null when the face list was null, which skips mesh building
                    // and leaves the shape without a rendering.
                    if (vertexes != null && triangleIndices != null)
                    {
                        var currentVertexCounter = 0;
                        var currentIndicesCounter = 0;
                        
                        // refFaces is non-null here, because the arrays are allocated only inside
                        // the branch that checked it.
                        var faces = new List<GalriVo.Geometry.Faces.Face>(refFaces.Count);

                        for (int i = 0; i < refFaces.Count; i++)
                        {
                            var face_id = refFaces[i];
                            if (NativeMethods.kio_face_ask_tessellation(face_id, ref ace_coordinates, ref ace_vectors, ref uint_array) is var code && code == CT_IO_ERROR.IO_OK)
                            {
                                var verticesSpan = ace_coordinates.ToSpan();
                                var normalsSpan = ace_vectors.ToSpan();
                                var indicesSpan = uint_array.ToSpan();

                                // This must match the filter in the sizing pass above, because the
                                // arrays were allocated from the faces that passed it.
                                if (verticesSpan.Length != 0 && verticesSpan.Length == normalsSpan.Length && indicesSpan.Length != 0)
                                {
                                    // The counts before this face are kept so its indices and
                                    // triangle numbers can be offset.
                                    var localVertexCounter = currentVertexCount;
                                    var localIndexCounter = currentIndexCount;

                                    for (int k = 0; k < verticesSpan.Length; ++k)
                                    {
                                        ref var v = ref verticesSpan[k];
                                        ref var n = ref normalsSpan[k];
                                        // The last four vertex fields are 0 here, whereas the
                                        // exact-shell path fills them with the kernel UV and the
                                        // scaled texture values.
                                        vertexes[currentVertexCounter++] = new RenderingVertex40(v.x, v.y, v.z, n.x, n.y, n.z, 0, 0, 0, 0);
                                    }

                                    currentVertexCount += verticesSpan.Length;

                                    for (int k = 0; k < indicesSpan.Length; ++k)
                                    {
                                        // Face indices are local to that face's own vertex list,
                                        // so they are shifted by the number of vertices already
                                        // written. For example, if the previous faces wrote 4
                                        // vertices, this face's index 0 becomes 4.
                                        triangleIndices[currentIndicesCounter++] = (int)indicesSpan[k] + localVertexCounter;
                                    }

                                    currentIndexCount += indicesSpan.Length;

                                    // Each triangle takes three index slots, so the triangle
                                    // number is the index position divided by 3. For example, 12
                                    // indices already written means this face's first triangle is
                                    // number 4.
                                    var firstTrinagleIndex = localIndexCounter / 3;
                                    // For example, 18 indices make 6 triangles.
                                    var countOfTriangles = indicesSpan.Length / 3;

                                    var trianglesToAdd = new int[countOfTriangles];
                                    for (int k = 0; k < trianglesToAdd.Length; ++k)
                                    {
                                        trianglesToAdd[k] = k + firstTrinagleIndex;
                                    }


                                    // faces.Count is read before the Add below, so it equals this
                                    // face's index in the face list that is attached to the shape
                                    // later.
                                    mBrowser.AddTriangles(faces.Count, trianglesToAdd);

                                    var galriVoFace = new GalriVo.Geometry.Faces.Face();

                                    // Only a successful query with a non-null colour marks the
                                    // face; the other faces are filled from the shell colour
                                    // below.
                                    var codeColor = NativeMethods.AskColor(face_id, out var faceColor);
                                    if (codeColor == CT_IO_ERROR.IO_OK)
                                    {
                                        if (faceColor != null)
                                        {
                                            galriVoFace.SetColorRaw(faceColor);
                                            atLeastOneFaceHasColor = true;
                                        }
                                    }

                                    faces.Add(galriVoFace);
                                }
                            }
                        }

                        // Same colour rule as for exact shells: per-face colours take precedence,
                        // and the shell colour fills the gaps or, when no face has a colour,
                        // applies to the whole shape.
                        if (atLeastOneFaceHasColor && color!=null)
                        {
                            for (int k = 0; k < faces.Count; ++k)
                            {
                                var f = faces[k];
                                if (f.Color == null)
                                    f.SetColorRaw(color);
                            }
                        }

                        if (!atLeastOneFaceHasColor && color != null)
                        {
                            shape.SetColorRaw(color);
                        }

                        // The vertex and index arrays go to the mesh as they are, each with
                        // exactly the size totalled in the sizing pass.
                        var mesh = new RenderingMesh();
                        mesh.VertexSize = RenderingVertexSize.Bytes40;
                        mesh.Vertexes40 = vertexes;
                        mesh.TriangleIndices = triangleIndices;

                        var ren = new GalriVo.Geometry.Meshes.Rendering();
                        ren.Mesh = mesh;
                        ren.Brower = mBrowser;

                        var renArray = new[] { ren };

                        shape.SetRenderings(renArray);

                        shape.SetFaceListRaw(faces);
                        var triangleIndices2 = ren.Mesh.TriangleIndices;
                        // White is the fallback when neither the face nor the shell has a colour.
                        var finalColor = color ?? GalriVo.Base.Geometry.Color.White;

                        int[] triangleIndices3 = null;
                        for (int i = 0; i < faces.Count; i++)
                        {

                            // Faces with no recorded triangles are skipped.
                            if (mBrowser.TryGetFaceTrianglesIndicesByFaceIndex(i, out triangleIndices3))
                            {
                                var face = faces[i];
                                var faceColor = face.Color ?? finalColor;
                                // The colour is turned into a texture coordinate, so the mesh
                                // carries each face's colour through its UVs.
                                var texCoords = GalriVo.Geometry.Shapes.WithFacesShape.GetTextureCoordinates(faceColor);

                                float finalU = texCoords.X;
                                float finalV = texCoords.Y;
                                for (int j = 0; j < triangleIndices3.Length; ++j)
                                {
                                    var indexTriangle = triangleIndices3[j]; ///Index du triangle
                                    // Triangle t uses index slots 3t to 3t + 2; for example,
                                    // triangle 4 reads slots 12, 13 and 14.
                                    var indexedFinal = indexTriangle * 3 * 1; ///Début du triangle
                                    var faceIndexStart = triangleIndices2[indexedFinal];
                                    var faceIndexMiddle = triangleIndices2[indexedFinal + 1];
                                    var faceIndexEnd = triangleIndices2[indexedFinal + 2];
                                    ren.SetUV(faceIndexStart, finalU, finalV);
                                    ren.SetUV(faceIndexMiddle, finalU, finalV);
                                    ren.SetUV(faceIndexEnd, finalU, finalV);
                                }
                            }
                        }

                        // Sheet shapes have no inside, so both sides of each triangle are
                        // rendered.
                        if (shape.IsSurface)
                            ren.MakeTwoSideRendering();

                    }
                }



            }

            // Visibility read at the start applies to whichever shape was built.
            if (outShape != null)
                outShape.SetIsVisibleRaw(isVisible);

            // A shell that produced no shape is still cached, as null.
            already_written.Add(inShellId, outShape);
            if (outShape != null)
            {
                inFile.Items.Add(outShape);
                // Layers are taken from the shell and linked to its shape once the shape is listed
                // in the file.
                AskLayers(inShellId, outShape, inFile, inLayerById);
            }

            return outShape != null;
        }

        /// <summary>
        /// Fills closedShape's face list with the exact faces of the shell without building any
        /// mesh; faces for which ImportFace returns false are left out.
        /// </summary>
        private static void ImportShellFacesWithoutVisualization(ulong inShellId, CoreTechFile inFile,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            GalriVo.Geometry.Shapes.ClosedShape closedShape)
        {
            CT_LIST_IO faces = new CT_LIST_IO();
            if (NativeMethods.kio_shell_ask_faces(inShellId, faces) != CT_IO_ERROR.IO_OK)
            {
                return;
            }

            var refFaces = faces.Objects();

            if (refFaces == null)
            {
                return;
            }

            var galriVoFaces = new List<GalriVo.Geometry.Faces.Face>(refFaces.Count);
            for (int i = 0; i < refFaces.Count; i++)
            {
                var refFace = refFaces[i];
                if (ImportFace(refFace, inFile, already_written, out var galriVoFace))
                {
                    galriVoFaces.Add(galriVoFace);
                }
            }
            closedShape.SetFaceListRaw(galriVoFaces);

        }

        /// <summary>
        /// Starts from Range2D.Empty and extends it by every (u, v) pair; an empty span returns the
        /// empty range unchanged.
        /// </summary>
        private static GalriVo.Geometry.Range2D GetUVRange(Span<Float2> inSpan)
		{
            GalriVo.Geometry.Range2D range = GalriVo.Geometry.Range2D.Empty;
            for (int k = 0; k < inSpan.Length; ++k)
            {
                ref var pt = ref inSpan[k];
                range.Extend(pt.u, pt.v);
            }
            return range;
		}

        /// <summary>
        /// Builds the exact face list and one shared render mesh for a shell in two passes. The
        /// first totals vertex, index and edge counts over every face so each array is allocated
        /// once; the second imports faces through ImportFace, copies their triangle and coedge
        /// tessellation into those arrays and records triangles in a MeshBrowser. Colours and
        /// colour UVs are applied last. unsafe is needed to view the kernel's tessellation buffers
        /// as spans.
        /// </summary>
        private static unsafe void ImportShellFacesWithVisualization(ulong inShellId, CoreTechFile inFile,
            Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            GalriVo.Geometry.Shapes.ClosedShape closedShape, GalriVo.Base.Geometry.Color color)
        {
            bool atLeastOneFaceHasColor = false;
            var mBrowser = new MeshBrowser();

            CT_LIST_IO faces = new CT_LIST_IO();
            if (NativeMethods.kio_shell_ask_faces(inShellId, faces) != CT_IO_ERROR.IO_OK)
            {
                return;
            }

            var refFaces = faces.Objects();

            if (refFaces == null)
            {
                return;
            }
            ///Init List
            int vertexCount = 0;
            int indexCount = 0;
            int edgeVertexCount = 0;
            int edgeIndexCount = 0;

            // These outputs are shared by every tessellation call and hold only the latest face's
            // values.
            ulong numVertices = 0;
            ulong numCoordinates = 0;
            ulong numTriangles = 0;
            CT_TESS_DATA_TYPE vertexDataType = CT_TESS_DATA_TYPE.CT_TESS_USE_DEFAULT;
            CT_TESS_DATA_TYPE normalDataType = CT_TESS_DATA_TYPE.CT_TESS_USE_DEFAULT;
            CT_TESS_DATA_TYPE paramDataType = CT_TESS_DATA_TYPE.CT_TESS_USE_DEFAULT;
            // The pointers are turned into spans straight after each call, before the next call
            // replaces them.
            IntPtr pVertices = default;
            IntPtr pNormals = default;
            IntPtr pLines = default;
            IntPtr pUvs = default;
            CT_ARRAY_CT_COORDINATE tesselation = new CT_ARRAY_CT_COORDINATE();

            for (int i = 0; i < refFaces.Count; i++)
            {
                var faceId = refFaces[i];
                var tesselationStatus = NativeMethods.kio_face_ask_tessellation_as_ptr(faceId, ref numVertices,
                    ref numCoordinates, ref numTriangles, ref vertexDataType, ref normalDataType, ref paramDataType,
                    ref pVertices, ref pNormals, ref pLines, ref pUvs);

                // The test requires one normal per vertex. Faces that fail it contribute no
                // triangles, and the second pass repeats the same test so the counts stay aligned.
                if (tesselationStatus == CT_IO_ERROR.IO_OK && numVertices > 0 && numCoordinates == numVertices && numTriangles > 0)
                {
                    vertexCount += (int)numVertices;
                    // numTriangles is used as a count of index entries, not of triangles: it is
                    // added to the index array size and later divided by 3 to get triangles.
                    indexCount += (int)numTriangles;
                }

                // Edge counts are taken for every face whose loops can be read, whether or not its
                // triangles passed the test above.
                CT_LIST_IO loops = new CT_LIST_IO();
                if (NativeMethods.kio_face_ask_loops(faceId, loops) == CT_IO_ERROR.IO_OK)
                {
                    var loopRefs = loops.Objects();
                    if (loopRefs != null)
                    {
                        for (int l = 0; l < loopRefs.Count; l++)
                        {
                            CT_LIST_IO coedges = new CT_LIST_IO();

                            if (NativeMethods.kio_loop_ask_coedges(loopRefs[l], coedges) == CT_IO_ERROR.IO_OK)
                            {
                                var coedgesRef = coedges.Objects();
                                if (coedgesRef != null)
                                {
                                    for (int n = 0; n < coedgesRef.Count; n++)
                                    {
                                        if (NativeMethods.kio_coedge_ask_tessellation(coedgesRef[n], ref tesselation) == CT_IO_ERROR.IO_OK)
                                        {
                                            var tesselationSpan = tesselation.ToSpan();
                                            // For example, a coedge of 5 points adds 5 vertices
                                            // here.
                                            edgeVertexCount += tesselationSpan.Length;
                                            // A polyline of n points has n - 1 segments of two
                                            // indices each, which gives 2n - 2 entries. For
                                            // example, 5 points give 8 indices.
                                            edgeIndexCount += tesselationSpan.Length * 2 - 2;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Each array has exactly the size counted above.
            var vertexes = new RenderingVertex40[vertexCount];
            var triangleIndices = new int[indexCount];
            var edgeVertexes = new RenderingVertex12[edgeVertexCount];
            var edgeIndices = new int[edgeIndexCount];
            var faceList = new List<GalriVo.Geometry.Faces.Face>(refFaces.Count);

            // The counters restart at 0 because the second pass rebuilds the same totals as
            // running offsets.
            vertexCount = 0;
            indexCount = 0;
            edgeVertexCount = 0;
            edgeIndexCount = 0;
            int vertexCounter = 0;
            int indexCounter = 0;
            int edgeVertexCounter = 0;
            int edgeIndexCounter = 0;

            double size_u = 0;
            double size_v = 0;

            for (int i = 0; i < refFaces.Count; i++)
            {
                var faceId = refFaces[i];
                // Only faces that ImportFace accepts get triangles and edges in the mesh; a face
                // it rejects adds nothing in this pass.
                if (ImportFace(faceId, inFile, already_written, out var rcadface))
                {
                    faceList.Add(rcadface);
                    if (rcadface.Color != null)
                    {
                        atLeastOneFaceHasColor = true;
                    }

                    var tesselationStatus = NativeMethods.kio_face_ask_tessellation_as_ptr(faceId, ref numVertices,
                        ref numCoordinates, ref numTriangles, ref vertexDataType, ref normalDataType, ref paramDataType,
                        ref pVertices, ref pNormals, ref pLines, ref pUvs);

                    if (tesselationStatus == CT_IO_ERROR.IO_OK && numVertices > 0 && numCoordinates == numVertices && numTriangles > 0)
                    {
                        var tempNumVertices = (int)numVertices;
                        var tempNumCoordinates = (int)numCoordinates;
                        var tempNumTriangles = (int)numTriangles;

                        // Positions and normals are viewed as float triples, indices as 32-bit
                        // values and UVs as float pairs, matching the float data types set in
                        // LoadFile.
                        var vertices_span = new Span<Float3>(pVertices.ToPointer(), tempNumVertices);
                        var normals_span = new Span<Float3>(pNormals.ToPointer(), tempNumCoordinates);
                        var lines_span = new Span<UInt32>(pLines.ToPointer(), tempNumTriangles);
                        // There is one (u, v) pair per vertex, so the UV buffer is viewed with the
                        // vertex count.
                        var uvs_span = new Span<Float2>(pUvs.ToPointer(), tempNumVertices);

                        double uvUDiff = 0;
                        double uvVDiff = 0;
                        double uvUMin = 0;
                        double uvVMin = 0;
                        double uvUMax = 0;
                        double uvVMax = 0;

                        // When the face has no surface, the texture sizes stay 1 and the UV
                        // minimum and span stay 0.
                        float uvSizeU = 1;
                        float uvSizeV = 1;

                        var faceSurface = rcadface.GetSurface();

                        if (faceSurface != null)
                        {
                            // The UV range covers this face's vertices only, so each face is
                            // normalised on its own.
                            var uvRange = GetUVRange(uvs_span);
                            uvUDiff = uvRange.Span.X;
                            uvVDiff = uvRange.Span.Y;
                            uvUMin = uvRange.Min.X;
                            uvVMin = uvRange.Min.Y;
                            uvUMax = uvRange.Max.X;
                            uvVMax = uvRange.Max.Y;

                            // GetSize gives the surface's extent over that UV range in size_u and
                            // size_v.
                            faceSurface.GetSize(uvRange, out size_u, out size_v);

                            // UnitarySpanRealLength is 1, so these values are the surface sizes
                            // themselves converted to float.
                            uvSizeU = (float)(size_u / UnitarySpanRealLength);
                            uvSizeV = (float)(size_v / UnitarySpanRealLength);
                        }

                        // The counts before this face give its vertex base for indices and its
                        // first slot for triangle numbers.
                        var currentVertexCount = vertexCount;
                        var currentIndexCount = indexCount;
                        //Import Surface
                        for (int j = 0; j < tempNumVertices; j++)
                        {
                            ref var vertex = ref vertices_span[j];
                            ref var normal = ref normals_span[j];
                            ref var uv = ref uvs_span[j];

                            // This normalises the parameter into the face's UV range and then
                            // scales it by the surface's real size. For example, if u spans 2 to 6
                            // and size_u is 40, then u = 4 gives 0.5 × 40 = 20.
                            var texU = (float)((uv.u - uvUMin) / uvUDiff) * uvSizeU;
                            var texV = (float)((uv.v - uvVMin) / uvVDiff) * uvSizeV;

                            vertexes[vertexCounter++] = new RenderingVertex40(vertex.x, vertex.y, vertex.z, normal.x, normal.y, normal.z,
                                uv.u, uv.v, texU, texV);
                        }

                        vertexCount += tempNumVertices;

                        //Import Triangles
                        for (int k = 0; k < tempNumTriangles; k++)
                        {
                            ///Base 0
                            triangleIndices[indexCounter++] = (int)lines_span[k] + currentVertexCount;
                        }

                        // indexCount advances by index entries, keeping the next face's triangle
                        // base at a multiple of 3.
                        indexCount += tempNumTriangles;

                        // For example, with 30 indices already written, this face's triangles
                        // start at number 10.
                        var firstTrinagleIndex = currentIndexCount / 3;
                        var countOfTriangles = tempNumTriangles / 3;
                        var addedIndices = new int[countOfTriangles];
                        for (int k = 0; k < addedIndices.Length; ++k)
                        {
                            addedIndices[k] = k + firstTrinagleIndex;
                        }


                        // The face was already added to faceList above, so its index is Count - 1,
                        // unlike the discretised branch, which adds afterwards.
                        mBrowser.AddTriangles(faceList.Count - 1, addedIndices);
                    }

                    // Loops are read again here to copy the coedge points counted in the sizing
                    // pass.
                    CT_LIST_IO loops = new CT_LIST_IO();
                    if (NativeMethods.kio_face_ask_loops(faceId, loops) == CT_IO_ERROR.IO_OK)
                    {
                        var loopRefs = loops.Objects();
                        if (loopRefs != null)
                        {

                            for (int l = 0; l < loopRefs.Count; l++)
                            {
                                CT_LIST_IO coedges = new CT_LIST_IO();

                                if (NativeMethods.kio_loop_ask_coedges(loopRefs[l], coedges) == CT_IO_ERROR.IO_OK)
                                {
                                    var coedgesRef = coedges.Objects();
                                    if (coedgesRef != null)
                                    {
                                        for (int n = 0; n < coedgesRef.Count; n++)
                                        {
                                            // This face's edge vertices start after all those
                                            // already counted. Segment indices are built from this
                                            // base, so they point into the shared edge vertex
                                            // array.
                                            var edgeVertexStart = edgeVertexCount;
                                            // A failed coedge query writes nothing, just as the
                                            // sizing pass counted nothing for it.
                                            if (NativeMethods.kio_coedge_ask_tessellation(coedgesRef[n], ref tesselation) == CT_IO_ERROR.IO_OK)
                                            {
                                                var tess_span = tesselation.ToSpan();
                                                edgeVertexCount += tess_span.Length;
                                                // These totals give the start of the next coedge's
                                                // vertices.
                                                edgeIndexCount += tess_span.Length * 2 - 2;

                                                for (int o = 0; o < tess_span.Length; ++o)
                                                {
                                                    ref var po = ref tess_span[o];
                                                    // Edge vertices keep positions only, with no normal
                                                    // or UV.
                                                    edgeVertexes[edgeVertexCounter++] = new RenderingVertex12(po.x, po.y, po.z);

                                                    // Each point after the first closes a segment with
                                                    // the point before it. This produces the 2n - 2
                                                    // indices counted in the sizing pass.
                                                    if (o > 0)
                                                    {
                                                        edgeIndices[edgeIndexCounter++] = edgeVertexStart + (o - 1);
                                                        edgeIndices[edgeIndexCounter++] = edgeVertexStart + o;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // When at least one face has its own colour, faces without one inherit the shell
            // colour. When no face has a colour, the colour goes on the shape as a whole instead.
            if (atLeastOneFaceHasColor && color != null)
            {
                for (int i = 0; i < faceList.Count; i++)
                {
                    var face = faceList[i];
                    if (face.Color == null)
                        face.SetColorRaw(color);
                }
            }

            if (!atLeastOneFaceHasColor && color != null)
            {
                closedShape.SetColorRaw(color);
            }

            // Edge vertices and indices sit in the same mesh as the triangles.
            var mesh = new RenderingMesh();
            mesh.VertexSize = RenderingVertexSize.Bytes40;
            mesh.Vertexes40 = vertexes;
            mesh.TriangleIndices = triangleIndices;
            mesh.EdgeVertexes = edgeVertexes;
            mesh.EdgeIndices = edgeIndices;

            var ren = new  GalriVo.Geometry.Meshes.Rendering();
            ren.Mesh = mesh;
            ren.Brower = mBrowser;

            var renArray = new[] { ren };

            closedShape.Renderings = renArray;

            closedShape.SetFaceListRaw(faceList);

            var triangleIndices2 = ren.Mesh.TriangleIndices;
            // White is used for faces when neither the face nor the shell has a colour.
            var finalColor = (color!=null) ? color : GalriVo.Base.Geometry.Color.White;

            int[] triangleIndices3 = null;
            // Every vertex of a face's triangles gets the same UV, derived from that face's
            // colour. Faces do not share vertices, because each face wrote its own vertex range,
            // so one face's colour never overwrites another's.
            for (int i = 0; i < faceList.Count; i++)
            {

                if (mBrowser.TryGetFaceTrianglesIndicesByFaceIndex(i, out triangleIndices3))
                {
                    var face = faceList[i];
                    var faceColor = (face.Color != null) ? face.Color : finalColor;
                    var texCoords = GalriVo.Geometry.Shapes.WithFacesShape.GetTextureCoordinates(faceColor);

                    float finalU = texCoords.X;
                    float finalV = texCoords.Y;
                    for (int j = 0; j < triangleIndices3.Length; ++j)
                    {
                        var indexTriangle = triangleIndices3[j]; ///Index du triangle
                        // For example, triangle 7 starts at slot 21 of the index array.
                        var indexedFinal = indexTriangle * 3 * 1; ///Début du triangle
                        var faceIndexStart = triangleIndices2[indexedFinal];
                        var faceIndexMiddle = triangleIndices2[indexedFinal + 1];
                        var faceIndexEnd = triangleIndices2[indexedFinal + 2];
                        ren.SetUV(faceIndexStart, finalU, finalV);
                        ren.SetUV(faceIndexMiddle, finalU, finalV);
                        ren.SetUV(faceIndexEnd, finalU, finalV);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a SurfaceFace from a face's colour, loops and underlying surface, cached by id. A
        /// face with surface id 0 yields no face, is cached as null and returns false on that first
        /// call.
        /// </summary>
        private static bool ImportFace(ulong inFaceId, CoreTechFile inFile, Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            out GalriVo.Geometry.Faces.Face outFace)
        {
            outFace = null;

            if (inFaceId == 0)
                return false;

            if (!NativeMethods.kio_object_isa(inFaceId, CT_OBJECT_TYPE.CT_FACE_TYPE))
                return false;

            // A revisited face returns true but with a null face.
            if (already_written.ContainsKey(inFaceId))
            {
                return true;
            }

            ///Récupère la couleur
            var isVisible = NativeMethods.kio_object_is_visible(inFaceId);

            NativeMethods.AskColor(inFaceId, out var color);

            CT_FACE_PROP properties = CT_FACE_PROP.CT_FACE_PROP_NONE;
            var CTError = NativeMethods.kio_face_ask_properties(inFaceId, ref properties);

            CT_LIST_IO ct_faceloops = new CT_LIST_IO();
            // Stays null when the loops cannot be read, and the face is then built with a null
            // bound list.
            List<GalriVo.Geometry.Faces.FaceBound> faceLoopsClosedShapeList = null;
            if (NativeMethods.kio_face_ask_loops(inFaceId, ct_faceloops) == CT_IO_ERROR.IO_OK)
            {
                var faceLoopsRefs = ct_faceloops.Objects();
                if (faceLoopsRefs != null)
                {
                    faceLoopsClosedShapeList = new List<GalriVo.Geometry.Faces.FaceBound>(faceLoopsRefs.Count);
                    for (int j = 0; j < faceLoopsRefs.Count; j++)
                    {
                        var faceLoopsRef = faceLoopsRefs[j];
                        // A loop that ImportLoop rejects is left out, and the face keeps the rest.
                        if (ImportLoop(faceLoopsRef, inFile, already_written, out var faceLoop))
                        {
                            faceLoopsClosedShapeList.Add(faceLoop);
                        }
                    }
                }
            }
            ulong pSurface = 0;
            CT_ORIENTATION sense = CT_ORIENTATION.CT_UNDEFINED;
            // sense is the face's orientation against its surface, separate from the surface's own
            // reversed flag.
            var errSurf = NativeMethods.kio_face_ask_surface(inFaceId, ref pSurface, ref sense);
            if (pSurface > 0)
            {
                Surface surface;
                // The surface goes through the shared cache; if it cannot be built, surface is
                // null and the face is still created.
                ImportSurface(pSurface, inFile, already_written, out surface);

                outFace = new SurfaceFace(color, faceLoopsClosedShapeList, surface, sense == CT_ORIENTATION.CT_REVERSE);
            }

            already_written.Add(inFaceId, outFace);
            return outFace != null;
        }

        /// <summary>
        /// Builds a FaceBound around an EdgeLoop of the loop's coedges, cached by id; returns false
        /// only for id 0 or a non-loop.
        /// </summary>
        private static bool ImportLoop(ulong inLoopId, CoreTechFile inFile, Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            out GalriVo.Geometry.Faces.FaceBound outFaceBound)
        {
            outFaceBound = null;

            if (inLoopId == 0)
                return false;

            if (!NativeMethods.kio_object_isa(inLoopId, CT_OBJECT_TYPE.CT_LOOP_TYPE))
                return false;

            GalriVo.Base.Editables.IReferenceable referenceable;
            if (already_written.TryGetValue(inLoopId, out referenceable))
            {
                outFaceBound = referenceable as GalriVo.Geometry.Faces.FaceBound;
                return true;
            }

            CT_LOOP_PROP properties = CT_LOOP_PROP.CT_LOOP_PROP_NONE;
            var CTError = NativeMethods.kio_loop_ask_properties(inLoopId, ref properties);

            // boundType starts at 0 and becomes Outer only for an external loop; every other loop
            // keeps the enum's zero value.
            GalriVo.Geometry.Faces.FaceBound.FaceBoundType boundType = 0;
            bool bExternal = ((properties & CT_LOOP_PROP.CT_LOOP_PROP_EXTERNAL) == CT_LOOP_PROP.CT_LOOP_PROP_EXTERNAL);
            if (bExternal)
                boundType = GalriVo.Geometry.Faces.FaceBound.FaceBoundType.Outer;

            CT_LIST_IO ct_edges = new CT_LIST_IO();
            List<OrientedEdge> edgeLoopClosedShapeList = null;
            if (NativeMethods.kio_loop_ask_coedges(inLoopId, ct_edges) == CT_IO_ERROR.IO_OK)
            {
                var edgesRefs = ct_edges.Objects();
                if (edgesRefs != null)
                {
                    edgeLoopClosedShapeList = new List<OrientedEdge>(edgesRefs.Count);
                    for (int j = 0; j < edgesRefs.Count; j++)
                    {
                        var edgeRef = edgesRefs[j];
                        // A coedge that ImportCoedge rejects is left out of the loop.
                        if (ImportCoedge(edgeRef, inFile, already_written, out var orientedEdge))
                        {
                            edgeLoopClosedShapeList.Add(orientedEdge);
                        }
                    }
                }
            }

            // A loop is always created and true returned, even when its edge list could not be
            // read and is null.
            var loop = new GalriVo.Geometry.Loops.EdgeLoop(edgeLoopClosedShapeList);
            outFaceBound = new GalriVo.Geometry.Faces.FaceBound(loop, boundType, false);
            already_written.Add(inLoopId, outFaceBound);
            return true;
        }

        /// <summary>
        /// Builds an OrientedEdge around a CurveEdge between the coedge's two vertex points along
        /// its curve; returns false only for id 0 or a non-coedge, and true for every coedge it
        /// builds.
        /// </summary>
        private static bool ImportCoedge(ulong inCoedgeId, CoreTechFile inFile, Dictionary<ulong, GalriVo.Base.Editables.IReferenceable> already_written,
            out OrientedEdge outEdge)
        {
            outEdge = null;
            if (inCoedgeId == 0)
                return false;

            if (!NativeMethods.kio_object_isa(inCoedgeId, CT_OBJECT_TYPE.CT_COEDGE_TYPE))
                return false;

            GalriVo.Base.Editables.IReferenceable referenceable;
            if (already_written.TryGetValue(inCoedgeId, out referenceable))
            {
                outEdge = referenceable as OrientedEdge;
                return true;
            }

            CT_COEDGE_PROP properties = CT_COEDGE_PROP.CT_COEDGE_PROP_NONE;
            var CTError = NativeMethods.kio_coedge_ask_properties(inCoedgeId, ref properties);

            CT_ORIENTATION orientation = CT_ORIENTATION.CT_UNDEFINED;
            CTError = NativeMethods.kio_coedge_ask_orientation(inCoedgeId, ref orientation);

            ulong pEdge = 0;
            CTError = NativeMethods.kio_coedge_ask_edge(inCoedgeId, ref pEdge);

            ulong pCurve = 0;
            CTError = NativeMethods.kio_coedge_ask_edge_curve(inCoedgeId, ref pCurve);

            ulong pCurve2d = 0;
            CTError = NativeMethods.kio_coedge_ask_curve2d(inCoedgeId, ref pCurve2d);

            // When there is no 3D curve, the 2D parameter curve is used instead.
            if (pCurve == 0)
                pCurve = pCurve2d;

            Curve crv;
            bool isReversed;
            // isReversed is the curve's own sense and goes to CurveEdge, while the coedge
            // orientation goes to OrientedEdge, so the two flags stay separate. A curve id of 0
            // gives a null curve.
            ImportCurve(pCurve, inFile, already_written, out crv, out isReversed);
            CT_OBJECT_TYPE type = CT_OBJECT_TYPE.CT_OBJECT_NO_TYPE;
            CTError = NativeMethods.kio_object_ask_type(pEdge, ref type);

            //Vertices
            ulong pIndexVertex1 = 0;
            ulong pIndexVertex2 = 0;
            // Vertices are created anew for each coedge, so two coedges meeting at one point get
            // separate PointVertex objects.
            CTError = NativeMethods.kio_coedge_ask_vertices(inCoedgeId, ref pIndexVertex1, ref pIndexVertex2);

            CT_OBJECT_TYPE type1 = CT_OBJECT_TYPE.CT_OBJECT_NO_TYPE;
            CT_OBJECT_TYPE type2 = CT_OBJECT_TYPE.CT_OBJECT_NO_TYPE;

            CTError = NativeMethods.kio_object_ask_type(pIndexVertex1, ref type1);
            CTError = NativeMethods.kio_object_ask_type(pIndexVertex2, ref type2);

            CT_COORDINATE vert1 = new CT_COORDINATE();
            CT_COORDINATE vert2 = new CT_COORDINATE();

            CTError = NativeMethods.kio_point_ask_parameters(pIndexVertex1, ref vert1);
            CTError = NativeMethods.kio_point_ask_parameters(pIndexVertex2, ref vert2);

            var v1 = new GalriVo.Geometry.Vertexes.PointVertex(vert1.x, vert1.y, vert1.z);
            var v2 = new GalriVo.Geometry.Vertexes.PointVertex(vert2.x, vert2.y, vert2.z);

            var edge = new GalriVo.Geometry.Edges.CurveEdge(v1, v2, crv, isReversed);

            outEdge = new GalriVo.Geometry.Edges.OrientedEdge(edge, orientation == CT_ORIENTATION.CT_REVERSE);

            // Only the oriented edge is cached; the CurveEdge and vertices inside it are not
            // shared with other coedges.
            already_written.Add(inCoedgeId, outEdge);
            return true;
        }

        #endregion

        /// <summary>
        /// Builds a frame from an origin and a Z direction only; the X direction is left to the
        /// Frame constructor.
        /// </summary>
        private static GalriVo.Base.Geometry.Frame CreateFrame(ref CT_COORDINATE inPo, ref CT_VECTOR inVz)
        {
            var o = new GalriVo.Base.Geometry.Point(inPo.x, inPo.y, inPo.z);
            var z = new GalriVo.Base.Geometry.UnitVector(inVz.x, inVz.y, inVz.z);
            return new GalriVo.Base.Geometry.Frame(o, z);
        }

        /// <summary>
        /// The argument order (x, z, origin) differs from the two-vector overload's (origin, z).
        /// </summary>
        private static GalriVo.Base.Geometry.Frame CreateFrame(ref CT_COORDINATE inPo, ref CT_VECTOR inVz, ref CT_VECTOR inVx)
        {
            var o = new GalriVo.Base.Geometry.Point(inPo.x, inPo.y, inPo.z);
            var z = new GalriVo.Base.Geometry.UnitVector(inVz.x, inVz.y, inVz.z);
            var x = new GalriVo.Base.Geometry.UnitVector(inVx.x, inVx.y, inVx.z);
            return new GalriVo.Base.Geometry.Frame(x, z, o);
        }
    }
}
