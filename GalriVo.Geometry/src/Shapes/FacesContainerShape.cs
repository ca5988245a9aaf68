/*
 * Defines a shape whose geometry is a single referenced GeometryItemList holding faces. The shape
 * answers face-level queries by resolving face ids against that list: bounding boxes, mesh makers,
 * and plane, axis and frame picking references. The list reference is written and read as an
 * address ("Items"), and for data contracts through ItemsId. Undo-managed changes go through
 * SetItems, which SetAddress uses to swap the reference and raise "Items" with ItemsPM. The copy,
 * equality, equalise and replace members each handle the list first and then defer to the Shape
 * base.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.Shapes
{
	#region Class: FacesContainerShape

	[DataContract, KnownType("GetKnownType")]
	[DebuggerDisplay("FacesContainerShape '{UserName}'")]
	public partial class FacesContainerShape : Shape, IFacesContainer, INearestPlaneProvider, IEquatable<FacesContainerShape>
	{
		#region Fields

		/// <summary>
		/// Modification flags sent with every "Items" property-changed notification raised from
		/// SetItems.
		/// </summary>
		private const PropertyModifications ItemsPM = PropertyModifications.WholeItem | PropertyModifications.Copy | PropertyModifications.WholeItem
			| PropertyModifications.RepresentationItem;
		/// <summary>
		/// May be null; box and mesh-maker code treat null as "no faces".
		/// </summary>
		private GeometryItemList items;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the Items.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public GeometryItemList Items
		{
			get { return items; }
			set { SetItems(value, true); }
		}
		/// <summary>
		/// Sets Items.
		/// </summary>
		public void SetItems(GeometryItemList inValue, bool inManageUndoRedo)
		{
			// The callback passed to SetAddress performs the actual assignment and notification,
			// so the field changes only when SetAddress invokes it.
			this.SetAddress(items, inValue, (v) => { items = v; OnPropertyChanged("Items", ItemsPM); }, "Items", inManageUndoRedo);
		}

		/// <summary>
		/// Sets Items without raising any event.
		/// </summary>
		public void SetItemsRaw(GeometryItemList inValue)
		{
			// Bypasses SetAddress, so no change notification is raised and no undo step is
			// recorded.
			items = inValue;
		}

		/// <summary>
		/// Gets or sets the Items id (for serialization use only).
		/// </summary>
		[DataMember]
		public int ItemsId
		{
			get
			{
				// The sentinel -1 stands for "no list" in serialized data.
				if (items == null)
					return -1;
				return items.RefId;
			}
			// The id is resolved through ResolveAddress, and the callback stores the resolved
			// object into the field.
			set { ResolveAddress(value, items, (r) => { items = (GeometryItemList)r; }, "Items"); }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FacesContainerShape"/> class.
		/// </summary>
		public FacesContainerShape()
			 : base()
		{
			items = null;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FacesContainerShape"/> class.
		/// </summary>
		public FacesContainerShape(Color inColor, GeometryItemList inItems)
			 : base(inColor)
		{
			items = inItems;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FacesContainerShape"/> class.
		/// </summary>
		protected FacesContainerShape(IReader inReader)
			 : base(inReader)
		{
			// The field is assigned through the callback once the reader resolves the "Items"
			// address, not necessarily before the constructor returns.
			inReader.ReadAddress<GeometryItemList>("Items", this, r => { items = r; });
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FacesContainerShape"/> class.
		/// </summary>
		public FacesContainerShape(FacesContainerShape inBoundedSurfaceShape) : this(inBoundedSurfaceShape, null)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FacesContainerShape"/> class.
		/// </summary>
		public FacesContainerShape(FacesContainerShape inBoundedSurfaceShape, CopyingInfos inInfos)
			 : base(inBoundedSurfaceShape, inInfos)
		{
			// With copying infos, the list goes through inInfos.Copy. Without them, a new
			// GeometryItemList is built from the source list.
			if (inInfos != null)
			{
				items = inBoundedSurfaceShape.items != null ? inInfos.Copy(inBoundedSurfaceShape.items) : null;
			}
			else
			{
				items = inBoundedSurfaceShape.items != null ? new GeometryItemList(inBoundedSurfaceShape.items) : null;
			}
		}

		#endregion

		#region Methods

		public override bool Equals(object obj)
		{
			return Equals(obj as FacesContainerShape);
		}

		public override void Unreference(bool inManageUndoRedo)
		{
			// The list is cleared through SetItems so that the release is recorded when undo is
			// managed, and only then is the base unreferenced.
			SetItems(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		public virtual bool TryGetNearestEdgeProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IEdgeProviderReference outReference)
		{
			outReference = null;
			return false;
		}

		public virtual bool TryGetNearestPointProvider(IWithFacesShape inOwner, Hit inHit, double inDistance, out IPointProviderReference outReference)
		{
			outReference = null;
			int aFaceIndex;
			// The hit gives a triangle index, which the hit's browser maps to a face index. If
			// that mapping fails, no point reference is produced.
			if (!inHit.Browser.TryGetFaceIndex(inHit.TriangleIndex, out aFaceIndex))
				return false;
			// Passes on to the overload that takes a point and a face index, using the resolved
			// face.
			return TryGetNearestPointProvider(inOwner, (Point)inHit.Point, inDistance, aFaceIndex, out outReference);
		}

		public virtual bool TryGetNearestPlaneProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IPlaneProviderReference outReference)
		{
			outReference = null;
			// GetFace also accepts negative ids, and the FaceReference below records whether the
			// id was negative.
			IFace aProvider = GetFace(inFaceId);
			if (aProvider == null || !aProvider.HasPlane(ProvidedPlaneType.Unknown))
				return false;
			outReference = new FaceReference(inOwner, aProvider, inFaceId < 0, false);
			return true;
		}

		public virtual bool TryGetNearestAxisProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IAxisProviderReference outReference)
		{
			outReference = null;
			IFace aProvider = GetFace(inFaceId);
			if (aProvider == null || !aProvider.HasAxis(ProvidedAxisType.Unknown))
				return false;
			outReference = new FaceReference(inOwner, aProvider, inFaceId < 0, false);
			return true;
		}

		public virtual bool TryGetNearestFrameProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IFrameProviderReference outReference)
		{
			outReference = null;
			IFace aProvider = GetFace(inFaceId);
			// If the picked face provides a frame, the reference targets that face.
			if (aProvider != null && aProvider.HasFrame(ProvidedFrameType.Unknown))
			{
				outReference = new FaceReference(inOwner, aProvider, inFaceId < 0, false);
				return true;
			}
			else
			{
				// Otherwise this falls back to the shape's own frame and returns a reference to
				// the whole shape.
				if (HasFrame(ProvidedFrameType.Unknown))
				{
					outReference = new ShapeReference(inOwner);
					return true;
				}
			}
			return false;
		}

		public override bool IsMesh
		{
			get { return false; }
		}

		public override IShape CreateOccurrenceItem(FrameRef inFrame, string inUserName, int inId, int inNb)
		{
			// Builds the occurrence with Raw setters, so no events or undo steps are produced
			// while it is assembled.
			ShapeOccurrence aFaceOccurrence = new ShapeOccurrence();
			aFaceOccurrence.SetDocumentRaw(Document);
			aFaceOccurrence.SetIsGhostRaw(false);
			// The name comes from inUserName when it is given. Otherwise it is UserName plus an
			// index suffix: for UserName "Part", inId 2 and inNb 5 the name is "Part (2/5)". When
			// inId is -1, the name is just "Part".
			aFaceOccurrence.SetUserNameRaw(string.IsNullOrEmpty(inUserName) ? ((inId != -1) ? UserName + string.Format(" ({0}/{1})", inId, inNb) : UserName) : inUserName);
			aFaceOccurrence.SetColorRaw(Color);
			aFaceOccurrence.SetMaterialRaw(Material);
			aFaceOccurrence.SetSourceRaw(this);
			if (inFrame != null)
				aFaceOccurrence.SetFrameRaw(inFrame);
			return aFaceOccurrence;
		}

		public override Range3D ComputeBox()
		{
			// Starts from an empty range and unites each face's box into it, so a null list or
			// zero faces yields Range3D.Empty.
			Range3D aBox = Range3D.Empty;

			if (items == null)
				return aBox;

			// Faces
			for (int i = 0; i < items.FacesCount; i++)
			{
				var aFace = items.GetFace(i);
				aBox.Unite(aFace.ComputeBox());
			}

			return aBox;
		}

		public override Range3D ComputeOrientedBox(Frame inFrame)
		{
			Range3D aBox = Range3D.Empty;

			if (items == null)
				return aBox;

			// Faces
			for (int i = 0; i < items.FacesCount; i++)
			{
				var aFace = items.GetFace(i);
				// Same as ComputeBox, but each face is measured in inFrame.
				aBox.Unite(aFace.ComputeOrientedBox(inFrame));
			}

			return aBox;
		}

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			// Yields the base items first, then the face list when it is set.
			foreach (var aItem in base.GetReferencedItems())
				yield return aItem;

			if (items != null)
				yield return items;
		}

		#endregion

		#region IFacesContainer Members

		/// <summary>
		/// Gets the faces count.
		/// </summary>
		public int FacesCount
		{
			get { return items.FacesCount; }
		}

		/// <summary>
		/// Gets the face.
		/// </summary>
		public IFace GetFace(int inIndex)
		{
			// Negative ids map to indices as -(id+1), so -1 gives 0 and -3 gives 2. Indices at or
			// past FacesCount return null.
			int aIndex = inIndex < 0 ? -(inIndex + 1) : inIndex;
			if (aIndex < items.FacesCount)
				return items.GetFace(aIndex);

			return null;
		}
		/// <summary>
		/// Gets the face index.
		/// </summary>
		public int IndexOfFace(IFace inFace)
		{
			return items.IndexOfFace(inFace);
		}

		public bool TryGetFaceStats(IFace inFace, out FaceRenderingStats outFaceRenderingStats)
		{
			outFaceRenderingStats = new FaceRenderingStats();
			int aFaceIndex = IndexOfFace(inFace);
			outFaceRenderingStats.Index = aFaceIndex;
			return false;
		}

		#endregion

		#region ISceneObject Members

		public override IStreamableSceneObject Streamable
		{
			get { return null; }
		}

		#endregion

		#region IMeshGenerator Members

		public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
		{
			// With no list there is nothing to mesh, and null is returned.
			if (items == null)
				return null;

			return items.CreateMeshMaker(inParameters, inOwner);
		}

		#endregion

		#region ISimilar Members

		public override bool IsSimilar(object inOther)
		{
			FacesContainerShape aOther = inOther as FacesContainerShape;
			if (aOther == null)
				return false;

			// The face lists must be similar before the base comparison is consulted.
			if (!Editable.AreSimilar((ISimilar)items, aOther.items))
				return false;

			return base.IsSimilar(aOther);
		}

		#endregion

		#region IEquatable<FacesContainerShape> Members

		public bool Equals(FacesContainerShape other)
		{
			if (other == null)
				return false;

			// The lists are compared by reference, not by content.
			if (items != other.items)
				return false;

			return base.Equals(other);
		}

		#endregion

		#region IEqualisable Members

		public override bool Equalise(object inOther)
		{
			FacesContainerShape aOther = inOther as FacesContainerShape;
			if (aOther == null)
				return false;

			bool aResult = false;

			// Assigning through the Items setter goes through SetItems with undo managed, raising
			// the "Items" change.
			if (items != aOther.items)
			{ Items = aOther.items; aResult = true; }

			// The non-short-circuit | ensures base.Equalise always runs. The result is true if
			// either level changed anything.
			return aResult | base.Equalise(inOther);
		}

		#endregion

		#region ICloneable Members

		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			// Named by the KnownType attribute on the class, which supplies the data-contract
			// known types from the application's factory.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier()
		{
			// Returns the fixed GUID declared at the end of the class.
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return new InstanciateKnownObjectDelegate(() => new FacesContainerShape());
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Used to rebuild instances through the protected reader constructor.
			return new InstanciateWithReaderKnownObjectDelegate((IReader reader) => new FacesContainerShape(reader));
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(FacesContainerShape) };
		}

		public override object Clone()
		{
			return new FacesContainerShape(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new FacesContainerShape(this, inInfos);
		}

		#endregion

		#region IReplaceable Members

		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			FacesContainerShape aOther = inOther as FacesContainerShape;
			if (aOther == null)
				return false;

			return base.Replace(aOther, inInfos);
		}

		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// Swaps the list through SetItems if it is the old reference, and the base is then
			// processed regardless.
			bool aResult = inInfos.Replace(this, items, inOld, inNew, (v, b) => SetItems(v, b));

			return aResult | base.ReplaceReference(inOld, inNew, inInfos);
		}

		#endregion

		#region IWritable Members

		protected override long WriteRaw(IWriter inWriter)
		{
			// The base fields are written first and the "Items" address after them, matching the
			// order in ReadRaw and the reader constructor.
			long aSize = base.WriteRaw(inWriter);

			aSize += inWriter.WriteAddress("Items", items);

			return aSize;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			inReader.ReadAddress<GeometryItemList>("Items", this, r => { items = r; });
		}

		#endregion

		#region Translation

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

		private static readonly Guid TypeIdentifier = new Guid("7E0679C9-FD91-4CBD-8779-3CC4DF4F0C06");
	}

	#endregion
}
