using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

using ACT = GalriVo.Base.Actions;
using ATTRS = GalriVo.Base.Attributes;
using BCOMPS = GalriVo.Base.Comparers;
using COMPS = GalriVo.Geometry.Comparers;
using CTX = GalriVo.Base.Context;
using DOC = GalriVo.Base.Documents;
using EXT = GalriVo.Base.Extensions;
using FMTD = GalriVo.Base.Formats;
using FRMW = GalriVo.Base.RW;
using GEO = GalriVo.Base.Geometry;
using REPS = GalriVo.Geometry.Representations;
using RES = GalriVo.Geometry.Properties.Resources;
using ACBS = GalriVo.Base.Actions;
using EDI = GalriVo.Base.Editables;
using MEC = GalriVo.Geometry.Mechanisms;
using SceneObject = GalriVo.Geometry.Scenes.SceneObject;
using ISceneObject = GalriVo.Geometry.Scenes.ISceneObject;
using PositionableSceneObject = GalriVo.Geometry.Scenes.PositionableSceneObject;
using SHP = GalriVo.Geometry.Shapes;
using MAC = GalriVo.Geometry.Macros;
using UI = GalriVo.Geometry.UI;

namespace GalriVo.Geometry.Assemblies
{
	/// <summary>
	/// BaseAssembly
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public abstract class BaseAssembly : PositionableSceneObject, IAssembly, IEquatable<BaseAssembly>
	{
		#region Abstract members

		/// <summary>
		/// Is this assembly an occurrence
		/// </summary>
		public abstract bool IsOccurrence { get; }

		/// <summary>
		/// Does this assembly contain the given scene object
		/// </summary>
		/// <param name="inSceneObject">Scene object</param>
		/// <returns>True if contained</returns>
		public abstract bool Contains(ISceneObject inSceneObject);

		/// <summary>
		/// Number of child assemblies
		/// </summary>
		public abstract int AssembliesCount { get; }

		/// <summary>
		/// Get a child assembly
		/// </summary>
		/// <param name="inIndex">Index</param>
		/// <returns>Child assembly</returns>
		public abstract IAssembly GetAssembly(int inIndex);

		/// <summary>
		/// Get the shapes of this assembly
		/// </summary>
		/// <param name="inShapes">Shapes set</param>
		public abstract void GetShapes(HashSet<SHP.IShape> inShapes);

		/// <summary>
		/// Number of shapes
		/// </summary>
		public abstract int ShapesCount { get; }

		/// <summary>
		/// Get a shape
		/// </summary>
		/// <param name="inIndex">Index</param>
		/// <returns>Shape</returns>
		public abstract SHP.IShape GetShape(int inIndex);

		/// <summary>
		/// Create an occurrence of this assembly
		/// </summary>
		/// <param name="inInfos">Occurrencing informations</param>
		/// <returns>Occurrence</returns>
		public abstract object Occurrence(EDI.OccurrencingInfos inInfos);

		#endregion Abstract members

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <remarks> If base is not a PositionableSceneObject, modify it in your constructor</remarks>
		protected BaseAssembly()
		{ }

		/// <summary>
		/// Generic reader constructor
		/// </summary>
		/// <param name="inReader">Reader</param>
		/// <remarks> If base is not a PositionableSceneObject, modify it in your constructor</remarks>
		protected BaseAssembly(FRMW.Serializers.IReader inReader)
			: base(inReader)
		{ }

		/// <summary>
		/// Generic copy constructor
		/// <para> Recursrsively called by given item constructors. Not to be deleted</para>
		/// </summary>
		/// <param name="inBaseAssembly">BaseAssembly</param>
		protected BaseAssembly(BaseAssembly inBaseAssembly)
			: this(inBaseAssembly, (EDI.CopyingInfos)null) { }

		/// <summary>
		/// Generic copy constructor
		/// <para> Recursrsively called by given item constructors. Not to be deleted</para>
		/// </summary>
		/// <param name="inBaseAssembly">BaseAssembly</param>
		protected BaseAssembly(BaseAssembly inBaseAssembly, EDI.CopyingInfos inInfos)
			: base(inBaseAssembly, inInfos)
		{ }

		/// <summary>
		/// Occurrence constructor
		/// </summary>
		/// <param name="inBaseAssembly">BaseAssembly</param>
		/// <param name="inInfos">Occurrencing informations, i.e., any creation-time parameters that are needed for creating an identical object, except for :
		/// <para>i) UserName</para>
		/// <para>ii) UID</para>
		/// </param>
		protected BaseAssembly(BaseAssembly inBaseAssembly, AssemblyOccurrencingInfos inInfos)
			: base(inBaseAssembly, inInfos)
		{ }

		#endregion Constructors

		#region IEditable Interface

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			// Any object that is not a BaseAssembly, including null, reaches the typed overload as
			// null and compares unequal.
			return Equals(obj as BaseAssembly);
		}

		#endregion

		#region Public methods

		/// <inheritdoc />
		public virtual GEO.Frame GetItemDefinedTransformationFrame()
		{
			// An assembly with no frame reference is treated as sitting at the global origin
			// frame.
			return Frame != null ? Frame.Fr : GEO.Frame.OXYZ;
		}

		#region Part and Assembly Externals

		/// <summary>
		/// Does SceneObject have external file links
		/// </summary>
		/// <param name="ioExternalFiles">External files list</param>
		public virtual void GetExternalFiles(List<DOC.ExternalFileInformations> ioExternalFiles)
		{ }

		/// <summary>
		/// Update relatives paths in external links
		/// </summary>
		/// <param name="inRootFolderBefore">Root folder before</param>
		/// <param name="inRootFolderAfter">Root folder after</param>
		/// <param name="inManageUndoRedo">Manage undo redo</param>
		public virtual void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
		{ }

		#endregion

        /// <inheritdoc/>
        public virtual HashSet<IAssembly> GetChildAssemblies()
        {
            // Sets are keyed by reference, so two distinct assemblies that compare equal are still
            // both kept.
            HashSet<IAssembly> result = new HashSet<IAssembly>(new COMPS.SceneObjectReferenceEqualityComparer<IAssembly>());
            for (int i = 0; i < AssembliesCount; i++)
            {
                var assembly = GetAssembly(i);
                if (assembly != null && !assembly.IsGhost)
                {
                    // Occurrences are never returned themselves; they are replaced by the
                    // non-occurrence children they expose, flattened to one level.
                    if (assembly.IsOccurrence)
                    {
                        result.UnionWith(assembly.GetChildAssemblies());
                    }
                    else
                    {
                        result.Add(assembly);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Get all dependants shapes :
        /// dependants EDITABLE shapes of descendants assemblies of self
        /// +
        /// dependant editable shapes of shapes of self
        /// +
        /// dependant editable shapes of descendant assemblies of self
        /// (shapes belonging to self are NOT included)
        /// </summary>
        /// <returns>(dependants editable shapes of descendants assemblies of self &amp; shape of self) U (dependants editable shapes of all dependants of self) - (shapes belonging to self)</returns>
        public HashSet<SHP.IShape> GetDependantShapes()
        {
            // All sets here compare by reference, so similar-looking but distinct objects are not
            // merged.
            var _finalShapes = new HashSet<SHP.IShape>(new COMPS.SceneObjectReferenceEqualityComparer<SHP.IShape>());

            var _objects = new HashSet<ISceneObject>(new COMPS.SceneObjectReferenceEqualityComparer<ISceneObject>());
            var _self_assemblies = new HashSet<IAssembly>(new COMPS.SceneObjectReferenceEqualityComparer<IAssembly>());// this_assembly & this_assembly.descendants_assemblies
            // Self is always included, because no predicate is passed.
            GetAssembliesRecursively(_self_assemblies);

            var _self_shapes = new HashSet<SHP.IShape>(new COMPS.SceneObjectReferenceEqualityComparer<SHP.IShape>()); // this_shapes + this_assemblies.shapes
            foreach (var item in _self_assemblies)
            {
                item.GetShapes(_self_shapes);
            }

            // The union of own assemblies and own shapes is both the set whose dependants are
            // gathered and the exclusion set used below.
            _objects.UnionWith(_self_assemblies);
            _objects.UnionWith(_self_shapes);

            var _dependant_objects = new HashSet<EDI.IEditable>(new BCOMPS.ReferenceEqualityComparer<EDI.IEditable>());
            foreach (var item in _objects)
            {
                item.GetDependantObjects(_dependant_objects);
            }
            foreach (var item in _dependant_objects)
            {
                var sceneObject = item as SceneObject;
                // Dependants that are themselves part of this assembly's subtree are skipped, so
                // internal links never count as external dependants.
                if (sceneObject != null && _objects.Contains(sceneObject))//do not take own shapes / assemblies into account
                {
                    continue;
                }
                // Containers are checked before plain shapes, so an object that is both
                // contributes all of its nested shapes, not just itself.
                var shapeContainer = item as SHP.IShapesContainer;
                if (shapeContainer != null)
                {
                    shapeContainer.GetShapesRecursively(_finalShapes);
                    continue;
                }
                var shape = item as SHP.IShape;
                if (shape != null)
                {
                    _finalShapes.Add(shape);
                    continue;
                }
            }
            // Removes own shapes again, in case a container above pulled some of them back in.
            _finalShapes.ExceptWith(_self_shapes);

            return _finalShapes;
        }

        /// <summary>
        /// Create an object independant from the original one, e.g for occurrencing or scenae objects insertion
        /// </summary>
        /// <param name="inFrame">Frame to transform the item geometry, and apply to new item</param>
        /// <param name="inUserName">New UserName</param>
        /// <param name="inId">New Id</param>
        /// <param name="inNb">New Nb</param>
        /// <returns>New occurrencing IAssembly</returns>
        public virtual IAssembly CreateOccurrenceItem(FrameRef inFrame, string inUserName, int inId, int inNb)
        {
            // With no name given and an index of -1, the copy keeps this UserName unchanged. With
            // index 2 of 5 it gets "Name (2/5)".
            AssemblyOccurrencingInfos _infos = new AssemblyOccurrencingInfos
            {
                Frame = inFrame,
                UserName = string.IsNullOrEmpty(inUserName) ?
                        (inId != -1 ? UserName + string.Format(" ({0}/{1})", inId, inNb) : UserName) : inUserName,
                Id = inId,
                Nb = inNb
            };

            // The cast throws if a subclass's Occurrence returns something other than an
            // IAssembly.
            return (IAssembly)Occurrence(_infos);
        }

        /// <summary>
        /// Get recursively all the IAssembly
        /// </summary>
        /// <param name="inSet">Set.</param>
        public void GetAssembliesRecursively(HashSet<IAssembly> inSet)
        {
            AddAssemblies(inSet, this, null);
        }
    
        /// <summary>
        /// Get recursively all the IAssembly, depending on the given predicate function
        /// </summary>
        /// <param name="inSet">Set</param>
        /// <param name="inPredicate">Test function</param>
        public void GetAssembliesRecursively(HashSet<IAssembly> inSet, Func<IAssembly, bool> inPredicate)
        {
            AddAssemblies(inSet, this, inPredicate);
        }

        /// <summary>
        /// A rejected assembly is skipped together with its whole subtree, because children are
        /// only visited after the predicate passes. Recursion is unbounded and has no cycle guard,
        /// so a cyclic hierarchy would overflow the stack.
        /// </summary>
        static void AddAssemblies(HashSet<IAssembly> inSet, IAssembly inAssembly, Func<IAssembly, bool> inPredicate)
        {
            if (inPredicate != null)
            {
                if (!inPredicate(inAssembly))
                {
                    return;
                }
            }
            inSet.Add(inAssembly);

            for (int i = 0; i < inAssembly.AssembliesCount; i++)
            {
                var childAssembly = inAssembly.GetAssembly(i);
                // Children are passed on without a null check, so a null child reaches the
                // predicate or is added to the set.
                AddAssemblies(inSet, childAssembly, inPredicate);
            }
        }

        /// <summary>
        /// Get recursively all the IShape, including shapes from child IAssembly
        /// </summary>
        /// <param name="inShapes">IShape list</param>
        public void GetShapesRecursively(HashSet<SHP.IShape> inShapes)
        {
            var assemblies = new HashSet<IAssembly>(new COMPS.SceneObjectReferenceEqualityComparer<IAssembly>());
            GetRecursively(assemblies, inShapes);
        }

        /// <summary>
        /// Get sub assemblies and shapes
        /// </summary>
        /// <param name="inAssemblies">Assemblies list</param>
        /// <param name="inShapes">Shapes list</param>
        public void GetRecursively(HashSet<IAssembly> inAssemblies, HashSet<SHP.IShape> inShapes)
        {
            // Adds to the caller's set, so shapes are also collected from any assemblies already
            // in it.
            GetAssembliesRecursively(inAssemblies);

            foreach (var assembly in inAssemblies)
            {
                assembly.GetShapes(inShapes);
            }
        }

        /// <summary>
        /// Return an independant list that contains all elements (IAssembly and IShape) in the IAssembly
        /// </summary>
        /// <returns>All elements</returns>
        public HashSet<ISceneObject> GetRecursivelySceneObjects()
        {
            HashSet<IAssembly> _final_assemblies = new HashSet<IAssembly>(new COMPS.SceneObjectReferenceEqualityComparer<IAssembly>());
            HashSet<SHP.IShape> _final_shapes = new HashSet<SHP.IShape>(new COMPS.SceneObjectReferenceEqualityComparer<SHP.IShape>());

            GetRecursively(_final_assemblies, _final_shapes);

            HashSet<ISceneObject> _final_so = new HashSet<ISceneObject>(new COMPS.SceneObjectReferenceEqualityComparer<ISceneObject>());
            _final_so.UnionWith(_final_assemblies);
            _final_so.UnionWith(_final_shapes);

            return _final_so;
        }

        /// <inheritdoc />
        public bool IsAssembly(out IAssembly outAssembly)
		{
			outAssembly = this;
			return true;
		}

		/// <inheritdoc />
		public bool IsShape(out SHP.IShape outShape)
		{
			outShape = null;
			return false;
		}

        /// <inheritdoc />
		public override Range3D ComputeBox()
		{
            // With no visible assemblies or shapes, the box stays Range3D.Empty.
            Range3D _box = Range3D.Empty;

            HashSet<IAssembly> _final_assemblies = new HashSet<IAssembly>(new COMPS.SceneObjectReferenceEqualityComparer<IAssembly>());
            // Uses the overridable selector, unlike ComputeOrientedBox, so subclasses can change
            // which assemblies count toward the box.
            GetAssembliesToComputeBox(_final_assemblies);

            if (_final_assemblies.Count > 0)
            {
                // All shape boxes are expressed in this assembly's absolute display frame, so the
                // result is in local coordinates.
                var _this_self_pos_frame = AbsoluteDisplayPositioningFrame;

                foreach (var assembly in _final_assemblies)
                {
                    for (int i = 0; i < assembly.ShapesCount; i++)
                    {
                        var shape = assembly.GetShape(i);
                        if (!shape.IsGhost)
                        {
                            _box.Unite(shape.GetRelativeBox(_this_self_pos_frame));
                        }
                    }
                }
            }

            return _box;
        }

        /// <summary>
        /// Gets assemblies to compute bounding box
        /// </summary>
        /// <param name="inSet">Effective set to consider</param>
        protected virtual void GetAssembliesToComputeBox(HashSet<IAssembly> inSet)
        {
            GetAssembliesRecursively(inSet, a => !a.IsGhost);
        }

        /// <inheritdoc />
        public override Range3D ComputeOrientedBox(GEO.Frame inFrame)
        {
            // The box is built in the given frame, which is in this assembly's local coordinates
            // as ComputeBox's result is (OXYZ gives the plain box), with the same assemblies and
            // shapes as in ComputeBox.
            Range3D _box = Range3D.Empty;

            HashSet<IAssembly> _final_assemblies = new HashSet<IAssembly>(new COMPS.SceneObjectReferenceEqualityComparer<IAssembly>());
            GetAssembliesRecursively(_final_assemblies, a => !a.IsGhost);

            if (_final_assemblies.Count > 0)
            {
                var _this_self_pos_frame = AbsoluteDisplayPositioningFrame.ToAbsolute(inFrame);

                foreach (var assembly in _final_assemblies)
                {
                    for (int i = 0; i < assembly.ShapesCount; i++)
                    {
                        var shape = assembly.GetShape(i);
                        if (!shape.IsGhost)
                        {
                            _box.Unite(shape.GetRelativeBox(_this_self_pos_frame));
                        }
                    }
                }
            }

            return _box;
        }

        /// <inheritdoc />
        public override bool Contains(MEC.IConstrainable inConstrainable)
        {
            // Only assemblies can be contained here; shapes and other constrainables always give
            // false.
            var assembly = inConstrainable as IAssembly;
            if (assembly == null)
            {
                return false;
            }
            HashSet<IAssembly> _final_assemblies = new HashSet<IAssembly>(new COMPS.SceneObjectReferenceEqualityComparer<IAssembly>());
            // The set includes this assembly itself, so an assembly contains itself.
            GetAssembliesRecursively(_final_assemblies);

            return _final_assemblies.Contains(assembly);
        }

        /// <inheritdoc />
        public bool GetInformations(StringBuilder inStringBuilder)
        {
            HashSet<IAssembly> _final_assemblies = new HashSet<IAssembly>(new COMPS.SceneObjectReferenceEqualityComparer<IAssembly>());
            GetAssembliesRecursively(_final_assemblies, a => !a.IsGhost);

            // Counts visible shape slots. A shape reached through several visible assemblies is
            // counted once per appearance.
            int _sc_count = 0;
            Range3D _box = Range3D.Empty;

            SHP.ShapeRenderingStats _stats = new SHP.ShapeRenderingStats();
            if (_final_assemblies.Count > 0)
            {
                // Tracks occurrence sources already seen, so mesh counts for shared geometry are
                // added only once.
                HashSet<SHP.IShape> _final_ins = new HashSet<SHP.IShape>(new COMPS.SceneObjectReferenceEqualityComparer<SHP.IShape>());

                var _this_self_pos_frame = AbsoluteDisplayPositioningFrame;

                foreach (var assembly in _final_assemblies)
                {
                    for (int i = 0; i < assembly.ShapesCount; i++)
                    {
                        var shape = assembly.GetShape(i);
                        if (!shape.IsGhost)
                        {
                            _box.Unite(shape.GetRelativeBox(_this_self_pos_frame));
                            _sc_count++;

                            SHP.ShapeRenderingStats _sub_stats;
                            if (shape.TryGetShapeStats(out _sub_stats))
                            {
                                SHP.IShape _sub_shape;
                                if (shape.TryGetOccurrenceSource(out _sub_shape))
                                {
                                    // A repeated occurrence of a source already seen adds only its
                                    // area and volume, not its triangles or vertices. Three
                                    // occurrences of a 100-triangle source give 100 triangles but
                                    // three times the area.
                                    if (_final_ins.Contains(_sub_shape))
                                    {
                                        _stats.Area += _sub_stats.Area;
                                        _stats.Volume += _sub_stats.Volume;
                                        continue;
                                    }
                                    _final_ins.Add(_sub_shape);
                                }
                                // The first occurrence of a source, or any shape that is not an
                                // occurrence, adds its full stats.
                                _stats += _sub_stats;
                            }
                        }
                    }
                }
            }
            // Lines are written in a fixed order: assemblies, shapes, X/Y/Z spans, triangles,
            // vertices, area, volume. An empty assembly still writes every line.
            inStringBuilder.Append(RES.Assembly_AssemblyCount);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FMTD.FormatInts.FormatInteger(_final_assemblies.Count));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(RES.Assembly_ShapeCount);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FMTD.FormatInts.FormatInteger(_sc_count));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(RES.Assembly_XSpan);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FMTD.FormatLengths.FormatLength(_box.XSpan));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(RES.Assembly_YSpan);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FMTD.FormatLengths.FormatLength(_box.YSpan));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(RES.Assembly_ZSpan);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FMTD.FormatLengths.FormatLength(_box.ZSpan));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(RES.Assembly_Triangles);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FMTD.FormatInts.FormatInteger(_stats.TrianglesCount));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(RES.Assembly_Vertexes);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FMTD.FormatInts.FormatInteger(_stats.VertexesCount));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(RES.Assembly_Area);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FMTD.FormatAreas.FormatArea(_stats.Area, 2));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(RES.Assembly_Volume);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FMTD.FormatVolumes.FormatVolume(_stats.Volume, 2));
            inStringBuilder.Append(Environment.NewLine);

            return true;
        }

        #endregion

        #region Events

        /// <summary>
        /// Event triggered when groups collection changes.
        /// </summary>
        public event AssemblyChangedEventHandler AssemblyChanged;

        /// <summary>
        /// Raises the <see cref="AssemblyChanged"/> event.
        /// </summary>
        /// <param name="inAssemblies">Assemblies that define the thresholds affected by this event. May not be null.</param>
        /// <param name="inModification">Type of modification</param>
        protected virtual void OnAssemblyChanged(ICollection<IAssembly> inAssemblies, ACT.ListModificationType inModification)
        {
            // The list modification kind is mapped to Add or Remove by the event-args constructor.
            AssemblyChanged?.Invoke(this, new AssemblyChangedEventArgs(inAssemblies, inModification));
        }

        #endregion Events

        #region Display

        /// <inheritdoc />
        public override UI.ISelection3D GenerateDefaultSelection()
        {
            return new UI.AssemblySelection3D(this, new AssemblyReference(this));
        }

        #endregion

        #region ISimilar specifics

        /// <inheritdoc />
        public override bool IsSimilar(object inOther)
        {
            var _other = inOther as BaseAssembly;
            if (_other == null)
            {
                return false;
            }

            return base.IsSimilar(_other);
        }

        #endregion

        #region Generic Equalizable implementation

        /// <inheritdoc />
        public bool Equals(BaseAssembly other)
        {
            if (other == null)
            {
                return false;
            }
            return base.Equals(other);
        }

        #endregion

        #region IEquatable implementation

        /// <inheritdoc />
        public override bool Equalise(object inOther)
        {
            var _other = inOther as BaseAssembly;
            if (_other == null)
            {
                return false;
            }

            return base.Equalise(inOther);
        }

        #endregion

        #region ICopyable implementation

        /// <inheritdoc />
        public override bool Replace(object inOther, EDI.ReplacingInfos inInfos)
        {
            var _other = inOther as BaseAssembly;
            if (_other == null)
            {
                return false;
            }

			return base.Replace(_other, inInfos);
		}

		#endregion Generic Replaceable implementation

		#region IKnownObject implementation

		/// <summary>
		/// Kept so the name-based KnownType lookup above can still reach this method by reflection.
		/// </summary>
		[ATTRS.Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Every known object type from the factory is offered to the data-contract serializer.
			return CTX.ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <inheritdoc />
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(BaseAssembly) };
		}

		#endregion

		#region IDisplayable implementation

		/// <summary>
		/// Localized class name
		/// </summary>
		public new static string LocalizedClassName => RES.Assembly_Assembly;

		/// <inheritdoc />
		protected override string GetLocalizedName()
		{
			return LocalizedClassName;
		}

		/// <inheritdoc />
		protected override string GetImageResourceName()
		{
			return "GalriVo.Geometry.Images.assembly";
		}

		/// <inheritdoc />
		protected override Assembly GetResourceAssembly()
		{
			return typeof(BaseAssembly).GetTypeInfo().Assembly;
		}

		#endregion
	}
}
