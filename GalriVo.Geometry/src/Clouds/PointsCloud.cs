/*
 * Holds a cloud of colored points as one or more renderings, each with a mesh of 16-byte vertices.
 * The constructors build a single rendering, which InsertPoint fills by index. Split regroups that
 * single rendering into a grid of chunks no larger than a given size, with one rendering per
 * non-empty chunk. When density is limited, each chunk is further reduced through CloudBox.Split
 * and DensityBox to one averaged point per small cell. PointsNumber, GetVertex, GetPoint and the
 * box computations treat all renderings as one concatenated list of points.
 */
using GalriVo.Base;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Core.Types;
using GalriVo.Core.UI;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Shapes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Attributes;
using Unity.IL2CPP.CompilerServices;

namespace GalriVo.Geometry.Clouds;

[DebuggerDisplay("PointsCloud '{UserName}' PointsNumber={PointsNumber}")]
[DataContract]
[KnownType("GetKnownType")]
public sealed class PointsCloud : Shape, IPointsCloudShape
{
    public override bool IsMesh => false;

    /// <summary>
    /// Sums the vertex counts of every rendering, and returns 0 when Renderings is null.
    /// </summary>
    public int PointsNumber
    {
        get
        {
            int anResult = 0;

            if (this.Renderings == null)
                return anResult;

            for (int i = 0; i < this.Renderings.Length; i++)
                anResult += this.Renderings[i].Mesh.Vertexes16.Length;

            return anResult;
        }
    }

    /// <summary>
    /// Creates one rendering with no vertex array; the known-object delegate at 539 uses this form.
    /// </summary>
    public PointsCloud()
    {
        this.Renderings = new Rendering[]
        {
            new Rendering()
            {
                Mesh = new RenderingMesh()
                {
                    VertexSize = RenderingVertexSize.Bytes16,
                    Vertexes16 = null
                }
            }
        };
    }

    /// <summary>
    /// Allocates inSize default vertices. InsertPoint then overwrites them by index and grows
    /// MeshBox as it goes.
    /// </summary>
    public PointsCloud(int inSize)
    {
        this.Renderings = new Rendering[]
        {
            new Rendering()
            {
                Mesh = new RenderingMesh()
                {
                    VertexSize = RenderingVertexSize.Bytes16,
                    Vertexes16 = new RenderingColoredVertex16[inSize]
                }
            }
        };
    }

    /// <summary>
    /// Keeps the array and box exactly as given. Split sizes its grid from this MeshBox, not from
    /// the vertices.
    /// </summary>
    public PointsCloud(RenderingColoredVertex16[] inVertexes, RangeF3D inBox)
    {
        this.Renderings = new Rendering[]
        {
            new Rendering()
            {
                Mesh = new RenderingMesh()
                {
                    VertexSize = RenderingVertexSize.Bytes16,
                    Vertexes16 = inVertexes,
                    MeshBox = inBox
                }
            }
        };
    }

    /// <summary>
    /// Deserialization path, reached through the reader delegate at 544.
    /// </summary>
    private PointsCloud(IReader inReader)
        : base(inReader)
    {

    }

    public PointsCloud(PointsCloud inPointsCloud)
        : this(inPointsCloud, null)
    {

    }

    /// <summary>
    /// Clone and Copy both route here, handing the copying options to the base class.
    /// </summary>
    public PointsCloud(PointsCloud inPointsCloud, CopyingInfos inInfos)
        : base(inPointsCloud, inInfos)
    {

    }

    public override bool CanChangeColor
    {
        get
        {
            return false;
        }
    }

    public override bool Equals(object obj)
    {
        return this.Equals(obj as PointsCloud);
    }

    /// <summary>
    /// Recomputes the box from the points themselves, extending an empty range by every vertex of
    /// every rendering. Null vertex arrays are skipped.
    /// </summary>
    public override Range3D ComputeBox()
    {
        Range3D result = Range3D.Empty;

        if (this.Renderings == null)
            return result;

        for (int i = 0; i < this.Renderings.Length; i++)
        {
            Rendering rendering = this.Renderings[i];

            RenderingColoredVertex16[] vertexes;
            vertexes = rendering.Mesh.Vertexes16;
            if (vertexes != null)
                for (int j = 0; j < vertexes.Length; j++)
                {
                    RenderingColoredVertex16 vertex;
                    vertex = vertexes[j];
                    result.Extend(vertex.X, vertex.Y, vertex.Z);
                }
        }
        return result;
    }

    /// <summary>
    /// Expresses each point in the frame's axes by subtracting the origin and taking a dot product
    /// with each unit axis. For example, with origin (1,0,0) and Vx=(0,1,0), the point (1,2,0)
    /// gives r=(0,2,0) and cx=2. The frame values are converted to float once, outside the loop.
    /// </summary>
    public override Range3D ComputeOrientedBox(Frame inFrame)
    {
        Range3D result = Range3D.Empty;

        if (this.Renderings == null)
            return result;

        Point po = inFrame.Po;
        float pox = (float)po.X;
        float poy = (float)po.Y;
        float poz = (float)po.Z;

        UnitVector vx = inFrame.Vx;
        float vxx = (float)vx.X;
        float vxy = (float)vx.Y;
        float vxz = (float)vx.Z;

        UnitVector vy = inFrame.Vy;
        float vyx = (float)vy.X;
        float vyy = (float)vy.Y;
        float vyz = (float)vy.Z;

        UnitVector vz = inFrame.Vz;
        float vzx = (float)vz.X;
        float vzy = (float)vz.Y;
        float vzz = (float)vz.Z;

        for (int i = 0; i < this.Renderings.Length; i++)
        {
            Rendering rendering = this.Renderings[i];

            RenderingColoredVertex16[] vertexes;
            vertexes = rendering.Mesh.Vertexes16;
            if (vertexes != null)
                for (int j = 0; j < vertexes.Length; j++)
                {
                    RenderingColoredVertex16 vertex;
                    vertex = vertexes[j];
                    float rx = vertex.X - pox;
                    float ry = vertex.Y - poy;
                    float rz = vertex.Z - poz;
                    float cx = rx * vxx + ry * vxy + rz * vxz;
                    float cy = rx * vyx + ry * vyy + rz * vyz;
                    float cz = rx * vzx + ry * vzy + rz * vzz;
                    result.Extend(cx, cy, cz);
                }
        }
        return result;
    }


    /// <summary>
    /// Guards the lazy creation so that concurrent callers all receive the same shared material
    /// instance.
    /// </summary>
    static readonly object ThreadLock = new object();
    static IMaterial defaultMaterial = null;
    static IMaterial DefaultMaterial
    {
        get
        {
            lock (ThreadLock)
            {
                if (defaultMaterial == null)
                    defaultMaterial = new DefaultPointsCloudMaterial();

                return defaultMaterial;
            }
        }
    }

    public override IMaterial GetDefaultMaterial()
    {
        return PointsCloud.DefaultMaterial;
    }

    public override bool CanChangeMaterial
    {
        get
        {
            return false;
        }
    }

    public override byte HasTransparency
    {
        get
        {
            return 255;
        }
    }

    /// <summary>
    /// Overwrites a slot in rendering 0 and does not shift other points, so the array must already
    /// be large enough. After Split, rendering 0 holds only the first chunk rather than the whole
    /// cloud.
    /// </summary>
    public void InsertPoint(int inIndex, RenderingColoredVertex16 inPoint)
    {
        RenderingMesh mesh = this.Renderings[0].Mesh;
        mesh.Vertexes16[inIndex] = inPoint;
        mesh.MeshBox.Extend(inPoint.X, inPoint.Y, inPoint.Z);
    }

    /// <summary>
    /// Uses chunks of at most 1 unit per axis and keeps every point.
    /// </summary>
    public void Split()
    {
        this.Split(1f, false, 1e-06f, CancellationToken.None, null);
    }

    /// <summary>
    /// Builds a grid of chunks over MeshBox and assigns each vertex index to a chunk. Empty chunks
    /// are dropped, and the rest are turned into renderings in parallel. Renderings is replaced
    /// only after every chunk has finished. Any exception, including cancellation surfacing through
    /// ForRange, is logged and leaves the existing renderings untouched. The method does nothing
    /// unless there is exactly one rendering.
    /// </summary>
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public void Split(float inChunkMaxSize, bool inLimitDensity, float inMaximumDensity, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
        if (this.Renderings == null || this.Renderings.Length != 1)
            return;

        try
        {
            // The cube root turns the value into the edge length of a cubic cell for
            // CloudBox.Split; for example, 1e-06 gives 0.01.
            float maximumDensity = (float)Math.Pow(inMaximumDensity, 1.0 / 3.0);

            RenderingMesh mesh = this.Renderings[0].Mesh;

            RangeF3D box = mesh.MeshBox;

            if (box.IsEmpty)
                return;

            // Shows the organization message at 0% before any work starts.
            if (inProgress != null)
            {
                IProgressHelper progressHelper = ApplicationContext.Current.FindHelper<IProgressHelper>();
                if (progressHelper != null)
                    progressHelper.Progress(Geometry.Properties.Resources.Progress_PointsCloudOrganization, new ProgressValue(0));
            }

            RenderingColoredVertex16[] vertexes = mesh.Vertexes16;

            float xSpan = box.XSpan;
            float ySpan = box.YSpan;
            float zSpan = box.ZSpan;

            // A flat axis is given the span of one chunk, so the division below never computes 0/0.
            if (xSpan == 0) xSpan = inChunkMaxSize;
            if (ySpan == 0) ySpan = inChunkMaxSize;
            if (zSpan == 0) zSpan = inChunkMaxSize;

            float xMin = box.XMin;
            float yMin = box.YMin;
            float zMin = box.ZMin;

            // An axis shorter than the chunk size keeps its whole span as one chunk. A span of
            // zero would make the division below 0/0, so a flat axis was widened above.
            float chunkXSpan = xSpan > inChunkMaxSize ? inChunkMaxSize : xSpan;
            float chunkYSpan = ySpan > inChunkMaxSize ? inChunkMaxSize : ySpan;
            float chunkZSpan = zSpan > inChunkMaxSize ? inChunkMaxSize : zSpan;

            // Takes the floor of the chunk count, rounds it up below when chunks fall short, and
            // then shrinks the chunk span so the chunks tile the span exactly. For example, span
            // 2.5 with chunk 1 gives floor 2; since 2 < 2.5 the count becomes 3, and the span
            // becomes 0.8333.
            int xSize = (int)(xSpan / chunkXSpan);
            int ySize = (int)(ySpan / chunkYSpan);
            int zSize = (int)(zSpan / chunkZSpan);

            if (xSize * chunkXSpan < xSpan)
                xSize++;

            if (ySize * chunkYSpan < ySpan)
                ySize++;

            if (zSize * chunkZSpan < zSpan)
                zSize++;

            chunkXSpan = xSpan / xSize;
            chunkYSpan = ySpan / ySize;
            chunkZSpan = zSpan / zSize;

            // Builds a jagged x/y/z grid. Each CloudBox starts with an index list of capacity
            // 5000.
            CloudBox[][][] cloudBoxes = new CloudBox[xSize][][];
            for (int xi = 0; xi < xSize; xi++)
            {
                float xStart = xMin + xi * chunkXSpan;
                CloudBox[][] cloudBox0 = new CloudBox[ySize][];
                for (int yi = 0; yi < ySize; yi++)
                {
                    float yStart = yMin + yi * chunkYSpan;
                    CloudBox[] cloudBox1 = new CloudBox[zSize];
                    for (int zi = 0; zi < zSize; zi++)
                    {
                        float zStart = zMin + zi * chunkZSpan;
                        cloudBox1[zi] = new CloudBox(5000, new RangeF3D(new PointF(xStart, yStart, zStart), new PointF(xStart + chunkXSpan, yStart + chunkYSpan, zStart + chunkZSpan)));
                    }
                    cloudBox0[yi] = cloudBox1;
                }
                cloudBoxes[xi] = cloudBox0;
            }

            // Stores indices into the shared vertex array, not copies of the vertices. A point at
            // the maximum coordinate computes an index equal to the size, for example
            // (xSpan)/chunkXSpan = xSize, and is clamped into the last chunk.
            for (int i = 0; i < vertexes.Length; i++)
            {
                RenderingColoredVertex16 vertex = vertexes[i];
                float x = vertex.X;
                float y = vertex.Y;
                float z = vertex.Z;
                int xg = (int)((x - xMin) / chunkXSpan);
                if (xg >= xSize)
                    xg = xSize - 1;

                int yg = (int)((y - yMin) / chunkYSpan);
                if (yg >= ySize)
                    yg = ySize - 1;

                int zg = (int)((z - zMin) / chunkZSpan);
                if (zg >= zSize)
                    zg = zSize - 1;

                cloudBoxes[xg][yg][zg].Indices.Add(i);
            }

            // The first pass numbers the non-empty chunks in x, y, z order. Each Id becomes that
            // chunk's slot in newRenderings, so the output order does not depend on how the
            // parallel work is scheduled.
            int cloudIndex = 0;
            for (int xi = 0; xi < cloudBoxes.Length; xi++)
                foreach (CloudBox[] cloudBox0 in cloudBoxes[xi])
                    foreach (CloudBox cloudBox in cloudBox0)
                        if (cloudBox.Indices.Count != 0)
                            cloudBox.Id = cloudIndex++;

            // The second pass collects the non-empty chunks in the same order, so boxes[k].Id
            // equals k.
            CloudBox[] boxes = new CloudBox[cloudIndex];
            cloudIndex = 0;
            for (int xi = 0; xi < cloudBoxes.Length; xi++)
                foreach (CloudBox[] cloudBox0 in cloudBoxes[xi])
                    foreach (CloudBox cloudBox in cloudBox0)
                        if (cloudBox.Indices.Count != 0)
                        {
                            boxes[cloudIndex] = cloudBox;
                            cloudIndex++;
                        }

            Rendering[] newRenderings = new Rendering[cloudIndex];

            // Dividing by count/100 turns the processed count into a percentage. For example, with
            // 250 chunks progressEnd is 2.5, so after 5 chunks the reported value is 2.
            double progressEnd = cloudIndex / 100.0;
            int progress = 0;
            int lastProgress = 0;

            ParallelOptions po = new ParallelOptions()
            {
                CancellationToken = inCancellationToken,
                MaxDegreeOfParallelism = Environment.ProcessorCount * 2
            };

            ForRange(0, boxes.Length, (int start, int end) =>
            {
                for (int i = end - 1; i >= start; i--)
                {
                    Interlocked.Increment(ref progress);

                    if (inProgress != null)
                    {
                        int currentProgress = (int)(progress / progressEnd);
                        if (currentProgress > lastProgress)
                        {
                            lastProgress = currentProgress;
                            inProgress.Report(new ProgressValue(currentProgress));
                        }
                    }

                    CloudBox cloudBox = boxes[i];

                    RangeF3D cloudBoxRange = RangeF3D.Empty;
                    RenderingColoredVertex16[] cloud;

                    // With a density limit, the chunk is reduced to one averaged point per
                    // occupied cell. Otherwise its points are copied unchanged, and in both cases
                    // the chunk's own box is fitted as they are added.
                    if (inLimitDensity)
                    {
                        cloud = cloudBox.Split(maximumDensity, vertexes);

                        for (int j = 0; j < cloud.Length; j++)
                        {
                            RenderingColoredVertex16 vertex = cloud[j];
                            cloudBoxRange.Extend(vertex.X, vertex.Y, vertex.Z);
                        }
                    }
                    else
                    {
                        cloud = new RenderingColoredVertex16[cloudBox.Indices.Count];

                        for (int j = 0; j < cloudBox.Indices.Count; j++)
                        {
                            RenderingColoredVertex16 vertex = vertexes[cloudBox.Indices[j]];
                            cloud[j] = vertex;
                            cloudBoxRange.Extend(vertex.X, vertex.Y, vertex.Z);
                        }
                    }

                    cloudBoxRange.FixFlatRange();

                    RenderingMesh newMesh = new RenderingMesh()
                    {
                        Vertexes16 = cloud,
                        VertexSize = RenderingVertexSize.Bytes16,
                        MeshBox = cloudBoxRange,
                    };

                    Rendering rendering = new Rendering() { Mesh = newMesh };
                    // Each chunk writes only its own slot, so the parallel ranges never write to
                    // the same array entry.
                    newRenderings[cloudBox.Id] = rendering;
                    // Checks for cancellation after each chunk. The exception is collected by
                    // ForRange and then reaches the catch at 448.
                    po.CancellationToken.ThrowIfCancellationRequested();
                }
            }, po);

            this.Renderings = newRenderings;
        }
        catch (Exception e)
        {
            LogHelper.Exception("PointsCloud.Split", e);
        }
    }

    /// <summary>
    /// Splits the index range into contiguous sub-ranges, where Item2 is exclusive, and runs them
    /// with Parallel.ForEach. Exceptions from inAction are queued so that one failing range does
    /// not hide the others, and they are rethrown together as one AggregateException.
    /// </summary>
    static void ForRange(int inFromInclusive, int inToExclusive, Action<int, int> inAction, ParallelOptions inParallelOptions)
    {
        var rangePartitioner = Partitioner.Create(inFromInclusive, inToExclusive);
        var exceptions = new ConcurrentQueue<Exception>();

        Parallel.ForEach(rangePartitioner, inParallelOptions, (range) =>
        {
            try
            {
                inAction(range.Item1, range.Item2);
            }
            catch (Exception ex)
            {
                exceptions.Enqueue(ex);
            }
        });

        if (exceptions.Count > 0)
            throw new AggregateException("PointsCloud.Split : Exception(s) in ForRange", exceptions);
    }

    /// <summary>
    /// Walks the renderings as if their arrays were concatenated. For example, with lengths 3 and
    /// 5, index 4 skips the first array (4-3=1) and returns the second array's element 1. An index
    /// past the total throws ArgumentOutOfRangeException.
    /// </summary>
    public RenderingColoredVertex16 GetVertex(int inIndex)
    {
        int index = inIndex;

        for (int i = 0; i < this.Renderings.Length; i++)
        {
            RenderingColoredVertex16[] vertexex = this.Renderings[i].Mesh.Vertexes16;

            if (index >= vertexex.Length)
                index -= vertexex.Length;
            else
                return vertexex[index];
        }

        throw new ArgumentOutOfRangeException(nameof(inIndex));
    }
    
    /// <summary>
    /// Uses the same concatenated walk as GetVertex, but returns only the position.
    /// </summary>
    public PointF GetPoint(int inIndex)
    {
        int index = inIndex;

        for (int i = 0; i < this.Renderings.Length; i++)
        {
            RenderingColoredVertex16[] vertexex = this.Renderings[i].Mesh.Vertexes16;

            if (index >= vertexex.Length)
                index -= vertexex.Length;
            else
            {
                RenderingColoredVertex16 vertex = vertexex[index];
                return new PointF(vertex.X, vertex.Y, vertex.Z);
            }
        }

        throw new ArgumentOutOfRangeException(nameof(inIndex));
    }

    public override IStreamableSceneObject Streamable => null;

    /// <summary>
    /// Always succeeds, returning a reference to point inPointId of this cloud.
    /// </summary>
    public bool TryGetNearestPointProvider(IPointsCloudShape inOwner, Point inPoint, double inDistance, int inPointId, out IPointProviderReference outReference)
    {
        outReference = new PointInCloudReference(this, inPointId);
        return true;
    }

    public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
    {
        return new PointsCloudMeshMaker(inParameters, inOwner, this);
    }

    /// <summary>
    /// DataContract known-type hook that returns every type registered with the known-object
    /// factory.
    /// </summary>
    [Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
        return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    private static readonly Guid TypeIdentifier = new Guid("6BF57BB6-A71B-4513-9790-F0B2BC851BA8");
    public override Guid GetTypeIdentifier()
    {
        return PointsCloud.TypeIdentifier;
    }

    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
        return () => new PointsCloud();
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
        return (IReader reader) => new PointsCloud(reader);
    }

    public override Type[] GetKnownTypes()
    {
        return new Type[]
        {
            typeof(PointsCloud)
        };
    }

    public override object Clone()
    {
        return new PointsCloud(this);
    }

    public override object Copy(CopyingInfos inInfos)
    {
        return new PointsCloud(this, inInfos);
    }

    /// <summary>
    /// Accumulates points so that a cell can be replaced by their average. Positions are summed as
    /// doubles and color channels as longs, so large cells keep their totals. Get divides by count
    /// and therefore needs a non-zero Count; the Split loops check this. Channels truncate, so R
    /// values 10 and 21 give 31/2 = 15.
    /// </summary>
    private class DensityBox
    {
        private int count;
        private double x;
        private double y;
        private double z;
        private long r;
        private long g;
        private long b;
        private long a;

        public int Count
        {
            get
            {
                return count;
            }
        }

        /// <summary>
        /// Resets all totals so that a cached instance can be reused by the next chunk.
        /// </summary>
        public void Init()
        {
            count = 0;
            x = 0;
            y = 0;
            z = 0;
            r = 0;
            g = 0;
            b = 0;
            a = 0;
        }

        public DensityBox()
        {
            count = 0;
            x = 0;
            y = 0;
            z = 0;
            r = 0;
            g = 0;
            b = 0;
            a = 0;
        }

        public void Add(RenderingColoredVertex16 inPoint)
        {
            count++;
            x += inPoint.X;
            y += inPoint.Y;
            z += inPoint.Z;
            r += inPoint.R;
            g += inPoint.G;
            b += inPoint.B;
            a += inPoint.A;
        }

        public RenderingColoredVertex16 Get()
        {
            float vx = (float)(x / count);
            float vy = (float)(y / count);
            float vz = (float)(z / count);
            byte vr = (byte)(r / count);
            byte vg = (byte)(g / count);
            byte vb = (byte)(b / count);
            byte va = (byte)(a / count);
            return new RenderingColoredVertex16(vx, vy, vz, vr, vg, vb, va);
        }
    }

    /// <summary>
    /// One grid chunk: its range, plus the indices of its vertices in the shared array. Id stays -1
    /// until the outer Split numbers the non-empty chunks.
    /// </summary>
    private class CloudBox
    {
        private readonly RangeF3D range;
        public List<int> Indices;
        public int Id;

        public int Count
        {
            get
            {
                if (this.Indices != null)
                    return this.Indices.Count;
                return 0;
            }
        }

        public CloudBox(int inSize, RangeF3D inRange)
        {
            this.range = inRange;
            // An inSize of -1 leaves Indices null; Add then creates the list on first use and
            // Count reports 0.
            this.Indices = inSize == -1 ? null : new List<int>(inSize);
            this.Id = -1;
        }

        public void Add(int inId)
        {
            if (this.Indices == null)
                this.Indices = new List<int>(10);

            this.Indices.Add(inId);
        }

        /// <summary>
        /// Each thread has its own cache, so parallel chunks never share cells. The weak reference
        /// lets the garbage collector reclaim the array between runs.
        /// </summary>
        [ThreadStatic]
        static WeakReference cache;

        /// <summary>
        /// Reuses the cached array when it is large enough and resets every entry in it, including
        /// entries beyond inCapacity. The returned array can therefore be longer than requested;
        /// the extra cells stay empty and Split skips them.
        /// </summary>
        static DensityBox[] GetCache(int inCapacity)
        {
            DensityBox[] densityBoxs = cache?.Target as DensityBox[];

            if (densityBoxs == null || densityBoxs.Length < inCapacity)            
            {
                densityBoxs = new DensityBox[inCapacity];
                for (int i = 0; i < densityBoxs.Length; i++)
                    densityBoxs[i] = new DensityBox();

                cache = new WeakReference(densityBoxs);
            }
            else
            {
                for (int i = 0; i < densityBoxs.Length; i++)
                    densityBoxs[i].Init();
            }

            return densityBoxs;
        }

        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        public RenderingColoredVertex16[] Split(float inChunkMaxSize, RenderingColoredVertex16[] inPoints)
        {
            float xSpan = this.range.XSpan;
            float ySpan = this.range.YSpan;
            float zSpan = this.range.ZSpan;

            float xMin = this.range.XMin;
            float yMin = this.range.YMin;
            float zMin = this.range.ZMin;

            float chunkXSpan = xSpan > inChunkMaxSize ? inChunkMaxSize : xSpan;
            float chunkYSpan = ySpan > inChunkMaxSize ? inChunkMaxSize : ySpan;
            float chunkZSpan = zSpan > inChunkMaxSize ? inChunkMaxSize : zSpan;

            int xSize = (int)(xSpan / chunkXSpan);
            int ySize = (int)(ySpan / chunkYSpan);
            int zSize = (int)(zSpan / chunkZSpan);

            if (xSize * chunkXSpan < xSpan)
                xSize++;

            if (ySize * chunkYSpan < ySpan)
                ySize++;

            if (zSize * chunkZSpan < zSpan)
                zSize++;

            chunkXSpan = xSpan / xSize;
            chunkYSpan = ySpan / ySize;
            chunkZSpan = zSpan / zSize;

            int cellCount = xSize * ySize * zSize;
            var cells = GetCache(cellCount);

            for (int i = 0; i < this.Indices.Count; i++)
            {
                RenderingColoredVertex16 vertex = inPoints[this.Indices[i]];
                float x = vertex.X;
                float y = vertex.Y;
                float z = vertex.Z;
                int xg = (int)((x - xMin) / chunkXSpan);
                if (xg >= xSize)
                    xg = xSize - 1;

                int yg = (int)((y - yMin) / chunkYSpan);
                if (yg >= ySize)
                    yg = ySize - 1;

                int zg = (int)((z - zMin) / chunkZSpan);
                if (zg >= zSize)
                    zg = zSize - 1;
                
                // Flattens the cell index with x varying fastest, then y, then z. For example,
                // with xSize 4 and ySize 3, cell (1,2,1) maps to 1+8+12 = 21.
                int ix = xg + xSize * yg + xSize * ySize * zg;
                cells[ix].Add(vertex);
            }

            // Counts occupied cells first so that the result array can be allocated at its exact
            // size, then fills it in the same order.
            int newSize = 0;
            for (int i = 0; i < cells.Length; i++)
                if (cells[i].Count != 0)
                    newSize++;

            RenderingColoredVertex16[] newPoints = new RenderingColoredVertex16[newSize];
            newSize = 0;
            for (int i = 0; i < cells.Length; i++)
            {
                DensityBox cell = cells[i];
                if (cell.Count != 0)
                {
                    newPoints[newSize] = cell.Get();
                    newSize++;
                }
            }

            return newPoints;
        }
    }
}
