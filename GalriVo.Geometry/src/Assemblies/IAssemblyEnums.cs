/*
 * Interfaces for a tree of assemblies made of items, which may be assemblies or shapes. IAssembly
 * joins IAssemblyItem and IAssemblyContainer with the shape, constraint, representation and
 * occurrence contracts, so one object is both a placed child and a parent. Callers walk the tree
 * through indexed access or recursive collection into sets.
 */
namespace GalriVo.Geometry.Assemblies
{
    public interface IAssembliesAssembly : IAssembly, IAssemblyContainer
    {
        /// <summary>
        /// The inManageUndoRedo flag lets the caller choose whether the addition gets undo and redo
        /// support.
        /// </summary>
        void AddAssembly(IAssembly inAssembly, bool inManageUndoRedo);

        void AddAssemblyRaw(IAssembly inAssembly);
    }

    public interface IAssembly : IAssemblyItem, IAssemblyContainer, GalriVo.Geometry.Shapes.IShapesContainer, GalriVo.Geometry.Mechanisms.IConstrainable, GalriVo.Geometry.Representations.IRepresentationItem, GalriVo.Base.Editables.IOccurrencable, GalriVo.Geometry.Providers.IGeometricalInformationsProvider, GalriVo.Base.Documents.IExternalPathProvider
    {
        bool IsOccurrence { get; }

        System.Collections.Generic.HashSet<IAssembly> GetChildAssemblies();

        System.Collections.Generic.HashSet<GalriVo.Geometry.Shapes.IShape> GetDependantShapes();

        IAssembly CreateOccurrenceItem(FrameRef inFrame, string inUserName, int inId, int inNb);

        event AssemblyChangedEventHandler AssemblyChanged;

        bool Contains(GalriVo.Geometry.Scenes.ISceneObject inSceneObject);
    }

    public interface IAssemblyContainer
    {
        int AssembliesCount { get; }

        IAssembly GetAssembly(int inIndex);

        /// <summary>
        /// Results go into a set the caller supplies, so an assembly reached more than once is held
        /// only once.
        /// </summary>
        void GetAssembliesRecursively(System.Collections.Generic.HashSet<IAssembly> inSet);

        /// <summary>
        /// The predicate lets the caller limit which assemblies are collected during the recursive
        /// walk.
        /// </summary>
        void GetAssembliesRecursively(System.Collections.Generic.HashSet<IAssembly> inSet, System.Func<IAssembly, bool> inPredicate);

        System.Collections.Generic.HashSet<GalriVo.Geometry.Scenes.ISceneObject> GetRecursivelySceneObjects();
    }

    public interface IAssemblyItem : Scenes.IPositionableSceneObject
    {
        /// <summary>
        /// These use the try pattern: a true result comes with the out parameter holding the typed
        /// item.
        /// </summary>
        bool IsAssembly(out IAssembly outAssembly);

        bool IsShape(out GalriVo.Geometry.Shapes.IShape outShape);
    }

    public interface IAssemblyReference : Scenes.IPositionableSceneObjectReference
    {
        IAssembly Assembly { get; }
    }
}
