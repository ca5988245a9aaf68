/*
 * Flags joint components as redundant when two or more joints link the same two bodies, so the
 * solver can skip them. ReduceOverconstraints first clears every joint's reduction state, then
 * runs three passes in a fixed order: cylindrical against spherical, cylindrical against planar,
 * then planar against planar. Each pass only sets flags to true, so flags set by an earlier pass
 * survive later ones. Distances are tested against the linear precision and angles against the
 * angular precision given to the constructor.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms
{
    /// <summary>
    /// Allows to ignore constraints that are a priori redunded.
    /// Example:
    /// A cylindrical and a spherical joint between the same two bodies: clearly if the cylindrical
    /// joint must witness that two points must be imposed to be coincident on two given axis, it is
    /// clear that the distance measured along the cylinder axis of the point of the spherical joint
    /// on the second body will always verify the constraint and hence mustn't be considered.
    /// </summary>
    public class OverconstraintsReducer
    {
        /// <summary>
        /// The precisions are stored as given and are not checked.
        /// </summary>
        public OverconstraintsReducer(double inLinearPrecision, double inAngularPrecision)
        {
            this.linearPrecision = inLinearPrecision;
            this.angularPrecision = inAngularPrecision;
        }

        /// <summary>
        /// Clearing first keeps flags from an earlier call from persisting after the joints have
        /// moved.
        /// </summary>
        public void ReduceOverconstraints(List<Joints.Joint> ioJoints)
        {
            foreach (Joints.Joint vJoint in ioJoints)
                vJoint.ResetOverconstraintsReduction();

            ReduceCylindricalSpherical(ioJoints);
            ReduceCylindricalPlanar(ioJoints);
            ReducePlanarPlanar(ioJoints);
        }

        /// <summary>
        /// Tests every cylindrical joint against every spherical joint on the same two bodies. A
        /// spherical joint can therefore be flagged by several cylindrical joints.
        /// </summary>
        private void ReduceCylindricalSpherical(List<Joints.Joint> ioJoints)
        {
            foreach (Joints.Joint vJoint1 in ioJoints)
            {
                Joints.CylindricalJoint vJoint = vJoint1 as Joints.CylindricalJoint;
                if (vJoint != null)
                {
                    foreach (Joints.Joint vJoint2 in ioJoints)
                    {
                        Joints.SphericalJoint vSphericalJoint = vJoint2 as Joints.SphericalJoint;
                        if (vSphericalJoint != null && vSphericalJoint.HasSameBodiesThan(vJoint))
                        {
                            Axis vAz1;
                            Axis vAz2;
                            // Chooses the cylinder's axes in the spherical joint's body order, so
                            // Point1 is tested against the axis on the same body as Point1.
                            if (vSphericalJoint.FirstBody == vJoint.FirstBody)
                            {
                                vAz1 = vJoint.frame1.Az;
                                vAz2 = vJoint.frame2.Az;
                            }
                            else
                            {
                                vAz1 = vJoint.frame2.Az;
                                vAz2 = vJoint.frame1.Az;
                            }

                            // Both sphere points must lie on the cylinder axis of their own body,
                            // within the linear precision, before anything is reduced.
                            if (vAz1.Contains(vSphericalJoint.Point1, this.linearPrecision)
                                && vAz2.Contains(vSphericalJoint.Point2, this.linearPrecision))
                            {
                                // Exactly two of the three flags are set, keeping the plane whose
                                // normal has a dot product above 0.5 in magnitude with the
                                // cylinder axis direction. For example, an axis along the XY
                                // plane's normal gives 1, so XZ and YZ are reduced and XY is kept.
                                // The XZ plane is tested next, and YZ is kept by default.
                                if (Math.Abs(vSphericalJoint.Plane2XY.Vz * vAz2.Vx) > 0.5)
                                {
                                    vSphericalJoint.ReducesXZ = true;
                                    vSphericalJoint.ReducesYZ = true;
                                }
                                else if (Math.Abs(vSphericalJoint.Plane2XZ.Vz * vAz2.Vx) > 0.5)
                                {
                                    vSphericalJoint.ReducesXY = true;
                                    vSphericalJoint.ReducesYZ = true;
                                }
                                else
                                {
                                    vSphericalJoint.ReducesXY = true;
                                    vSphericalJoint.ReducesXZ = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every cylindrical and planar joint pair on the same bodies, sets reducesX and
        /// reducesY on the planar joint. This happens only when the plane normals on both bodies
        /// are parallel, within the angular precision, to the cylinder frame's Vz on the matching
        /// body.
        /// </summary>
        private void ReduceCylindricalPlanar(List<Joints.Joint> ioJoints)
        {
            foreach (Joints.Joint vJoint1 in ioJoints)
            {
                Joints.CylindricalJoint vJoint = vJoint1 as Joints.CylindricalJoint;
                if (vJoint != null)
                {
                    foreach (Joints.Joint vJoint2 in ioJoints)
                    {
                        Joints.PlanarJoint vPlanarJoint = vJoint2 as Joints.PlanarJoint;
                        if (vPlanarJoint != null && vPlanarJoint.HasSameBodiesThan(vJoint))
                        {
                            // Pairs the plane with the cylinder frame of the same body; when the
                            // joints list the bodies in opposite order, the frames are crossed.
                            if (vPlanarJoint.FirstBody == vJoint.FirstBody)
                            {
                                if (vPlanarJoint.plane1.Vz.IsParallelTo(vJoint.frame1.Vz, false, this.angularPrecision))
                                {
                                    if (vPlanarJoint.plane2.Vz.IsParallelTo(vJoint.frame2.Vz, false, this.angularPrecision))
                                    {
                                        vPlanarJoint.reducesX = true;
                                        vPlanarJoint.reducesY = true;
                                    }
                                }
                            }
                            else
                            {
                                if (vPlanarJoint.plane1.Vz.IsParallelTo(vJoint.frame2.Vz, false, this.angularPrecision))
                                {
                                    if (vPlanarJoint.plane2.Vz.IsParallelTo(vJoint.frame1.Vz, false, this.angularPrecision))
                                    {
                                        vPlanarJoint.reducesX = true;
                                        vPlanarJoint.reducesY = true;
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visits each pair of planar joints once, with i before j. The later joint of a consistent
        /// pair gets one flag, and a third joint consistent with both gets two flags.
        /// </summary>
        private void ReducePlanarPlanar(List<Joints.Joint> ioJoints)
        {
            for (int i = 0; i < ioJoints.Count; ++i)
            {
                Joints.PlanarJoint vJoint0 = ioJoints[i] as Joints.PlanarJoint;
                if (vJoint0 != null)
                {
                    for (int j = i + 1; j < ioJoints.Count; ++j)
                    {
                        Joints.PlanarJoint vJoint1 = ioJoints[j] as Joints.PlanarJoint;
                        if (vJoint1 != null && vJoint1.HasSameBodiesThan(vJoint0))
                        {
                            double vAngle1;
                            double vAngle2;
                            // Each angle compares normals on the same body, so the pair is
                            // consistent only if both bodies see the same angle between the two
                            // planes.
                            if (vJoint1.FirstBody == vJoint0.FirstBody)
                            {
                                vAngle1 = vJoint1.plane1.Vz.GetAngle(vJoint0.plane1.Vz);
                                vAngle2 = vJoint1.plane2.Vz.GetAngle(vJoint0.plane2.Vz);
                            }
                            else
                            {
                                vAngle1 = vJoint1.plane1.Vz.GetAngle(vJoint0.plane2.Vz);
                                vAngle2 = vJoint1.plane2.Vz.GetAngle(vJoint0.plane1.Vz);
                            }
                            // Pairs whose normal angles differ by more than the angular precision
                            // are left alone.
                            if (Math.Abs(vAngle2 - vAngle1) > this.angularPrecision)
                                continue;

                            // Measures how far joint j's in-plane X and Y directions lie from
                            // joint i's normal on the same body.
                            if (vJoint1.FirstBody == vJoint0.FirstBody)
                            {
                                vAngle1 = vJoint1.plane1.Vx.GetAngle(vJoint0.plane1.Vz);
                                vAngle2 = vJoint1.plane1.Vy.GetAngle(vJoint0.plane1.Vz);
                            }
                            else
                            {
                                vAngle1 = vJoint1.plane1.Vx.GetAngle(vJoint0.plane2.Vz);
                                vAngle2 = vJoint1.plane1.Vy.GetAngle(vJoint0.plane2.Vz);
                            }
                            // Folding into 0 to π/2 ignores direction; for example, 170° becomes
                            // 10°.
                            if (vAngle1 > Math.PI / 2)
                                vAngle1 = Math.PI - vAngle1;
                            if (vAngle2 > Math.PI / 2)
                                vAngle2 = Math.PI - vAngle2;
                            // The in-plane direction closer to parallel with joint i's normal is
                            // reduced. For example, Vx at 10° and Vy at 80° give 10 < 80, so
                            // reducesX is set.
                            if (vAngle1 < vAngle2)
                                vJoint1.reducesX = true;
                            else
                                vJoint1.reducesY = true;

                            // A third joint k after j must be consistent with both i and j before
                            // both of its in-plane flags are set; failing either test skips only
                            // that k.
                            for (int k = j + 1; k < ioJoints.Count; ++k)
                            {
                                Joints.PlanarJoint vJoint2 = ioJoints[k] as Joints.PlanarJoint;
                                if (vJoint2 != null && vJoint2.HasSameBodiesThan(vJoint0))
                                {
                                    if (vJoint2.FirstBody == vJoint0.FirstBody)
                                    {
                                        vAngle1 = vJoint2.plane1.Vz.GetAngle(vJoint0.plane1.Vz); 
                                        vAngle2 = vJoint2.plane2.Vz.GetAngle(vJoint0.plane2.Vz);
                                    }
                                    else
                                    {
                                        vAngle1 = vJoint2.plane1.Vz.GetAngle(vJoint0.plane2.Vz);
                                        vAngle2 = vJoint2.plane2.Vz.GetAngle(vJoint0.plane1.Vz);
                                    }
                                    if (Math.Abs(vAngle2 - vAngle1) > this.angularPrecision)
                                        continue;

                                    if (vJoint2.FirstBody == vJoint1.FirstBody)
                                    {
                                        vAngle1 = vJoint2.plane1.Vz.GetAngle(vJoint1.plane1.Vz);
                                        vAngle2 = vJoint2.plane2.Vz.GetAngle(vJoint1.plane2.Vz);
                                    }
                                    else
                                    {
                                        vAngle1 = vJoint2.plane1.Vz.GetAngle(vJoint1.plane2.Vz);
                                        vAngle2 = vJoint2.plane2.Vz.GetAngle(vJoint1.plane1.Vz);
                                    }
                                    if (Math.Abs(vAngle2 - vAngle1) > this.angularPrecision)
                                        continue;

                                    vJoint2.reducesX = true;
                                    vJoint2.reducesY = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tolerance for point-on-axis tests.
        /// </summary>
        private readonly double linearPrecision;
        /// <summary>
        /// Tolerance, in the units of GetAngle, for parallel tests and angle comparisons.
        /// </summary>
        private readonly double angularPrecision;
    }

}
