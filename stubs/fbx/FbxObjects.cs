// Stand-in for the Autodesk FBX SDK's SWIG bindings (Autodesk.Fbx): the SDK manager, IO settings, importer,
// status, scene and its global settings. FbxImporter.Initialize reads an FBX 7.x file, binary or ASCII, with the
// stand-in's own parser (FbxParser); Import builds the scene from its Objects (Model, Geometry "Mesh", Material),
// Connections and GlobalSettings. A file that is no FBX 7.x file, or is cut short, fails Initialize with the reason
// in GetStatus(), as the SDK does. No animation, skinning, cameras, lights or writing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Autodesk.Fbx
{
    /// <summary>
    /// Base of the SDK's wrapped objects: each has a handle (its native address in the SDK).
    /// </summary>
    public class FbxEmitter : IDisposable
    {
        private HandleRef swigCPtr;
        protected bool swigCMemOwn;

        /// <summary>
        /// A new object of the stand-in, with its own handle.
        /// </summary>
        internal FbxEmitter()
        {
            this.swigCPtr = new HandleRef(this, NativeMethods.NewHandle(this));
            this.swigCMemOwn = false;
        }

        /// <summary>
        /// A wrapper over the object that inHandle addresses.
        /// </summary>
        internal FbxEmitter(IntPtr inHandle, bool inMemoryOwn)
        {
            this.swigCPtr = new HandleRef(this, inHandle);
            this.swigCMemOwn = inMemoryOwn;
        }

        internal static HandleRef getCPtr(FbxEmitter obj)
        {
            return obj == null ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Detaches this wrapper from its object, which stays alive.
        /// </summary>
        internal void clearCPtr()
        {
            this.swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        /// <summary>
        /// Frees the object's handle; a wrapper that does not own its object is only detached.
        /// </summary>
        public virtual void Dispose()
        {
            lock (this)
            {
                if (this.swigCMemOwn)
                {
                    this.swigCMemOwn = false;
                    NativeMethods.FreeHandle(this.swigCPtr.Handle);
                }
                this.swigCPtr = new HandleRef(null, IntPtr.Zero);
                GC.SuppressFinalize(this);
            }
        }
    }

    /// <summary>
    /// Base of the SDK's named objects.
    /// </summary>
    public class FbxObject : FbxEmitter
    {
        private readonly string name;

        internal FbxObject(string inName)
        {
            this.name = inName;
            this.swigCMemOwn = true;
        }

        internal FbxObject(IntPtr inHandle, bool inMemoryOwn) : base(inHandle, inMemoryOwn)
        {
            this.name = (NativeMethods.Target(inHandle) as FbxObject)?.name;
        }

        public string GetName()
        {
            return this.name;
        }

        /// <summary>
        /// Destroys the object; its handle is freed.
        /// </summary>
        public virtual void Destroy()
        {
            this.Dispose();
        }
    }

    /// <summary>
    /// The SDK's memory manager, which every object is created in.
    /// </summary>
    public class FbxManager : IDisposable
    {
        private readonly List<FbxObject> objects = new List<FbxObject>();

        private FbxManager()
        {
        }

        public static FbxManager Create()
        {
            return new FbxManager();
        }

        public void SetIOSettings(FbxIOSettings pIOSettings)
        {
        }

        /// <summary>
        /// Keeps inObject, created in this manager, until the manager is destroyed.
        /// </summary>
        internal T Add<T>(T inObject) where T : FbxObject
        {
            lock (this.objects)
                this.objects.Add(inObject);
            return inObject;
        }

        /// <summary>
        /// The version of the FBX file format the SDK writes. The stand-in writes none; it reads FBX 7.x: 7.7.0,
        /// the newest 7.x version.
        /// </summary>
        public static void GetFileFormatVersion(out int pMajor, out int pMinor, out int pRevision)
        {
            pMajor = 7;
            pMinor = 7;
            pRevision = 0;
        }

        /// <summary>
        /// Destroys the manager and every object created in it that is still alive.
        /// </summary>
        public void Dispose()
        {
            lock (this.objects)
            {
                foreach (FbxObject fbxObject in this.objects)
                    fbxObject.Destroy();
                this.objects.Clear();
            }
        }
    }

    /// <summary>
    /// Import and export settings, by property path.
    /// </summary>
    public class FbxIOSettings : FbxObject
    {
        private readonly Dictionary<string, bool> boolProperties = new Dictionary<string, bool>();

        private FbxIOSettings(string inName) : base(inName)
        {
        }

        public static FbxIOSettings Create(FbxManager pManager, string pName)
        {
            return pManager.Add(new FbxIOSettings(pName));
        }

        public void SetBoolProp(string pName, bool pValue)
        {
            this.boolProperties[pName] = pValue;
        }
    }

    /// <summary>
    /// The result of the last SDK operation: a code and its message.
    /// </summary>
    public class FbxStatus
    {
        public enum EStatusCode
        {
            eSuccess = 0,
            eFailure = 1,
            eInvalidFileVersion = 6
        }

        private EStatusCode code = EStatusCode.eSuccess;
        private string errorString = string.Empty;

        internal void SetCode(EStatusCode inCode, string inErrorString)
        {
            this.code = inCode;
            this.errorString = inErrorString;
        }

        public EStatusCode GetCode()
        {
            return this.code;
        }

        public string GetErrorString()
        {
            return this.errorString;
        }
    }

    /// <summary>
    /// Opens a file (Initialize) and imports it into a scene (Import).
    /// </summary>
    public class FbxImporter : FbxObject
    {
        private readonly FbxStatus status = new FbxStatus();
        private readonly FbxManager manager;
        private Globals.FbxProgressCallback progressCallback;
        private FbxRecord file;
        private int fileVersion;

        private FbxImporter(FbxManager inManager, string inName) : base(inName)
        {
            this.manager = inManager;
        }

        public static FbxImporter Create(FbxManager pManager, string pName)
        {
            return pManager.Add(new FbxImporter(pManager, pName));
        }

        /// <summary>
        /// Opens and reads pFileName, an FBX 7.x file (binary or ASCII). False, with the reason in GetStatus(),
        /// when the file is missing, no FBX file, cut short or of another version.
        /// </summary>
        public bool Initialize(string pFileName, int pFileFormat, FbxIOSettings pIOSettings)
        {
            this.file = null;
            this.fileVersion = 0;
            if (!File.Exists(pFileName))
            {
                this.status.SetCode(FbxStatus.EStatusCode.eFailure, "File not found");
                return false;
            }
            try
            {
                FbxRecord read = FbxParser.Parse(pFileName, out this.fileVersion);
                if (this.fileVersion / 1000 != 7)
                {
                    this.status.SetCode(FbxStatus.EStatusCode.eInvalidFileVersion, "File version not supported (FBX 7.x only)");
                    return false;
                }
                this.file = read;
            }
            catch (Exception ex)
            {
                this.status.SetCode(FbxStatus.EStatusCode.eFailure, "Unexpected file type or file corrupted: " + ex.Message);
                return false;
            }
            this.status.SetCode(FbxStatus.EStatusCode.eSuccess, string.Empty);
            return true;
        }

        public FbxStatus GetStatus()
        {
            return this.status;
        }

        /// <summary>
        /// The version of the file given to Initialize (7400 is 7.4.0); 0.0.0 when it has none.
        /// </summary>
        public void GetFileVersion(out int pMajor, out int pMinor, out int pRevision)
        {
            pMajor = this.fileVersion / 1000;
            pMinor = this.fileVersion % 1000 / 100;
            pRevision = this.fileVersion % 100;
        }

        public void SetProgressCallback(Globals.FbxProgressCallback pCallback)
        {
            this.progressCallback = pCallback;
        }

        /// <summary>
        /// Imports the file opened by Initialize into pDocument: a node per Model, a mesh per Geometry "Mesh", a
        /// Lambert material per Material, each linked to its parent node by the "OO" connections (parent 0 is the
        /// root node), and the global settings. False when no file is open.
        /// </summary>
        public bool Import(FbxScene pDocument)
        {
            if (this.file == null)
            {
                this.status.SetCode(FbxStatus.EStatusCode.eFailure, "No file opened: call Initialize first");
                return false;
            }
            Dictionary<long, FbxObject> objects = new Dictionary<long, FbxObject>();
            foreach (FbxRecord record in this.file.Child("Objects")?.Children ?? new List<FbxRecord>())
            {
                long id = Convert.ToInt64(record.Properties[0]);
                // The name is "Name\0\x01Class" in binary files, "Class::Name" in ASCII ones.
                string name = (string)record.Properties[1];
                if (name.Contains("\0\x01"))
                    name = name.Substring(0, name.IndexOf("\0\x01", StringComparison.Ordinal));
                else if (name.Contains("::"))
                    name = name.Substring(name.IndexOf("::", StringComparison.Ordinal) + 2);
                if (record.Name == "Model")
                    objects[id] = this.manager.Add(new FbxNode(name, record));
                else if (record.Name == "Geometry" && (record.Properties[2] as string) == "Mesh")
                    objects[id] = this.manager.Add(new FbxMesh(name, record));
                else if (record.Name == "Material")
                    objects[id] = this.manager.Add(new FbxSurfaceLambert(name, record));
            }
            foreach (FbxRecord connection in this.file.Child("Connections")?.Children ?? new List<FbxRecord>())
            {
                if (connection.Name != "C" || (connection.Properties[0] as string) != "OO" || !objects.TryGetValue(Convert.ToInt64(connection.Properties[1]), out FbxObject child))
                    continue;
                long parentId = Convert.ToInt64(connection.Properties[2]);
                FbxNode parent = parentId == 0 ? pDocument.GetRootNode() : objects.GetValueOrDefault(parentId) as FbxNode;
                parent?.Connect(child);
            }
            pDocument.GetGlobalSettings().Read(this.file.Child("GlobalSettings"));
            this.progressCallback?.Invoke(100f, "Import done");
            this.status.SetCode(FbxStatus.EStatusCode.eSuccess, string.Empty);
            return true;
        }
    }

    /// <summary>
    /// A scene: its global settings and its node tree under the root node.
    /// </summary>
    public class FbxScene : FbxObject
    {
        private readonly FbxGlobalSettings globalSettings = new FbxGlobalSettings();
        private readonly FbxNode rootNode = new FbxNode("RootNode");

        private FbxScene(string inName) : base(inName)
        {
        }

        public static FbxScene Create(FbxManager pManager, string pName)
        {
            return pManager.Add(new FbxScene(pName));
        }

        public FbxGlobalSettings GetGlobalSettings()
        {
            return this.globalSettings;
        }

        public FbxNode GetRootNode()
        {
            return this.rootNode;
        }

        /// <summary>
        /// The number of nodes in the scene, root included.
        /// </summary>
        public int GetNodeCount()
        {
            return this.rootNode.CountNodes();
        }

        /// <summary>
        /// Destroys the scene and every node in it.
        /// </summary>
        public override void Destroy()
        {
            this.rootNode.Destroy();
            base.Destroy();
        }
    }

    /// <summary>
    /// A scene's units and axes. A new scene is in centimetres, Y up, right-handed, as in the SDK.
    /// </summary>
    public class FbxGlobalSettings
    {
        private FbxSystemUnit systemUnit = FbxSystemUnit.cm;
        private FbxAxisSystem axisSystem = new FbxAxisSystem(FbxAxisSystem.EUpVector.eYAxis, FbxAxisSystem.EFrontVector.eParityOdd, FbxAxisSystem.ECoordSystem.eRightHanded);

        /// <summary>
        /// Takes the units (UnitScaleFactor: centimetres per unit) and axes (UpAxis, FrontAxis, CoordAxis: 0 for
        /// X, 1 for Y, 2 for Z, each with its sign) of a GlobalSettings record; what it lacks keeps its default.
        /// </summary>
        internal void Read(FbxRecord inSettings)
        {
            if (inSettings == null)
                return;
            int Value(string inName, int inDefault) => Convert.ToInt32(inSettings.Property70(inName)?[0] ?? inDefault);
            int up = Value("UpAxis", 1), front = Value("FrontAxis", 2), coord = Value("CoordAxis", 0);
            int upSign = Value("UpAxisSign", 1), frontSign = Value("FrontAxisSign", 1), coordSign = Value("CoordAxisSign", 1);
            // Parity even: the front axis is the first of the two axes other than the up axis (in X, Y, Z order);
            // odd: the second. Right-handed when coord ^ up = front, i.e. (coord, up, front) in cyclic order with
            // an even number of minus signs, or out of it with an odd one.
            int parity = front == (up == 0 ? 1 : 0) ? 1 : 2;
            bool cyclic = (up - coord + 3) % 3 == 1;
            this.axisSystem = new FbxAxisSystem((FbxAxisSystem.EUpVector)((up + 1) * upSign), (FbxAxisSystem.EFrontVector)(parity * frontSign),
                (cyclic ? 1 : -1) * coordSign * upSign * frontSign > 0 ? FbxAxisSystem.ECoordSystem.eRightHanded : FbxAxisSystem.ECoordSystem.eLeftHanded);
            this.systemUnit = new FbxSystemUnit(Convert.ToDouble(inSettings.Property70("UnitScaleFactor")?[0] ?? 1.0));
        }

        public FbxSystemUnit GetSystemUnit()
        {
            return this.systemUnit;
        }

        public FbxAxisSystem GetAxisSystem()
        {
            return this.axisSystem;
        }
    }

    /// <summary>
    /// A length unit, given by its size in centimetres.
    /// </summary>
    public class FbxSystemUnit
    {
        public static readonly FbxSystemUnit cm = new FbxSystemUnit(1.0);
        public static readonly FbxSystemUnit m = new FbxSystemUnit(100.0);

        private readonly double scaleFactor;

        public FbxSystemUnit(double pScaleFactor)
        {
            this.scaleFactor = pScaleFactor;
        }

        /// <summary>
        /// The size of this unit in pTarget units: centimetres to metres gives 0.01.
        /// </summary>
        public double GetConversionFactorTo(FbxSystemUnit pTarget)
        {
            return this.scaleFactor / pTarget.scaleFactor;
        }

        public static bool operator ==(FbxSystemUnit a, FbxSystemUnit b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a is null || b is null)
                return false;
            return a.scaleFactor == b.scaleFactor;
        }

        public static bool operator !=(FbxSystemUnit a, FbxSystemUnit b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is FbxSystemUnit unit && this == unit;
        }

        public override int GetHashCode()
        {
            return this.scaleFactor.GetHashCode();
        }
    }

    /// <summary>
    /// A scene's axes: up vector, front vector parity and handedness.
    /// </summary>
    public class FbxAxisSystem
    {
        public enum EUpVector
        {
            eXAxis = 1,
            eYAxis = 2,
            eZAxis = 3,
            eXAxisDown = -1,
            eYAxisDown = -2,
            eZAxisDown = -3
        }

        public enum EFrontVector
        {
            eParityEven = 1,
            eParityOdd = 2,
            eParityEvenNegative = -1,
            eParityOddNegative = -2
        }

        public enum ECoordSystem
        {
            eRightHanded = 0,
            eLeftHanded = 1
        }

        private readonly EUpVector upVector;
        private readonly EFrontVector frontVector;
        private readonly ECoordSystem coorSystem;

        public FbxAxisSystem(EUpVector pUpVector, EFrontVector pFrontVector, ECoordSystem pCoorSystem)
        {
            this.upVector = pUpVector;
            this.frontVector = pFrontVector;
            this.coorSystem = pCoorSystem;
        }

        public EUpVector GetUpVector()
        {
            return this.upVector;
        }

        public EFrontVector GetFrontVector()
        {
            return this.frontVector;
        }

        public ECoordSystem GetCoorSystem()
        {
            return this.coorSystem;
        }
    }
}
