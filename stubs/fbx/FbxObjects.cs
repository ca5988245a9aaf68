// Stand-in for the Autodesk FBX SDK's SWIG bindings (Autodesk.Fbx): the SDK manager, IO settings, importer,
// status, scene and its global settings. The stand-in holds no FBX parser: like the SDK when it cannot open a
// file, FbxImporter.Initialize returns false and GetStatus() tells why, so the caller's own error path runs.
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
        /// The version of the FBX file format the SDK writes. The stand-in reads and writes no FBX format: 0.0.0.
        /// </summary>
        public static void GetFileFormatVersion(out int pMajor, out int pMinor, out int pRevision)
        {
            pMajor = 0;
            pMinor = 0;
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
    /// Opens a file (Initialize) and imports it into a scene (Import). The stand-in opens no file.
    /// </summary>
    public class FbxImporter : FbxObject
    {
        private readonly FbxStatus status = new FbxStatus();
        private Globals.FbxProgressCallback progressCallback;

        private FbxImporter(string inName) : base(inName)
        {
        }

        public static FbxImporter Create(FbxManager pManager, string pName)
        {
            return pManager.Add(new FbxImporter(pName));
        }

        /// <summary>
        /// Opens pFileName for import. The stand-in has no FBX reader, so it answers as the SDK does for a file
        /// it cannot open: false, with the reason in GetStatus().
        /// </summary>
        public bool Initialize(string pFileName, int pFileFormat, FbxIOSettings pIOSettings)
        {
            if (!File.Exists(pFileName))
                this.status.SetCode(FbxStatus.EStatusCode.eFailure, "File not found");
            else
                this.status.SetCode(FbxStatus.EStatusCode.eFailure, "Unexpected file type: no FBX reader in this build (FBX SDK stand-in)");
            return false;
        }

        public FbxStatus GetStatus()
        {
            return this.status;
        }

        /// <summary>
        /// The version of the file opened by Initialize; 0.0.0 while none is open.
        /// </summary>
        public void GetFileVersion(out int pMajor, out int pMinor, out int pRevision)
        {
            pMajor = 0;
            pMinor = 0;
            pRevision = 0;
        }

        public void SetProgressCallback(Globals.FbxProgressCallback pCallback)
        {
            this.progressCallback = pCallback;
        }

        /// <summary>
        /// Imports the file opened by Initialize into pDocument. No file is ever open in the stand-in: false.
        /// </summary>
        public bool Import(FbxScene pDocument)
        {
            this.status.SetCode(FbxStatus.EStatusCode.eFailure, "No file opened: call Initialize first");
            return false;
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
        private readonly FbxSystemUnit systemUnit = FbxSystemUnit.cm;
        private readonly FbxAxisSystem axisSystem = new FbxAxisSystem(FbxAxisSystem.EUpVector.eYAxis, FbxAxisSystem.EFrontVector.eParityOdd, FbxAxisSystem.ECoordSystem.eRightHanded);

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
