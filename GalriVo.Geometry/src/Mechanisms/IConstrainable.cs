/*
 * Declares the contract for scene objects that constraints can place, and for the provider that
 * holds their frames and constraints. An IConstrainable reaches its provider through
 * ConstrainsProvider, and the provider's GetConstrainable returns the object. Both expose a frame
 * as a property, as a setter with an undo/redo flag, and as a raw setter.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Scenes;
using System.Collections.Generic;

namespace GalriVo.Geometry.Mechanisms
{
   public interface IConstrainable : ISceneObject
   {
      bool IsConstrainable { get; }
      IConstrainsProvider ConstrainsProvider { get; }
      void Constrain( Frame inFrame, IEnumerable<IConstraint> inConstraints, bool inSolve );
      Frame ConstraintFrame { get; set; }
      void SetConstraintFrame( Frame inValue, bool inManageUndoRedo );
      Frame ConstraintFrameRaw { set; }
      ISceneObject BodyTag { get; }
      bool Contains( IConstrainable inConstrainable );
      void Move( Frame inCurentframe );
   }

   public interface IConstrainsProvider
   {
      Frame GroundFrame { get; }
      Frame Frame { get; set; }
      void SetFrame( Frame inValue, bool inManageUndoRedo );
      void SetFrameRaw( Frame inValue );
      IEnumerable<IConstraint> Constraints { get; }
      void Update( Frame inFrame, IEnumerable<IConstraint> inConstraints, bool inSolve );
      /// <summary>
      /// Returns nothing; any rigid groups reach the caller through the list it passes in.
      /// </summary>
      void GetRigidGroups( List<IConstrainable> ioConstrainables );
      IConstrainable GetConstrainable();
      void SolveConstraints();
      void SolveConstraints( bool inManageUndoRedo );
   }
}
