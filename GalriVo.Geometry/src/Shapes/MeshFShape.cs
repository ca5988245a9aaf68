/*
 * Wraps a single MeshF as a shape, holding it by address rather than storing its geometry. Changes
 * go through SetMesh for undo and notifications, while SetMeshRaw bypasses both. Data contracts
 * store only the mesh's RefId through MeshId. Bounds, similarity, equality, replacement, copying
 * and mesh making all read the one mesh field, and the bounds are Empty when it is null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Shapes
{
	[DebuggerDisplay("MeshFShape '{UserName}'")]
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class MeshFShape : Shape, IWritableMeshFProvider, IEquatable<MeshFShape>
	{
		#region Fields

		private const PropertyModifications MeshPM = PropertyModifications.Shape;
		private MeshF mesh;

		#endregion Fields

		#region Properties

		public override bool IsMesh
		{
			get { return true; }
		}

		/// <summary>
		/// Excluded from the data contract; MeshId carries the reference instead.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public MeshF Mesh
		{
			get { return mesh; }
			set { SetMesh(value, true); }
		}

		public void SetMesh(MeshF inValue, bool inManageUndoRedo)
		{
			// SetAddress gets the old and new mesh plus an apply callback that assigns the field
			// and raises the Shape change. inManageUndoRedo chooses whether an undo step is
			// recorded.
			this.SetAddress(mesh, inValue, v => { mesh = v; OnPropertyChanged("Mesh", MeshPM); }, "Mesh", inManageUndoRedo);
		}


		/// <summary>
		/// Assigns the field only, with no notification and no undo step.
		/// </summary>
		public void SetMeshRaw(MeshF inValue)
		{
			mesh = inValue;
		}

		[DataMember]
		public int MeshId
		{
			// -1 stands for no mesh. The setter hands the id to ResolveAddress, whose callback
			// assigns the resolved MeshF.
			get { return (mesh == null) ? -1 : mesh.RefId; }
			set { ResolveAddress(value, mesh, r => { mesh = (MeshF)r; }, "Mesh"); }
		}

		#endregion Properties

		#region Constructors

		public MeshFShape()
			: base()
		{
			mesh = null;
		}

		public MeshFShape(Color inColor, MeshF inMesh)
			: base(inColor)
		{
			mesh = inMesh;
		}

		private MeshFShape(IReader inReader)
			: base(inReader)
		{
			inReader.ReadAddress<MeshF>("Mesh", this, r => { mesh = r; });
		}

		public MeshFShape(MeshFShape inMeshFShape)
			: this(inMeshFShape, null)
		{ }

		public MeshFShape(MeshFShape inMeshFShape, CopyingInfos inInfos)
			: base(inMeshFShape, inInfos)
		{
			// With copy infos the mesh is copied through them. Without them, as when called from
			// Clone, both shapes share one MeshF instance.
			mesh = (inInfos != null) ? inInfos.Copy(inMeshFShape.mesh) : inMeshFShape.mesh;
		}

		#endregion Constructors

		#region IEquatable

		public override bool Equals(object obj)
		{
			return Equals(obj as MeshFShape);
		}

		#endregion IEquatable

		#region IShape

		public override Range3D ComputeBox()
		{
			Range3D result = Range3D.Empty;

			if (mesh == null)
				return result;

			// Every position extends the box as stored; a mesh with no positions leaves it Empty.
			for (int i = 0; i < mesh.Positions.Count; i++)
				result.Extend(mesh.Positions[i]);

			return result;
		}

		public override Range3D ComputeOrientedBox(Frame inFrame)
		{
			Range3D result = Range3D.Empty;

			if (mesh == null)
				return result;

			// Each position is first expressed relative to inFrame, giving a box aligned to that
			// frame's axes.
			for (int i = 0; i < mesh.Positions.Count; i++)
				result.Extend(inFrame.ToRelative(mesh.Positions[i]));

			return result;
		}

		public override void Unreference(bool inManageUndoRedo)
		{
			SetMesh(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (IEditable editable in base.GetReferencedItems()) yield return editable;
			// Base items come first, then the mesh, which is skipped when null.
			if (mesh != null) yield return mesh;
		}

		#endregion IShape

		#region IWritableMeshFProvider

		public IWritableMeshF WritableMesh
		{
			get { return mesh; }
		}

		#endregion IWritableMeshFProvider

		#region IMeshFProvider

		public IReadableMeshF ReadableMesh
		{
			get { return mesh; }
		}

		#endregion IMeshFProvider

		#region ISceneObject

		public override IStreamableSceneObject Streamable
		{
			get { return mesh; }
		}

		#endregion ISceneObject

		#region IMeshMaker

		public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
		{
			// The mesh is passed as it is, including when it is null.
			return new ReadableMeshFMeshMaker(inParameters, inOwner, mesh);
		}

		#endregion IMeshMaker

		#region ISimilar

		public override bool IsSimilar(object inOther)
		{
			MeshFShape mesh2 = inOther as MeshFShape;
			if (mesh2 == null) return false;
			// The meshes are compared with Editable.AreSimilar before the base comparison runs.
			if (!Editable.AreSimilar(mesh, mesh2.mesh)) return false;
			return base.IsSimilar(mesh2);
		}

		#endregion ISimilar

		#region IEquatable

		public bool Equals(MeshFShape other)
		{
			if (other == null) return false;
			// Compares mesh identity, not content, so two shapes with equal but separate meshes
			// are not equal.
			if (mesh != other.mesh) return false;
			return base.Equals(other);
		}

		#endregion IEquatable

		#region IEqualisable

		public override bool Equalise(object inOther)
		{
			MeshFShape mesh2 = inOther as MeshFShape;
			if (mesh2 == null) return false;
			bool result = false;
			// Assigns through the Mesh property, so the change is undoable and notified.
			if (mesh != mesh2.mesh) { Mesh = mesh2.mesh; result = true; }
			// The non-short-circuit | makes base.Equalise run even when the mesh already changed.
			// The result is true if either step changed something.
			return result | base.Equalise(inOther);
		}

		#endregion IEqualisable

		#region IKnownObject

		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{ return ApplicationContext.Current.KnownObjectFactory.GetAll(); }

		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		private static readonly Guid TypeIdentifier = new Guid("B9EF008E-2179-4EE6-9CF9-83F15EAAFCE1");

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new MeshFShape();
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return (reader) => new MeshFShape(reader);
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(MeshFShape) };
		}

		#endregion IKnownObject

		#region  ICloneable

		public override object Clone()
		{
			return new MeshFShape(this);
		}

		#endregion ICloneable

		#region ICopyable

		public override object Copy(CopyingInfos inInfos)
		{
			return new MeshFShape(this, inInfos);
		}

		#endregion ICopyable

		#region IReplaceable

		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			MeshFShape mesh2 = inOther as MeshFShape;
			if (mesh2 == null) return false;
			// Only the type is checked; the mesh field is not replaced here.
			return base.Replace(mesh2, inInfos);
		}

		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew,
			ReplacingInfos inInfos)
		{
			// inInfos gets the current mesh, the old and new references, and a SetMesh callback
			// for applying a replacement. The | again ensures the base references are processed
			// too.
			bool result = inInfos.Replace(this, mesh, inOld, inNew, (v, b) => SetMesh(v, b));
			return result | base.ReplaceReference(inOld, inNew, inInfos);
		}

		#endregion IReplaceable

		#region Serializable

		protected override long WriteRaw(IWriter inWriter)
		{
			long result = base.WriteRaw(inWriter);
			// Only the mesh's address is written, not its geometry.
			result += inWriter.WriteAddress("Mesh", mesh);
			return result;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			inReader.ReadAddress<MeshF>("Mesh", this, r => { mesh = r; });
		}

		#endregion Serializable
	}
}
