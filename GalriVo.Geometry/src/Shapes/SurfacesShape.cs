/*
 * Defines a scene object that groups several shapes held by reference in a list, with
 * back-references maintained for each entry. Whole-list and per-index changes go through
 * SetByReferences or SetByReference, which also handle undo. Raw setters update back-references
 * without events. The list is persisted as "Shapes" by-references, and for data contracts as an
 * array of ids resolved slot by slot. The container queries, equality, equalise, replace and copy
 * members work on this list and then defer to SceneObject.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.Shapes
{
	[DataContract, KnownType("GetKnownType")]
	[DebuggerDisplay("SurfacesShape '{UserName}'")]
	public class SurfacesShape : SceneObject, IShapesContainer, IEquatable<SurfacesShape>
	{
		#region Fields

		/// <summary>
		/// Flags used both for the "Shapes" change notifications and for the back-references
		/// registered for each shape.
		/// </summary>
		private const PropertyModifications ShapesPM = PropertyModifications.WholeItem;
		/// <summary>
		/// May be null: ShapesCount reports 0 and the gathering methods add nothing in that case.
		/// </summary>
		private List<IShape> shapes;

		#endregion

		#region Localization

		public static string LocalizedClassName
		{
			get { return Properties.Resources.Shape_Shape; }
		}

		protected override string GetLocalizedName()
		{
			return LocalizedClassName;
		}

		protected override string GetImageResourceName()
		{
			return @"GalriVo.Geometry.Images.shape";
		}
		protected override Assembly GetResourceAssembly()
		{
			return GetType().GetTypeInfo().Assembly;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the shapes.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public List<IShape> Shapes
		{
			get { return shapes; }
			set { SetShapes(value, true); }
		}
		/// <summary>
		/// Sets the shapes.
		/// </summary>
		public void SetShapes(List<IShape> inValue, bool inManageUndoRedo)
		{
			// The callback assigns the list and raises "Shapes". SetByReferences also updates
			// back-references from the old list to the new one.
			this.SetByReferences<IShape>(shapes, inValue, v => { shapes = v; OnPropertyChanged("Shapes", ShapesPM); }, "Shapes", ShapesPM, inManageUndoRedo);
		}

		/// <summary>
		/// Sets the shapes without raising any event.
		/// </summary>
		public void SetShapesRaw(List<IShape> inValue)
		{
			// Back-references are moved from the old list to the new one before the field is
			// replaced, but no event is raised.
			this.ModifyBackReferencesRaw<List<IShape>>(shapes, inValue, "Shapes", ShapesPM);
			shapes = inValue;
		}

		/// <summary>
		/// Gets or sets the shapes ids (for serialization use only).
		/// </summary>
		[DataMember]
		public int[] ShapesIds
		{
			// A null list serializes as a null array.
			get { return shapes?.ToRefIds(); }
			set
			{
				if (value == null)
					return;
				// A null array leaves the field untouched. Otherwise a list sized to the ids is
				// prepared, and each slot is filled as its reference resolves.
				shapes = value.Length.NewList<IShape>();
				ResolveReferences(value, shapes, (i, r) => { shapes[i] = (IShape)r; }, "Shapes", ShapesPM);
			}
		}

		/// <summary>
		/// Sets a shape.
		/// </summary>
		public void SetShape(int inIndix, IShape inShape, bool inManageUndoRedo)
		{
			// The index must be valid for the current list: the List indexer throws for
			// out-of-range values.
			this.SetByReference<IShape>(shapes[inIndix], inShape, v => { shapes[inIndix] = v; OnPropertyChanged("Shapes", ShapesPM); }, "Shapes", ShapesPM, inManageUndoRedo);
		}

		/// <summary>
		/// Sets a shape without raising any event.
		/// </summary>
		public void SetShapeRaw(int inIndix, IShape inShape)
		{
			this.ModifyBackReferencesRaw<IShape>(shapes[inIndix], inShape, "Shapes", ShapesPM);
			shapes[inIndix] = inShape;
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="SurfacesShape"/> class.
		/// </summary>
		public SurfacesShape()
			 : base()
		{
			shapes = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SurfacesShape"/> class.
		/// </summary>
		protected SurfacesShape(IReader inReader)
			 : base(inReader)
		{
			// The first callback receives the new list, and the second fills individual entries as
			// they resolve.
			inReader.ReadByReferences<IShape>("Shapes", this, (l) => { shapes = l; }, (i, r) => { shapes[i] = r; }, ShapesPM);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SurfacesShape"/> class.
		/// </summary>
		public SurfacesShape(SurfacesShape inSurfacesShape) : this(inSurfacesShape, null)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="SurfacesShape"/> class.
		/// </summary>
		public SurfacesShape(SurfacesShape inSurfacesShape, CopyingInfos inInfos)
			 : base(inSurfacesShape, inInfos)
		{
			if (inInfos != null)
			{
				// With copying infos, the list goes through inInfos.Copy. Otherwise a new List is
				// made holding the same shape instances.
				shapes = inSurfacesShape.shapes != null ? inInfos.Copy(inSurfacesShape.shapes) : null;
			}
			else
			{
				shapes = inSurfacesShape.shapes != null ? new List<IShape>(inSurfacesShape.shapes) : null;
			}
		}

		#endregion

		#region Methods

		public override bool Equals(object obj)
		{
			return Equals(obj as SurfacesShape);
		}

		public override void Unreference(bool inManageUndoRedo)
		{
			// The list is cleared through SetShapes so that the back-references are released
			// before the base is unreferenced.
			SetShapes(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (var aItem in base.GetReferencedItems())
				yield return aItem;

			if (shapes != null)
				for (int i = 0; i < shapes.Count; i++)
					yield return shapes[i];
		}

		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach (var aItem in base.GetByReferenceItems())
				yield return aItem;

			// Each shape contributes one ByReference tagged with "Shapes" and ShapesPM, alongside
			// the base's entries.
			if (shapes != null)
				for (int i = 0; i < shapes.Count; i++)
					yield return new ByReference(shapes[i], "Shapes", ShapesPM);
		}

		#endregion

		#region IRepresentationItem Members



		public Frame GetItemDefinedTransformationFrame()
		{
			// With no shapes, this falls back to Frame.OXYZ. Otherwise the first shape's frame
			// stands for the whole group.
			if (shapes == null || shapes.Count <= 0)
				return Frame.OXYZ;

			return shapes[0].GetItemDefinedTransformationFrame();
		}

		#endregion

		#region IShapesContainer Members

		public int ShapesCount
		{
			get { return shapes != null ? shapes.Count : 0; }
		}

		public IShape GetShape(int inIndex)
		{
			// No null or range check is made, so callers must stay below ShapesCount.
			return shapes[inIndex];
		}

		public void GetShapes(HashSet<IShape> inShapes)
		{
			if (shapes != null)
				inShapes.UnionWith(shapes);
		}

		/// <summary>
		/// Adds only the direct shapes, the same as GetShapes.
		/// </summary>
		public void GetShapesRecursively(HashSet<IShape> inShapes)
		{
			if (shapes != null)
				inShapes.UnionWith(shapes);
		}

		public void GetRecursively(HashSet<IAssembly> inAssemblies, HashSet<IShape> inShapes)
		{
			// Only inShapes is filled, and inAssemblies is left unchanged.
			if (shapes != null)
				inShapes.UnionWith(shapes);
		}

		#endregion

		#region ISimilar Members

		public override bool IsSimilar(object inOther)
		{
			SurfacesShape aOther = inOther as SurfacesShape;
			if (aOther == null)
				return false;

			if (!Editable.AreSimilar(shapes, aOther.shapes))
				return false;

			return base.IsSimilar(aOther);
		}

		#endregion

		#region IEquatable<SurfacesShape> Members

		public bool Equals(SurfacesShape other)
		{
			if (other == null)
				return false;

			// Lists are compared with ListReferenceEquals before the base fields.
			if (!shapes.ListReferenceEquals(other.shapes))
				return false;

			return base.Equals(other);
		}

		#endregion

		#region IEqualisable Members

		public override bool Equalise(object inOther)
		{
			SurfacesShape aOther = inOther as SurfacesShape;
			if (aOther == null)
				return false;

			bool aResult = false;

			if (!shapes.ListReferenceEquals(aOther.shapes))
			{ Shapes = aOther.shapes; aResult = true; }

			return aResult | base.Equalise(inOther);
		}

		#endregion

		#region IReplaceable Members

		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			SurfacesShape aOther = inOther as SurfacesShape;
			if (aOther == null)
				return false;

			return base.Replace(aOther, inInfos);
		}

		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// The replacement inside the list is applied through SetShapes, and the base is
			// processed whatever the result.
			bool aResult = inInfos.Replace<IShape>(this, shapes, inOld, inNew, (v, b) => SetShapes(v, b));

			return aResult | base.ReplaceReference(inOld, inNew, inInfos);
		}

		#endregion

		#region ICloneable Members

		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return new InstanciateKnownObjectDelegate(() => new SurfacesShape());
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return new InstanciateWithReaderKnownObjectDelegate((IReader reader) => new SurfacesShape(reader));
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(SurfacesShape) };
		}

		public override object Clone()
		{
			return new SurfacesShape(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new SurfacesShape(this, inInfos);
		}

		#endregion

		#region IPositionableSceneObject Members

		public void StartEditPositioning()
		{
		}

		public void EndEditPositioning()
		{
		}

		public void AddPositioningConstraint(IConstraint inConstraint)
		{
		}

		public void RemovePositioningConstraint(IConstraint inConstraint)
		{
		}

		#endregion

		#region IWritable Members

		protected override long WriteRaw(IWriter inWriter)
		{
			// The base fields are written first and the "Shapes" references after them, matching
			// ReadRaw and the reader constructor.
			long aSize = base.WriteRaw(inWriter);

			aSize += inWriter.WriteByReferences<IShape>("Shapes", shapes);

			return aSize;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			inReader.ReadByReferences<IShape>("Shapes", this, (l) => { shapes = l; }, (i, r) => { shapes[i] = r; }, ShapesPM);
		}

		#endregion

		private static readonly Guid TypeIdentifier = new Guid("6E22143B-9970-487E-AB6B-CC8F217BEC81");
	}
}
