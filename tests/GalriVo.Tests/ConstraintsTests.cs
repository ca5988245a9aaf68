using System;
using System.Collections.Generic;
using GalriVo.Base.Context;
using GalriVo.Base.RW;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using Xunit;

namespace GalriVo.Tests
{
    public class ConstraintsTests
    {
        [Fact]
        public void DistanceStepsOnOtherObjectsAreNotEqual()
        {
            // Same plane kinds and distance: only the linked element, then only the positioned
            // object, differs.
            var step = new PlaneOnPlaneConstraintMacroAction { SourcePlaneType = ProvidedPlaneType.BoxPositiveX, DestinationPlaneType = ProvidedPlaneType.BoxNegativeX, Distance = 2.0, SourceIdentifier = new PositionableSceneObjectIdentifier { Identifier = Guid.NewGuid() } };
            var otherSource = (PlaneOnPlaneConstraintMacroAction)step.Clone();
            otherSource.SourceIdentifier = new PositionableSceneObjectIdentifier { Identifier = Guid.NewGuid() };
            var otherPositionable = (PlaneOnPlaneConstraintMacroAction)step.Clone();
            otherPositionable.PositionableSceneObjectIdentifier = Guid.NewGuid();

            Assert.Equal(step, step.Clone());
            Assert.NotEqual(step, otherSource);
            Assert.NotEqual(step, otherPositionable);
        }

        [Fact]
        public void PlaneStepsWithOtherDistancesAreNotEqual()
        {
            var planeOnPlane = new PlaneOnPlaneConstraintMacroAction { SourcePlaneType = ProvidedPlaneType.BoxPositiveX, DestinationPlaneType = ProvidedPlaneType.BoxNegativeX, Distance = 1.0 };
            var planeOnPlaneFarther = (PlaneOnPlaneConstraintMacroAction)planeOnPlane.Clone();
            planeOnPlaneFarther.Distance = 5.0;
            Assert.NotEqual(planeOnPlane, planeOnPlaneFarther);

            var planeOnPoint = new PlaneOnPointConstraintMacroAction { SourcePlaneType = ProvidedPlaneType.BoxPositiveX, DestinationPointType = ProvidedPointType.OOO, Distance = 1.0 };
            var planeOnPointFarther = (PlaneOnPointConstraintMacroAction)planeOnPoint.Clone();
            planeOnPointFarther.Distance = 5.0;
            Assert.NotEqual(planeOnPoint, planeOnPointFarther);
        }

        [Fact]
        public void PointOnPointStepKeepsItsFieldsThroughTheDataContractSerializer()
        {
            var step = new PointOnPointConstraintMacroAction { SourcePointType = ProvidedPointType.XOO, DestinationPointType = ProvidedPointType.OYO, Distance = 2.0, SourceIdentifier = new PositionableSceneObjectIdentifier { Identifier = Guid.NewGuid() } };

            string xml = ApplicationContext.Current.SerializationHelper.Serialize(SerializerType.DataContractXml, step);
            var read = ApplicationContext.Current.SerializationHelper.Deserialize<PointOnPointConstraintMacroAction>(SerializerType.DataContractXml, xml);

            Assert.Equal(ProvidedPointType.XOO, read.SourcePointType);
            Assert.Equal(ProvidedPointType.OYO, read.DestinationPointType);
            Assert.Equal(2.0, read.Distance);
            Assert.Equal(step, read);
        }

        [Fact]
        public void PlaneOnPointConstraintIsFoundByItsClone()
        {
            var constraint = new PlaneOnPointConstraint();
            constraint.SetSourcePlaneTypeRaw(ProvidedPlaneType.BoxPositiveX);
            constraint.SetDestinationPointTypeRaw(ProvidedPointType.OOO);
            var clone = (PlaneOnPointConstraint)constraint.Clone();

            Assert.Equal(constraint, clone);
            Assert.True(new HashSet<PlaneOnPointConstraint> { constraint }.Contains(clone));
        }
    }
}
