namespace GalriVo.Geometry {
	using GalriVo.Base;
	using GalriVo.Base.Actions;
	using GalriVo.Base.Attributes;
	using GalriVo.Base.Context;
	using GalriVo.Base.Documents;
	using GalriVo.Base.Editables;
	using GalriVo.Base.Geometry;
	using GalriVo.Base.Macros;
	using GalriVo.Base.RW.Serializers;
	using GalriVo.Base.Types;
	using GalriVo.Geometry.Animations;
	using GalriVo.Geometry.Macros;
	using GalriVo.Geometry.Mechanisms;
	using GalriVo.Geometry.Scenes;
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	/// <summary>
	/// Defines a frame reference macro action.
	/// </summary>
	/// <typeparam name="TFrameRef">The frame reference type.</typeparam>
	[DataContract, KnownType("GetKnownType")]
	public abstract class FrameRefMacroAction<TFrameRef> : ReferenceableMacroAction<TFrameRef>, IFrameRefMacroAction, IEquatable<FrameRefMacroAction<TFrameRef>> where TFrameRef : FrameRef {
		/// <summary>
		/// Create a referenceable frame reference.
		/// </summary>
		/// <param name="inDocument">The document.</param>
		/// <returns>The referenceable frame reference.</returns>
		public abstract FrameRef CreateFrameRef(IDocument inDocument);

		/// <summary>
		/// Initializes a new instance of the <see cref="FrameRefMacroAction&lt;TFrameRef&gt;"/> class.
		/// </summary>
		protected FrameRefMacroAction() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="FrameRefMacroAction&lt;TFrameRef&gt;"/> class.
		/// </summary>
		/// <param name="inSceneObject">The scene object.</param>
		protected FrameRefMacroAction(TFrameRef inSceneObject)
			: base(inSceneObject) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="FrameRefMacroAction&lt;TFrameRef&gt;"/> class.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected FrameRefMacroAction(IReader inReader)
			: base(inReader) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="FrameRefMacroAction&lt;TFrameRef&gt;"/> class.
		/// </summary>
		/// <param name="inFrameRefMacroAction">The in FrameRef macro action.</param>
		protected FrameRefMacroAction(FrameRefMacroAction<TFrameRef> inFrameRefMacroAction)
			: this(inFrameRefMacroAction, null) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="FrameRefMacroAction&lt;TFrameRef&gt;"/> class.
		/// </summary>
		/// <param name="inFrameRefMacroAction">The in FrameRef macro action.</param>
		/// <param name="inInfos">The in infos.</param>
		protected FrameRefMacroAction(FrameRefMacroAction<TFrameRef> inFrameRefMacroAction, CopyingInfos inInfos)
			: base(inFrameRefMacroAction, inInfos) { }

		#region Object members
		public override bool Equals(object obj) {
			// Macro actions compare by instance, matching GetHashCode, which stays per
			// instance, so hashed collections keep distinct instances apart.
			return Equals(obj as FrameRefMacroAction<TFrameRef>);
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		#region IEquatable<FrameRefMacroAction<TFrameRef>> members
		/// <summary>
		/// Determines whether the specified <see cref="FrameRefMacroAction&lt;TFrameRef&gt;"/> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="FrameRefMacroAction&lt;TFrameRef&gt;"/> to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="FrameRefMacroAction&lt;TFrameRef&gt;"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(FrameRefMacroAction<TFrameRef> other) {
			if (other == null)
				return false;
			// No state of this level is compared; only the same instance counts as equal here.
			return ReferenceEquals(this, other);
		}
		#endregion

		#region IKnowObject members
		/// <summary>
		/// Get all the known types for the well being of the serialization.
		/// </summary>
		/// <returns>A collection containing all the known types.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType() {
			// Resolved through the application context, so serialization needs it initialised.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion
	}
}
