using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using System.Collections.ObjectModel;

namespace GalriVo.Geometry.Parts
{
   /// <summary>
   /// Interface dédiée aux pièces. Dans le cas des systèmes, il faut utiliser <see cref="ISystem"/>.
   /// 
   /// La capacité à posséder des <see cref="IShape"/> sera déléguée à une interface d'extension nommée <see cref="IShapesContainer"/>.
   /// Les IShape ne pourront pas être ajoutée à tous les types d'<see cref="IPositionableSceneObject"/> uniquement à ceux permettant de représenter
   /// des informations de géométrie comme les pièces, les sous-assemblages, les en-mains, les affichages 3D ou 2D.
   /// 
   /// <list type="bullet">
   /// <item>Pièce 3D : <see cref="IPart"/></item>
   /// </list>
   /// </summary>
   public interface IPart : IPositionableSceneObject, IConstrainable
   {
      /// <summary>
      /// La liste des formes composant la pièce essentiellement visuelles.
      /// </summary>
      ObservableCollection<IShape> ShapeList { get; }

      /// <summary>
      /// inRegister says whether the shape is registered with the scene; inManageUndoRedo records
      /// the change for undo/redo.
      /// </summary>
      void AddShape( IScene inScene, IShape inShape, bool inRegister, HandleContext inContext, bool inManageUndoRedo );

      /// <summary>
      /// Returns false when the shape was not removed.
      /// </summary>
      bool RemoveShape( IScene inScene, IShape inShape, bool inManageUndoRedo );
   }
}
