/*
 * Holds the editable state of a POI dialog as plain settable properties, one for each option the
 * dialog can show, with no logic beyond defaults. The constructor passes the title to the base
 * view model and sets every value, so a fresh instance describes an assembly-type POI whose action
 * opens a video file, with no files, references or web page chosen.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Services;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Documents;
using GalriVo.Base.Storages;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.Actions;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Configurations;

using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.POI
{
    public sealed class POIViewModel : ViewModel
    {
        public bool Edit { get; set; }

        public string UserName { get; set; }

        public POITypes POIType { get; set; }
        public IStorageFile AssemblyFile { get; set; }
        public IAssemblyReference AssemblyReference { get; set; }
        public POIActions Action { get; set; }
        public String WebPage { get; set; }
        public IStorageFile PDFFile { get; set; }
        public IStorageFile ImageFile { get; set; }
        public POIActionVideos VideoType { get; set; }
        public IStorageFile VideoFile { get; set; }
        public POIActionVisibility VisibilityType { get; set; }
        public List<ISceneObjectReference> VisibilitySceneObjectList { get; set; }
        public IGatheringPlaceReference GatheringPlaceReference { get; set; }
        public IAnimationReference AnimationReference { get; set; }
        public POIActionAnimations AnimationType { get; set; }
        public List<IConfigurationReference> ConfigurationList { get; set; }
        public IStorageFile AudioFile { get; set; }
        public bool CloseAllOpenWindows { get; set; }

        /// <summary>
        /// The two lists start empty rather than null, so callers can add scene objects or
        /// configurations at once. The file and reference properties start null and must be checked
        /// before use. The strings start as String.Empty, not null.
        /// </summary>
        public POIViewModel(String inTitle) : base(inTitle)
        {
            Edit = false;
            UserName = String.Empty;
            POIType = POITypes.Assembly;
            AssemblyFile = null;
            Action = POIActions.OpenVideoFile;
            WebPage = String.Empty;
            PDFFile = null;
            ImageFile = null;
            VideoType = POIActionVideos.Video;
            VideoFile = null;
            VisibilityType = POIActionVisibility.ReverseVisibility;
            VisibilitySceneObjectList = new List<ISceneObjectReference>();
            GatheringPlaceReference = null;
            AnimationReference = null;
            AnimationType = POIActionAnimations.Play;
            ConfigurationList = new List<IConfigurationReference>();
            AudioFile = null;
            CloseAllOpenWindows = false;
        }
    }
}
