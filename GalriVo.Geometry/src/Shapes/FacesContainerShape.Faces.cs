using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Shapes
{
	/// <summary>
	/// The faces of a <see cref="FacesContainerShape"/> are the faces among its <see cref="FacesContainerShape.Items"/>;
	/// the nearest element queries work face by face, as the other queries of this class do.
	/// </summary>
	public partial class FacesContainerShape : IWithFacesShape
	{
		/// <summary>
		/// Gets the faces among the items. Faces belong to the items and cannot be set here.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public List<Face> FaceList
		{
			get
			{
				var faces = new List<Face>(FacesCount);
				for (int i = 0; i < FacesCount; i++)
				{
					if (GetFace(i) is Face face)
						faces.Add(face);
				}
				return faces;
			}
			set { throw new InvalidOperationException("Can not set FaceList on FacesContainerShape."); }
		}

		public virtual bool TryGetNearestPointProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IPointProviderReference outReference)
		{
			outReference = null;
			IFace aProvider = GetFace(inFaceId);
			if (aProvider == null || !aProvider.HasPoint(ProvidedPointType.Unknown))
				return false;
			outReference = new FaceReference(inOwner, aProvider, inFaceId < 0, false);
			return true;
		}

		public virtual bool TryGetNearestDirectionProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IDirectionProviderReference outReference)
		{
			outReference = null;
			IFace aProvider = GetFace(inFaceId);
			if (aProvider == null || !aProvider.HasDirection(ProvidedDirectionType.Unknown))
				return false;
			outReference = new FaceReference(inOwner, aProvider, inFaceId < 0, false);
			return true;
		}

		/// <summary>
		/// The planar face nearest to the point; among faces at the same distance, the one whose normal is closest to
		/// inNormal. Null when no planar face is within inAngleMax of inNormal.
		/// </summary>
		public Face TryGetNearestPlanarFace(Point inPoint, Vector inNormal, double inAngleMax)
		{
			Face nearestFace = null;
			double minDistance = double.MaxValue;
			double minAngle = double.MaxValue;
			List<Face> faces = FaceList;
			for (int i = 0; i < faces.Count; i++)
			{
				Face face = faces[i];
				if (!face.HasPlane(ProvidedPlaneType.Unknown))
					continue;
				Plane relativePlane = face.GetRelativePlane(ProvidedPlaneType.Unknown);
				double distance = relativePlane.GetDistance(inPoint);
				double angle = relativePlane.Vz.GetAngle(inNormal);
				if (distance.EqualsWithTol(minDistance, 1e-05))
				{
					if (angle < minAngle)
					{
						nearestFace = face;
						minDistance = distance;
						minAngle = angle;
					}
				}
				else if (distance < minDistance)
				{
					nearestFace = face;
					minDistance = distance;
					minAngle = angle;
				}
			}

			if (minAngle > inAngleMax)
				return null;

			return nearestFace;
		}

		public IPlaneProviderReference TryGetNearestPlane(Point inPoint, Vector inNormal, double inAngleMax)
		{
			Face face = TryGetNearestPlanarFace(inPoint, inNormal, inAngleMax);
			if (face == null)
				return null;

			return new FaceReference(this, face);
		}
	}
}
