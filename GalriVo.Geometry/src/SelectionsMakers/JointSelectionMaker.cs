using GalriVo.Geometry.Kinematics.Joints;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Used to make a selection in Viewport 3D of a joint.
	/// </summary>
	public sealed class JointSelectionMaker : SelectionMaker<ISceneObject, ISceneObjectReference, JointSelection3D> {
		// ---------------------------------------------------
		public static readonly JointSelectionMaker Default = new JointSelectionMaker();
		/// <summary>
		/// Filter flags for joint kinds. None means any joint kind is accepted.
		/// </summary>
		private JointFilters filter;

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public JointSelectionMaker() {
			// Each constructor that does not copy another maker starts with None, so a new maker
			// accepts every joint kind.
			filter = JointFilters.None;
		}

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public JointSelectionMaker(CreateSelectionFromHitDelegate<JointSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate) {
			filter = JointFilters.None;
		}

		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public JointSelectionMaker(ISelectionMakerDecorator<JointSelection3D> inDecorator) : base(inDecorator) {
			filter = JointFilters.None;
		}

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public JointSelectionMaker(JointSelectionMaker inJointSelectionMaker) : base(inJointSelectionMaker) {
			// The filter is copied along with the base settings, so a clone keeps the same joint
			// restriction.
			filter = inJointSelectionMaker.filter;
		}

		// ---------------------------------------------------
		public JointFilters Filter {
			get => filter;
			set => filter = value;
		}

		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Joints;

		// ---------------------------------------------------
		public bool CanSelect(ISceneObject inSceneObject) {
			// None does not mean "reject all": it accepts any JointDefinition.
			if (filter == JointFilters.None && inSceneObject is JointDefinition) {
				return true;
			}

			// Once any flag is set, only the flagged kinds pass. For example, Revolute alone
			// rejects prismatic and planar joints.
			if (filter.Contains(JointFilters.Revolute) && inSceneObject is RevoluteJointDefinition) {
				return true;
			}

			if (filter.Contains(JointFilters.Prismatic) && inSceneObject is PrismaticJointDefinition) {
				return true;
			}

			if (filter.Contains(JointFilters.Planar) && inSceneObject is PlanarJointDefinition) {
				return true;
			}

			// This is also the result for scene objects that are not joints, whatever the filter
			// is.
			return false;
		}

		// ---------------------------------------------------
		public override SelectionMaker<ISceneObject, ISceneObjectReference, JointSelection3D> Clone() {
			// The copy constructor also copies the joint filter, so a clone keeps the same
			// restriction as the original.
			return new JointSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection given the provided scene object and the reference of the topology.
		/// 
		/// Users shouldn't use this method.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override JointSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, ISceneObjectReference inReference) {
			// This does not call CanSelect, so joint-kind filtering has to happen before this
			// point.
			return new JointSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
