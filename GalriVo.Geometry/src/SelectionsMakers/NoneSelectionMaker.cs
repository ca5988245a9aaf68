using System;
using System.Collections.Generic;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Uses to know what to do in Viewport3D.
	/// 
	/// If a selection maker of this type is used, nothing will be done when clicked.
	/// </summary>
	public sealed class NoneSelectionMaker : ISelectionMaker {
		// ---------------------------------------------------
		public static readonly NoneSelectionMaker Default = new NoneSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public NoneSelectionMaker() {}

		/// <summary>
		/// The setter ignores what it is given, so this maker's colour stays None.
		/// </summary>
		public SelectionColor Color {
			get => SelectionColor.None;
			set { }
		}

		/// <summary>
		/// Setting no topologies at all means no hit is accepted by this maker.
		/// </summary>
		public Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.None;

		/// <summary>
		/// All setters on this maker ignore their value, so the getters always return the same
		/// fixed result. Code reading these sets must handle null.
		/// </summary>
		public HashSet<ISceneObject> AcceptedSceneObjects {
			get => null;
			set { }
		}
		public HashSet<ISceneObject> RejectedSceneObjects {
			get => null;
			set { }
		}
		public SceneObjectAttributes RejectedAttributesFilter {
			get => SceneObjectAttributes.None;
			set { }
		}
		public Func<ISceneObject, bool> CustomSceneObjectCheckMethod {
			get => null;
			set { }
		}

		public ISelectionMaker Clone() {
			// The maker holds no state, so a clone is just a new instance.
			return new NoneSelectionMaker();
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public void MakeSelection(Hit inHit) {}
	}
}
