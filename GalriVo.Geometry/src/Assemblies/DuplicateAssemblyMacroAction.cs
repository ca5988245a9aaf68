/*
 * Defines a sealed macro action over an IAssembly, built on the generic scene-object identifier
 * macro action and holding no state of its own, so every constructor forwards straight to the
 * base. It registers with the known-object system through a fixed type Guid, a parameterless
 * factory delegate and a reader-based one, and a known-types list. Clone and Copy both go through
 * the copy constructors. Equality defers to base.Equals after a type check, while hashing uses
 * object identity.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using ACB = GalriVo.Base.Actions;
using CTX = GalriVo.Base.Context;
using EDI = GalriVo.Base.Editables;
using FRMW = GalriVo.Base.RW;
using GEO = GalriVo.Base.Geometry;
using ATTRS = GalriVo.Base.Attributes;
using MAC = GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Assemblies
{
	/// <summary>
	/// DuplicateAssemblyMacroAction
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class DuplicateAssemblyMacroAction : MAC.SceneObjectIdentifierMacroAction<IAssembly>, IEquatable<DuplicateAssemblyMacroAction>
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public DuplicateAssemblyMacroAction()
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inSceneObject">Scene object</param>
		public DuplicateAssemblyMacroAction(IAssembly inSceneObject)
			: base(inSceneObject)
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inReader">Reader</param>
		private DuplicateAssemblyMacroAction(FRMW.Serializers.IReader inReader)
			: base(inReader)
		{ }

		/// <summary>
		/// Copy constrcutor
		/// </summary>
		/// <param name="inCopyAssemblyMacroAction">DuplicateAssemblyMacroAction</param>
		public DuplicateAssemblyMacroAction(DuplicateAssemblyMacroAction inCopyAssemblyMacroAction)
			: this(inCopyAssemblyMacroAction, null)
		{ }

		/// <summary>
		/// Copy constrcutor
		/// </summary>
		/// <param name="inCopyAssemblyMacroAction">DuplicateAssemblyMacroAction</param>
		/// <param name="inInfos">Copying infos</param>
		public DuplicateAssemblyMacroAction(DuplicateAssemblyMacroAction inCopyAssemblyMacroAction, EDI.CopyingInfos inInfos)
			: base(inCopyAssemblyMacroAction, inInfos)
		{ }

		#endregion Constructors

		#region IUndoable Interface

		/// <summary>
		/// Returned by GetTypeIdentifier as this type's identifier for the known-object system.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("E872912B-C12E-46AC-9094-57C5242A752B");

		/// <inheritdoc />
		public override string ToString()
		{
			return "DuplicateAssemblyMacroAction";
		}

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			return Equals(obj as DuplicateAssemblyMacroAction);
		}

		#endregion IUndoable

		#region IReferenceable Interface

		/// <inheritdoc />
		public override int GetHashCode()
		{
			// RuntimeHelpers.GetHashCode gives the identity hash, which ignores any Equals
			// override, so hash-based collections keep separate instances apart even when Equals
			// calls them equal.
			return RuntimeHelpers.GetHashCode(this); // to force the reference...
		}

		#endregion IReferenceable Interface

		#region IEditable Interface

		/// <inheritdoc />
		protected override IEnumerable<EDI.IEditable> GetReferencedItems()
		{
			// Passes the base items through unchanged; this action adds no referenced items of its
			// own.
			foreach (var item in base.GetReferencedItems())
			{
				yield return item;
			}
		}

		#endregion IEditable Interface

		#region IKnownObject Interface

		[ATTRS.Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Serialization known types are read from the current application context's
			// known-object factory at call time, so ApplicationContext.Current must be set by
			// then.
			return CTX.ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		#endregion

		#region Generic Equalizable implementation

		/// <inheritdoc />
		public bool Equals(DuplicateAssemblyMacroAction other)
		{
			// Also reached by Equals(object) when the argument is null or not a
			// DuplicateAssemblyMacroAction, since the as-cast yields null there.
			if (other == null)
			{
				return false;
			}
			return base.Equals(other);
		}

		#endregion

		#region IKnownObject implementation

		/// <inheritdoc />
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <inheritdoc />
		public override Base.Types.InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate ()
			{
				return new DuplicateAssemblyMacroAction();
			};
		}

		/// <inheritdoc />
		public override Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate (FRMW.Serializers.IReader reader)
			{
				// Outside this class, this delegate is the only route to the private reader
				// constructor.
				return new DuplicateAssemblyMacroAction(reader);
			};
		}

		/// <inheritdoc />
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(DuplicateAssemblyMacroAction) };
		}

		#endregion

		#region ICloneable implementation

		/// <inheritdoc />
		public override object Clone()
		{
			// Uses the one-argument copy constructor, which passes null copying infos to the base.
			return new DuplicateAssemblyMacroAction(this);
		}

		#endregion ICloneable implementation

		#region ICopyable implementation

		/// <inheritdoc />
		public override object Copy(EDI.CopyingInfos inInfos)
		{
			return new DuplicateAssemblyMacroAction(this, inInfos);
		}

		#endregion ICopyable implementation
	}
}
