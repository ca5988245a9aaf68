/*
 * Finds candidate plane-on-plane and point-on-plane constraints between an assembly being moved
 * and the scene shapes near it. SetAssemblyToConstrain must run before Update, because it loads
 * the shape tree and relative box that Update reads, while SetExistingConstraints can seed results
 * that Update never removes. Each Update composes the given frame with the parent chain, queries
 * the tree with an inflated box, and drops deletable results whose target is no longer hit. It
 * then shrinks the box for faces that already intersect, runs a box-box closest-point query per
 * shape and pairs nearly parallel faces into results. One ConstraintsResult instance is mutated
 * and returned by every call.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Algos.Solvers;
using GalriVo.Geometry.Algos.Trees;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Algos
{
	public sealed class ConstraintsFinder
	{
		private readonly IScene scene;
		private readonly List<IShape> intersectedShapes;
		/// <summary>
		/// Single result object that Update mutates and returns each time, so a caller holding it
		/// sees later changes.
		/// </summary>
		private readonly ConstraintsResult previousResult;
		private readonly DCPQuery query;
		/// <summary>
		/// Null until SetAssemblyToConstrain; Update reads it, the tree and the initial box, so
		/// that call must come first.
		/// </summary>
		private IAssembly assemblyToConstrain;
		private StaticExtentTree<IShape> tree;
		/// <summary>
		/// Assembly box in its own frame, captured by SetAssemblyToConstrain and rebuilt into
		/// world-space boxes on each Update.
		/// </summary>
		private Range3D initialBox;


		/// <summary>
		/// Last frame passed to Update; while previousFrameValid is set, a frame within
		/// LinearTolerance and AngularTolerance of it returns the cached result untouched.
		/// </summary>
		private Frame previousFrame;
		private bool previousFrameValid;
		/// <summary>
		/// Square of planesDistanceBetweenClosestPoints, kept in step by the property setter so the
		/// box-box test can compare squared distances without a square root.
		/// </summary>
		private double sqrPlanesDistanceBetweenClosestPoints;
		private double planesDistanceBetweenClosestPoints;

		/// <summary>
		/// Margin added to the assembly box before the tree query so shapes just touching it are
		/// still returned; default 0.01.
		/// </summary>
		public double Offset { get; set; }

		public double LinearTolerance { get; set; }

		public double AngularTolerance { get; set; }

		public double PlanesDistanceBetweenClosestPoints
		{
			get => this.planesDistanceBetweenClosestPoints;
			// Setting 0.1 stores 0.1 here and 0.01 as the squared threshold.
			set
			{
				this.planesDistanceBetweenClosestPoints = value;
				this.sqrPlanesDistanceBetweenClosestPoints = value * value;
			}
		}

		public double PlanesMinIntersectionAreaRatio { get; set; }

		/// <summary>
		/// Largest angle, in radians, allowed between the source face normal and the possibly
		/// reversed destination normal; default 10 degrees.
		/// </summary>
		public double PlanesMaxAngle { get; set; }

		/// <summary>
		/// Null until SetAssemblyToConstrain has run.
		/// </summary>
		public StaticExtentTree<IShape> Tree => this.tree;

		public ConstraintsFinder(IScene inScene)
		{
			this.scene = inScene;
			this.assemblyToConstrain = null;
			this.tree = null;
			this.initialBox = Range3D.Empty;
			this.intersectedShapes = new List<IShape>(10);
			this.previousFrame = Frame.OXYZ;
			this.previousResult = new ConstraintsResult();

			this.Offset = 0.01;
			this.LinearTolerance = 0.0001;
			this.AngularTolerance = Base.Maths.Angle.DegreesToRadians(0.5);
			// The default threshold is set through its square, 0.005, so the plain distance is its
			// root, about 0.0707.
			this.planesDistanceBetweenClosestPoints = Math.Sqrt(0.005);
			this.sqrPlanesDistanceBetweenClosestPoints = 0.005;
			this.PlanesMaxAngle = Base.Maths.Angle.DegreesToRadians(10.0);
			this.query = new DCPQuery();

		}

		/// <summary>
		/// Also clears previousFrameValid so the next Update recomputes even if it gets the same
		/// frame as before.
		/// </summary>
		public void SetAssemblyToConstrain(IAssembly inAssemblyToConstrain)
		{
			this.assemblyToConstrain = inAssemblyToConstrain;
			this.tree = this.scene.GetShapesTree(this.assemblyToConstrain);
			this.initialBox = this.assemblyToConstrain.GetRelativeBox();
			this.previousFrameValid = false;
		}

		/// <summary>
		/// Replaces all results with wrappers of the given constraints marked CanDelete false;
		/// every removal inside Update and ConstraintsResult.Clear checks CanDelete or targets a
		/// newly created result, so these stay. Constraints of other kinds are skipped.
		/// </summary>
		public void SetExistingConstraints(IEnumerable<IConstraint> inConstraints)
		{
			this.previousResult.results.Clear();
			foreach (var item in inConstraints)
			{
				var result = this.Generate(item);
				if (result != null)
				{
					result.CanDelete = false;
					this.previousResult.results.Add(result);
				}
			}
		}

		/// <summary>
		/// Wraps a plane-on-plane or point-on-plane constraint in its result type and returns null
		/// for any other kind.
		/// </summary>
		private IConstraintResult Generate(IConstraint inConstraint)
		{


			if (inConstraint is PlaneOnPlaneConstraint planeConstraint)
			{
				return new PlaneOnPlaneConstraintResult(planeConstraint);
			}
			else if (inConstraint is PointOnPlaneConstraint pointConstraint)
			{
				return new PointOnPlaneConstraintResult(pointConstraint);
			}

			return null;
		}

		public ConstraintsResult Update(Frame inFrame)
		{
			// Early exit keeps the previous result, including its Success value, when the frame
			// barely moved.
			if (this.previousFrameValid && this.previousFrame.CoincidesWith(inFrame, this.LinearTolerance, this.AngularTolerance))
			{
				// We do not update anything, because the position has been checked previously.
				return this.previousResult;
			}
			this.previousFrame = inFrame;
			this.previousFrameValid = true;

			// Reset first so the early return for no intersected shapes reports failure.
			this.previousResult.Success = false;

			// The given frame is relative to the assembly's parent, so it is composed with every
			// ancestor's positioning frame.
			var frame = this.GetAssemblyAbsolutePositionningFrame(this.assemblyToConstrain, inFrame);
			var box = this.initialBox;
			// Offsetting the box to be sure the intersection will happen.
			box.Offset(this.Offset);
			var absoluteBox = box.ToAbsolute(frame);
			// Find shapes intersecting on the scene.
			this.tree.GetIntersection(absoluteBox, this.intersectedShapes);

			// Nothing near the assembly: deletable results are dropped, seeded ones stay and
			// Success remains false.
			if (this.intersectedShapes.Count == 0)
			{
				this.previousResult.Clear();
				return this.previousResult;
			}

			// Runs backwards so RemoveAt does not shift unvisited entries; a deletable result
			// survives only if its destination target is one of this pass's intersected shapes,
			// compared by reference.
			for (int i = previousResult.results.Count - 1; i >= 0; i--)
			{
				var result = previousResult.results[i];
				if (result.CanDelete)
				{
					var constraint = result.Constraint;
					bool foundIntersected = false;
					for (int j = 0; j < this.intersectedShapes.Count; j++)
					{
						var shape = this.intersectedShapes[j];
						if (constraint.Destination.GetTarget() == shape)
						{
							foundIntersected = true;
							break;
						}
					}
					if (!foundIntersected)
					{
						previousResult.results.RemoveAt(i);
					}
				}
			}


			for (int i = 0; i < intersectedShapes.Count; i++)
			{
				var selectedShape = intersectedShapes[i];
				// A fresh world box per shape, so the face reductions below affect only this
				// shape's query.
				var worldRelativeBox = new OrientedBox3D(frame, this.initialBox);
				var selectedBox = selectedShape.GetOrientedBox();

				// Faces already shrunk for this shape, so each face is reduced at most once.
				List<ProvidedPlaneType> planes = new List<ProvidedPlaneType>(6);

				for (int j = previousResult.results.Count - 1; j >= 0; j--)
				{
					var result = previousResult.results[j];
					if (result.Constraint is IOnPlaneConstraint planeConstraint &&
						planeConstraint.Destination.GetTarget() == selectedShape &&
						result.CanCheck() &&
						result.CanDelete)
					{

						// A negative or near-zero distance from an existing result against this
						// shape counts as an intersection.
						var dist = result.GetDistance(worldRelativeBox, out var movedPlanes);

						bool isIntersection = dist < 0 || dist.EqualsWithTol(0);

						dist = Math.Abs(dist);

						// Results farther than the threshold are removed; counting j down keeps
						// the removal from skipping entries.
						if (dist > this.planesDistanceBetweenClosestPoints)
						{
							previousResult.results.RemoveAt(j);
							continue;
						}
						else if (isIntersection)
						{
							// in case of intersection
							for (int k = 0; k < movedPlanes.Length; k++)
							{
								var type = movedPlanes[k];
								if (type != ProvidedPlaneType.Unknown && !planes.Contains(type))
								{
									// The margin grows by 0.0001 per newly handled face: a depth
									// of 0.002 over two faces shrinks them by 0.0021 and then
									// 0.0022.
									dist += 0.0001;
									worldRelativeBox.ReduceSize(type, dist);
									planes.Add(type);
								}
							}
						}
					}
				}

				// Closest points between the shrunk assembly box and the shape's box; failed
				// queries skip the shape.
				var boxBoxResult = this.query.Solve(worldRelativeBox, selectedBox);

				if (!boxBoxResult.QueryIsSuccessful)
				{
					continue;
				}

				var sqrDist = boxBoxResult.SqrDistance;
				// With defaults a gap of 0.05 gives 0.0025, under 0.005, so the shape is kept.
				if (sqrDist > this.sqrPlanesDistanceBetweenClosestPoints)
				{
					continue;
				}

				// Faces of each box that contain its closest point, within 1e-7.
				var sameSizeSourcePlanes = worldRelativeBox.IsOnPlane(boxBoxResult.ClosestPointBox0, 0.0000001);
				var sameSizePlanesResult1 = selectedBox.IsOnPlane(boxBoxResult.ClosestPointBox1, 0.0000001);
				// Both loops run backwards because a matched pair removes its two faces and breaks
				// to the next source face, so each face is paired at most once.
				for (int j = sameSizeSourcePlanes.Count - 1; j >= 0; j--)
				{
					var source_plane = sameSizeSourcePlanes[j];
					var source_plane_dist_point = worldRelativeBox.NearestPoint(source_plane, boxBoxResult.ClosestPointBox0);
					var source_plane_norm = worldRelativeBox.GetPlaneNormal(source_plane);
					// The source face's frame gives 2D coordinates in which both faces are
					// projected and compared as ranges.
					var source_plane_frame = worldRelativeBox.GetPlaneFrame(source_plane);
					var source_plane_world_corners = worldRelativeBox.GetPlaneCorners(source_plane);
					var source_plane_relative_corners = new Point2D[4];
					for (int k = 0; k < source_plane_relative_corners.Length; k++)
					{
						source_plane_relative_corners[k] = source_plane_frame.ToRelative2D(source_plane_world_corners[k]);
					}
					var source_plane_relative_range = new Range2D(source_plane_relative_corners);

					for (int k = sameSizePlanesResult1.Count - 1; k >= 0; k--)
					{
						var selected_plane = sameSizePlanesResult1[k];
						var selected_plane_norm = selectedBox.GetPlaneNormal(selected_plane);
						var selected_plane_world_corners = selectedBox.GetPlaneCorners(selected_plane);
						var selected_plane_relative_corners = new Point2D[4];

						for (int l = 0; l < selected_plane_relative_corners.Length; l++)
						{
							selected_plane_relative_corners[l] = source_plane_frame.ToRelative2D(selected_plane_world_corners[l]);
						}
						var selected_plane_relative_range = new Range2D(selected_plane_relative_corners);
						var reverse = false;
						// Overlapping projected ranges flip the destination normal and mark the
						// constraint reversed; opposite normals then measure 0 degrees and pass
						// the angle test.
						if (source_plane_relative_range.Intersects(selected_plane_relative_range))
						{
							reverse = true;
							selected_plane_norm.Reverse();
						}

						// compute plane angle
						var selected_plane_angle = source_plane_norm.GetAngle(selected_plane_norm);
						// if angle between the 2 planes is too big
						if (selected_plane_angle > this.PlanesMaxAngle)
						{
							continue;
						}

						// Shapes with no constrainable referenceable cannot be a constraint
						// destination and are skipped.
						var constrainableReferenceable = Constraint.GetConstrainableReferenceable(selectedShape);
						if (constrainableReferenceable == null)
						{
							continue;
						}
						var result = this.GetOrCreateResult(constrainableReferenceable, selectedShape, source_plane, source_plane_dist_point, selected_plane, reverse, out var createdNewResult);

						// Here we work to be sure that one result is not doing double use of work.
						if (createdNewResult && this.SimilarResultExists(result, out var similarResult))
						{
							// A new result that duplicates another keeps the other when that one
							// is seeded or its destination face is larger; with areas 4 versus 6
							// the 6 is kept, and on equal areas the new result replaces it.
							if (!similarResult.CanDelete || selectedBox.GetPlaneArea(selected_plane) < similarResult.BoxDestination.GetPlaneArea(similarResult.PlaneTypeDestination))
							{
								// We keep the similar result.
								this.previousResult.results.Remove(result);
								continue;
							}

							// We override the similar result.
							this.previousResult.results.Remove(similarResult);
						}

						// Distance is the root of the squared query distance, e.g. 0.0025 gives
						// 0.05.
						result.BoxSource = worldRelativeBox;
						result.BoxDestination = selectedBox;
						result.Distance = Math.Sqrt(boxBoxResult.SqrDistance);
						result.ClosestPointBoxSource = boxBoxResult.ClosestPointBox0;
						result.ClosestPointBoxDestination = boxBoxResult.ClosestPointBox1;
						sameSizePlanesResult1.RemoveAt(k);
						sameSizeSourcePlanes.RemoveAt(j);
						break;

					}

				}
			}
			// Seeded results count here, so Success can be true even when nothing new was found.
			this.previousResult.Success = this.previousResult.results.Count > 0;
			return this.previousResult;
		}


		#region Dev tools
		/// <summary>
		/// Returns the first other result that IsSimilar reports as similar, or null with false.
		/// </summary>
		private bool SimilarResultExists(IConstraintResult inResult, out IConstraintResult outSimilarConstraintResult)
		{
			outSimilarConstraintResult = null;
			for (int i = 0; i < this.previousResult.results.Count; i++)
			{
				var result = this.previousResult.results[i];
				if (result != inResult && result.IsSimilar(inResult))
				{
					outSimilarConstraintResult = result;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reuses a result that IsSame matches with the final flag true; otherwise appends a new
		/// one and sets outCreateNewConstraint so the caller can check for duplicates.
		/// </summary>
		private IConstraintResult GetOrCreateResult(IConstrainable constrainableDestination, IShape intersectedShape, ProvidedPlaneType plane0, ProvidedPointType point0, ProvidedPlaneType plane1, bool reverseNormal, out bool outCreateNewConstraint)
		{
			// Try to update result if result alreay exist in previous results.
			outCreateNewConstraint = false;
			if (this.TryFindExistingResult(constrainableDestination, intersectedShape, plane0, point0, plane1, reverseNormal, out var existingConstraintResult))
			{
				return existingConstraintResult;
			}

			// If result doesn't exist in previous results, we create a new one.
			var noResult = this.previousResult.results.Count == 0;

			IConstraintResult constraintResult;
			if (noResult)
			{
				var constraint = new PlaneOnPlaneConstraint(constrainableDestination);
				constraint.SetSourceRef(new PositionableSceneObjectReference(this.assemblyToConstrain, false), false);
				constraint.SetSourcePlaneTypeRaw(plane0);
				constraint.SetDestinationRef(new PositionableSceneObjectReference(intersectedShape, false), false);
				constraint.SetDestinationPlaneTypeRaw(plane1);
				constraint.SetIsReversedRaw(reverseNormal);

				constraintResult = new PlaneOnPlaneConstraintResult(constraint);
			}
			else
			{
				var constraint = new PointOnPlaneConstraint(constrainableDestination);
				constraint.SetSourceRef(new PositionableSceneObjectReference(this.assemblyToConstrain, false), false);
				constraint.SetSourcePointTypeRaw(point0);
				constraint.SetDestinationRef(new PositionableSceneObjectReference(intersectedShape, false), false);
				constraint.SetDestinationPlaneTypeRaw(plane1);
				constraint.SetIsReversedRaw(reverseNormal);

				constraintResult = new PointOnPlaneConstraintResult(constraint);

				// Try to remove existing PointOnPlaneConstraints with the same plane.
				for (int i = previousResult.results.Count - 1; i >= 0; i--)
				{
					var result = previousResult.results[i];
					if (result.Constraint is PointOnPlaneConstraint pointOnPlaneConstraint &&
						result.CanDelete &&
						result.IsSame(this.assemblyToConstrain, constrainableDestination, intersectedShape, plane0, point0, plane1, reverseNormal, false))
					{
						previousResult.results.RemoveAt(i);
					}
				}
			}

			outCreateNewConstraint = true;
			this.previousResult.results.Add(constraintResult);

			return constraintResult;
		}

		/// <summary>
		/// Scans in list order and returns the first result IsSame matches with the final flag
		/// true.
		/// </summary>
		private bool TryFindExistingResult(IConstrainable constrainableDestination, IShape intersectedShape, ProvidedPlaneType plane0, ProvidedPointType point0, ProvidedPlaneType plane1, bool reverseNormal, out IConstraintResult outConstraintResult)
		{
			for (int i = 0; i < this.previousResult.results.Count; i++)
			{
				var result = previousResult.results[i];
				if (result.IsSame(this.assemblyToConstrain, constrainableDestination, intersectedShape, plane0, point0, plane1, reverseNormal, true))
				{
					outConstraintResult = result;
					return true;
				}
			}
			outConstraintResult = null;
			return false;
		}

		/// <summary>
		/// The four faces on the other two axes; Unknown yields four Unknown entries and any other
		/// value an empty list.
		/// </summary>
		private static List<ProvidedPlaneType> GetPerpendicularPlanes(ProvidedPlaneType inPlane)
		{
			var result = new List<ProvidedPlaneType>(4);
			switch (inPlane)
			{
				case ProvidedPlaneType.Unknown:
					result.Add(ProvidedPlaneType.Unknown);
					result.Add(ProvidedPlaneType.Unknown);
					result.Add(ProvidedPlaneType.Unknown);
					result.Add(ProvidedPlaneType.Unknown);
					break;
				case ProvidedPlaneType.BoxPositiveX:
				case ProvidedPlaneType.BoxNegativeX:
					result.Add(ProvidedPlaneType.BoxPositiveY);
					result.Add(ProvidedPlaneType.BoxNegativeY);
					result.Add(ProvidedPlaneType.BoxPositiveZ);
					result.Add(ProvidedPlaneType.BoxNegativeZ);
					break;
				case ProvidedPlaneType.BoxPositiveY:
				case ProvidedPlaneType.BoxNegativeY:
					result.Add(ProvidedPlaneType.BoxPositiveX);
					result.Add(ProvidedPlaneType.BoxNegativeX);
					result.Add(ProvidedPlaneType.BoxPositiveZ);
					result.Add(ProvidedPlaneType.BoxNegativeZ);
					break;
				case ProvidedPlaneType.BoxPositiveZ:
				case ProvidedPlaneType.BoxNegativeZ:
					result.Add(ProvidedPlaneType.BoxPositiveX);
					result.Add(ProvidedPlaneType.BoxNegativeX);
					result.Add(ProvidedPlaneType.BoxPositiveY);
					result.Add(ProvidedPlaneType.BoxNegativeY);
					break;
			}
			return result;
		}

		/// <summary>
		/// Applies each ancestor's DisplayPositioningFrame from the nearest parent outward, using
		/// OXYZ for non-providers and once more for the null end of the chain; a parent G under
		/// root R gives R.ToAbsolute(G.ToAbsolute(inFrame)).
		/// </summary>
		private Frame GetAssemblyAbsolutePositionningFrame(IPositionableSceneObject inSceneObject, Frame inFrame)
		{
			Frame result = inFrame;
			ISceneObject parent = inSceneObject.Parent;
			while (true)
			{
				var frame = parent is IPositioningFrameProvider provider ? provider.DisplayPositioningFrame : Frame.OXYZ;

				result = frame.ToAbsolute(result);
				if (parent == null)
				{
					break;
				}
				parent = parent.Parent;
			}
			return result;
		}
		#endregion
	}

}
