/*
 * Declares a point of interest: its type, the assembly or link it refers to, and the action it
 * carries, with settings for video, visibility, gathering place, animation and configurations.
 * Every settable member except CurrentConfiguration comes three ways: a get/set property,
 * SetX(value, inManageUndoRedo) and SetXRaw(value). A caller can pick the form that suits it
 * without the interface changing. The enum-typed settings use the byte-backed POI enums declared
 * alongside.
 */
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UI;
using GalriVo.Core.Types;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Configurations;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;

namespace GalriVo.Geometry.POI
{
   public interface IPOI : IAssembliesAssembly, IGeometricalInformationsProvider, IExternalPathProvider, IDialogStateProvider
   {
      POITypes Type { get; set; }
      void SetType( POITypes inValue, bool inManageUndoRedo );
      void SetTypeRaw( POITypes inValue );

      IAssemblyReference Assembly { get; set; }
      void SetAssembly( IAssemblyReference inValue, bool inManageUndoRedo );
      void SetAssemblyRaw( IAssemblyReference inValue );

      string Link { get; set; }
      void SetLink( string inValue, bool inManageUndoRedo );
      void SetLinkRaw( string inValue );

      POIActions Action { get; set; }
      void SetAction( POIActions inValue, bool inManageUndoRedo );
      void SetActionRaw( POIActions inValue );

      POIActionVideos VideoType { get; set; }
      void SetVideoType( POIActionVideos inValue, bool inManageUndoRedo );
      void SetVideoTypeRaw( POIActionVideos inValue );

      POIActionVisibility VisibilityType { get; set; }
      void SetVisibilityType( POIActionVisibility inValue, bool inManageUndoRedo );
      void SetVisibilityTypeRaw( POIActionVisibility inValue );

      /// <summary>
      /// The whole list is assigned at once; the interface declares no per-item add or remove.
      /// </summary>
      List<ISceneObjectReference> VisibilitySceneObjectList { get; set; }
      void SetVisibilitySceneObjectList( List<ISceneObjectReference> inValue, bool inManageUndoRedo );
      void SetVisibilitySceneObjectListRaw( List<ISceneObjectReference> inValue );

      IGatheringPlaceReference GatheringPlace { get; set; }
      void SetGatheringPlace( IGatheringPlaceReference inValue, bool inManageUndoRedo );
      void SetGatheringPlaceRaw( IGatheringPlaceReference inValue );

      IAnimationReference Animation { get; set; }
      void SetAnimation( IAnimationReference inValue, bool inManageUndoRedo );
      void SetAnimationRaw( IAnimationReference inValue );

      POIActionAnimations AnimationType { get; set; }
      void SetAnimationType( POIActionAnimations inValue, bool inManageUndoRedo );
      void SetAnimationTypeRaw( POIActionAnimations inValue );

      /// <summary>
      /// Like VisibilitySceneObjectList, this list of references is replaced as a whole through its
      /// setters.
      /// </summary>
      List<IConfigurationReference> ConfigurationList { get; set; }
      void SetConfigurationList( List<IConfigurationReference> inValue, bool inManageUndoRedo );
      void SetConfigurationListRaw( List<IConfigurationReference> inValue );

      /// <summary>
      /// Unlike its neighbours, this int has only a get/set property, with no undo/redo or raw
      /// setter declared.
      /// </summary>
      int CurrentConfiguration { get; set; }

      bool CloseAllOpenWindows { get; set; }
      void SetCloseAllOpenWindows( bool inValue, bool inManageUndoRedo );
      void SetCloseAllOpenWindowsRaw( bool inValue );

      /// <summary>
      /// Follows the Try pattern: the bool result tells whether outUri and outFileExtType hold a
      /// result.
      /// </summary>
      bool TryGetUri( out Uri outUri, out FileExtType outFileExtType );
   }
}
