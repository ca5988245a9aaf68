/*
 * Represents removing a point as a macro step and is built from the point being removed. It adds
 * no fields, so the state it stores, writes, copies and compares is whatever the base class keeps.
 * This class supplies the type-specific factory members, a fixed Guid, a name-only ToString and an
 * exact type check in Equals.
 */
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Versioning;

namespace GalriVo.Geometry.Points {
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public sealed class RemovePointMacroAction : SceneObjectIdentifierMacroAction<IPointReferenceable>, IEquatable<RemovePointMacroAction> {
		#region Private Static Fields

		/// <summary>
		/// GetTypeIdentifier returns this value so the factory can tell this action apart from the
		/// other point actions.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("DCFE6750-B0D8-4136-8069-98FFA49DE36E");

		#endregion

		#region Public Constructors

		public RemovePointMacroAction() { }

		public RemovePointMacroAction(IPointReferenceable inPoint) : base(inPoint) { }

		/// <summary>
		/// This constructor is private and is reached through the reader delegate from
		/// GetInstanciateWithReaderKnownObjectDelegate.
		/// </summary>
		private RemovePointMacroAction(IReader inReader) : base(inReader) { }

		public RemovePointMacroAction(RemovePointMacroAction inRemovePointMacroAction) : this(inRemovePointMacroAction, null) { }

		public RemovePointMacroAction(RemovePointMacroAction inRemovePointMacroAction, CopyingInfos inInfos) : base(inRemovePointMacroAction, inInfos) { }
		#endregion

		#region Public Object Method Overrides

		/// <summary>
		/// Shows only the class name and none of the stored state.
		/// </summary>
		public override String ToString() => this.GetType().Name;

		public override Boolean Equals(Object obj) => this.Equals(obj as RemovePointMacroAction);

		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		#endregion
		#region ReferrencingObjectMacroAction Implementation

		/// <summary>
		/// Passes through every item from the base unchanged and adds none of its own.
		/// </summary>
		protected override IEnumerable<IEditable> GetReferencedItems() {
			foreach (IEditable item in base.GetReferencedItems()) {
				yield return item;
			}
		}
		#endregion
		#region IKnownObject Implementation

		[Preserve]
		private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

		#endregion
		#region IEquatable<RemovePointMacroAction> Implementation

		/// <summary>
		/// A null argument, or an object of another type that arrives through Equals(Object), gives
		/// false. Otherwise the base decides.
		/// </summary>
		public bool Equals(RemovePointMacroAction other) {
			if (other is null) {
				return false;
			}

			return base.Equals(other);
		}
		#endregion
		#region IKnownObject Impelmentation

		public override Guid GetTypeIdentifier() => TypeIdentifier;

		/// <summary>
		/// Lets the known object factory create an empty instance through the public parameterless
		/// constructor.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new RemovePointMacroAction();

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => (IReader reader) => new RemovePointMacroAction(reader);

		public override Type[] GetKnownTypes() => new Type[] { typeof(RemovePointMacroAction) };
		#endregion
		#region ICloneable Implementation

		public override object Clone() => new RemovePointMacroAction(this);

		#endregion
		#region ICopyable Implementation

		public override object Copy(CopyingInfos inInfos) => new RemovePointMacroAction(this, inInfos);

		#endregion
	}
}
