/*
 * Holds the settings for creating a point of interest: a user name, a link path, the chosen action
 * and the data each action needs (video type, visibility targets, gathering place, animation,
 * configurations, window closing). The storage file and the layer go to the base parameter type.
 * Every value is a plain field behind a get/set property, with no checks.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.Geometry;
using GalriVo.Base.Storages;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Configurations;
using System.Collections.Generic;

namespace GalriVo.Geometry.POI
{
	public sealed class CreatePOICommandParameter : OpenFileFromStorageCommandParameter
	{
		private string userName;
		private string linkPath;
		private POIActions action;
		private POIActionVideos videoType;
		private POIActionVisibility visibilityType;
		/// <summary>
		/// Scene objects whose visibility the ChangeVisibility action acts on, together with
		/// VisibilityType.
		/// </summary>
		private List<ISceneObjectReference> visibilitySceneObjectList;
		private IGatheringPlaceReference gatheringPlaceReference;
		private IAnimationReference animationReference;
		private POIActionAnimations animationType;
		private List<IConfigurationReference> configurationList;
		private bool closeAllOpenWindows;

		public string UserName
		{
			get { return this.userName; }
			set { this.userName = value; }
		}

		public string LinkPath
		{
			get { return this.linkPath; }
			set { this.linkPath = value; }
		}

		public POIActions Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		public POIActionVideos VideoType
		{
			get { return this.videoType; }
			set { this.videoType = value; }
		}

		public POIActionVisibility VisibilityType
		{
			get { return this.visibilityType; }
			set { this.visibilityType = value; }
		}

		public List<ISceneObjectReference> VisibilitySceneObjectList
		{
			get { return this.visibilitySceneObjectList; }
			set { this.visibilitySceneObjectList = value; }
		}

		public IGatheringPlaceReference GatheringPlaceReference
		{
			get { return this.gatheringPlaceReference; }
			set { this.gatheringPlaceReference = value; }
		}

		public IAnimationReference AnimationReference
		{
			get { return this.animationReference; }
			set { this.animationReference = value; }
		}

		public POIActionAnimations AnimationType
		{
			get { return this.animationType; }
			set { this.animationType = value; }
		}

		public List<IConfigurationReference> ConfigurationList
		{
			get { return this.configurationList; }
			set { this.configurationList = value; }
		}

		public bool CloseAllOpenWindows
		{
			get
			{
				return this.closeAllOpenWindows;
			}
			set
			{
				this.closeAllOpenWindows = value;
			}
		}

		/// <summary>
		/// No animation or window-closing value is taken here: the parameter starts with no
		/// animation reference, the Play animation type and CloseAllOpenWindows set to false, and
		/// callers can change these through the setters.
		/// </summary>
		public CreatePOICommandParameter(string inUserName, IStorageFile inFilePath, string inLinkPath,
			POIActions inAction, POIActionVideos inVideoType, POIActionVisibility inVisibilityType, List<ISceneObjectReference> inVisibilitySceneObjectList,
			IGatheringPlaceReference inGatheringPlaceReference, List<IConfigurationReference> inConfigurationList,
			int inLayer) : base(inFilePath, inLayer)
		{
			this.userName = inUserName;
			this.linkPath = inLinkPath;
			this.action = inAction;
			this.videoType = inVideoType;
			this.visibilityType = inVisibilityType;
			// The caller's list is stored as is, not copied, so later changes made by the caller
			// show up here; the same holds for the configuration list.
			this.visibilitySceneObjectList = inVisibilitySceneObjectList;
			this.gatheringPlaceReference = inGatheringPlaceReference;
			this.animationReference = null;
			this.animationType = POIActionAnimations.Play;
			this.configurationList = inConfigurationList;
			this.closeAllOpenWindows = false;
		}
	}
}
