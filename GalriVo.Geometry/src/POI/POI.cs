/*
 * Holds an imported-file assembly that carries either a link or an assembly reference, plus a
 * chosen action and the settings that action uses: dialog size and frame, video and visibility
 * modes, scene objects, a gathering place, an animation and configurations. Most settings have a
 * public property whose setter calls an undo-aware SetX(value, true), and a SetXRaw that writes
 * the field without notification. Binary persistence runs through WriteRaw and two readers, the
 * IReader constructor and ReadRaw, which read the same field sequence and fill defaults for groups
 * an older file lacks. Copying, equality, similarity and equalising all work over the persisted
 * fields.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UI;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.Types;
using GalriVo.Core.Extensions;
using GalriVo.Core.Types;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Configurations;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.POI
{
	/// <summary>
	/// A POI to access external documents
	///
	/// Root -> SubAssemblies -> SubAssemblies -> ... -> POI -> POI -> ...
	///  |         | |              | |                  | |
	///   \         |               |                   |
	///    ---------- ---------------- ------------------
	/// </summary>
	[DebuggerDisplay("POI Type={Type} Action={Action} Link={Link}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class POI : ImportedFileAssembly, IPOI, IEquatable<POI>
    {
        #region Fields

        /// <summary>
        /// Target of the file-opening actions. It may be relative: TryGetUri and GetExternalFiles
        /// resolve it against the document's folder, and UpdateRelativeLink rewrites it when that
        /// folder changes.
        /// </summary>
        private string link;
        /// <summary>
        /// Set to File by the filename and parameterless constructors and to Assembly by the
        /// assembly-reference constructor. The IReader constructor falls back to File when the file
        /// predates this field.
        /// </summary>
        private POITypes type;
        private IAssemblyReference assemblyRef;
        /// <summary>
        /// Every constructor and both readers start this at a Frame on Point.PositiveInfinity with
        /// UnitVector.VZ. Keep those places in step if the default changes.
        /// </summary>
        private Frame dialogPosition;
        /// <summary>
        /// Starts as Vector2D.V0 in every constructor and for files that predate the dialog fields.
        /// </summary>
        private Vector2D dialogSize;
        /// <summary>
        /// Selects which of the other settings are used: GetTreeText and GetExternalFiles both
        /// switch on it.
        /// </summary>
        private POIActions action;
        private POIActionVideos videoType;
        private POIActionVisibility visibilityType;
        /// <summary>
        /// Replaced only as a whole list through its setters. Unreference sets it to null, so every
        /// reader of this field checks for null first.
        /// </summary>
        private List<ISceneObjectReference> visibilitySceneObjectList;
        private IGatheringPlaceReference gatheringPlaceRef;
        private IAnimationReference animationRef;
        private POIActionAnimations animationType;
        /// <summary>
        /// When the action is Configurations, GetTreeText appends each entry's tree text.
        /// Unreference sets it to null, like the scene-object list.
        /// </summary>
        private List<IConfigurationReference> configurationList;
        private bool closeAllOpenWindows;

        #endregion

        #region Localization

        public static string LocalizedClassName => Properties.Resources.POI_POI;

        protected override string GetLocalizedName() => LocalizedClassName;

        protected override string GetImageResourceName() => "GalriVo.Geometry.Images.poi.open";

        protected override Assembly GetResourceAssembly() => typeof(POI).GetTypeInfo().Assembly;

        #endregion

        #region Properties

        /// <summary>
        /// The property setter always asks for undo/redo management. Call SetLink(value, false) or
        /// SetLinkRaw to skip it. Marked DataMember, so data-contract serialization carries it
        /// together with the enum and bool settings.
        /// </summary>
        [DataMember]
        public string Link
		{
			get => link;
			set => SetLink(value, true);
		}
		/// <summary>
		/// Passes the old value, the new value and a callback to SetValue. The callback stores the
		/// field and raises a Basic property change. When that callback runs and whether an undo
		/// step is recorded are decided by SetValue and inManageUndoRedo.
		/// </summary>
		public void SetLink(string inValue, bool inManageUndoRedo)
		{
			this.SetValue(link, inValue, v =>
			{
				link = v;
				OnPropertyChanged(nameof(Link), PropertyModifications.Basic);
			}, nameof(Link), inManageUndoRedo);
		}
		/// <summary>
		/// Writes the field only, with no property-changed event and no undo entry.
		/// </summary>
		public void SetLinkRaw(string inValue)
		{
            link = inValue;
        }

		/// <summary>
		/// Chooses between a file link and an assembly reference. The constructors show which value
		/// goes with which source.
		/// </summary>
		[DataMember]
		public POITypes Type
		{
			get => type;
			set => SetType(value, true);
		}
		public void SetType(POITypes inValue, bool inManageUndoRedo)
		{
			this.SetValue(type, inValue, v =>
			{
				type = v;
				OnPropertyChanged(nameof(Type), PropertyModifications.Basic);
			}, nameof(Type), inManageUndoRedo);
		}
		public void SetTypeRaw(POITypes inValue)
		{
            type = inValue;
        }

		/// <summary>
		/// Excluded from both the data contract and Entity Framework, so it is persisted only by
		/// WriteRaw and the readers. Changes report PropertyModifications.Target, as the other
		/// reference properties and the dialog geometry do, while plain settings report Basic.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IAssemblyReference Assembly
		{
			get => assemblyRef;
			set => SetAssembly(value, true);
		}
		/// <summary>
		/// SetReference also receives the modification kind, which SetValue does not take.
		/// </summary>
		public void SetAssembly(IAssemblyReference inValue, bool inManageUndoRedo)
		{
			SetReference(assemblyRef, inValue, v =>
			{
				assemblyRef = v;
				OnPropertyChanged(nameof(Assembly), PropertyModifications.Target);
			}, nameof(Assembly), PropertyModifications.Target, inManageUndoRedo);
		}
		public void SetAssemblyRaw(IAssemblyReference inValue)
		{
            assemblyRef = inValue;
        }

		/// <summary>
		/// Has no DataMember attribute. Under [DataContract] the serializer only includes opted-in
		/// members, so DialogPosition and DialogSize are stored only by WriteRaw.
		/// </summary>
		public Frame DialogPosition
		{
			get => dialogPosition;
			set => SetDialogPosition(value, true);
		}
		public void SetDialogPosition(Frame inValue, bool inManageUndoRedo)
		{
			SetFrame(dialogPosition, inValue, v =>
			{
				dialogPosition = v;
				OnPropertyChanged(nameof(DialogPosition), PropertyModifications.Target);
			}, nameof(DialogPosition), inManageUndoRedo);
		}
		public void SetDialogPositionRaw(Frame inValue)
		{
            dialogPosition = inValue;
        }

		public Vector2D DialogSize
		{
			get => dialogSize;
			set => SetDialogSize(value, true);
		}
		public void SetDialogSize(Vector2D inValue, bool inManageUndoRedo)
		{
			this.SetVector2D(dialogSize, inValue, v =>
			{
				dialogSize = v;
				OnPropertyChanged(nameof(DialogSize), PropertyModifications.Target);
			}, nameof(DialogSize), inManageUndoRedo);
		}
		public void SetDialogSizeRaw(Vector2D inValue)
		{
            dialogSize = inValue;
        }

		/// <summary>
		/// Has no guard tying the action to the other settings. Any combination of action and
		/// references can be set.
		/// </summary>
		[DataMember]
		public POIActions Action
		{
			get => action;
			set => SetAction(value, true);
		}
		public void SetAction(POIActions inValue, bool inManageUndoRedo)
		{
			this.SetValue(action, inValue, v =>
			{
				action = v;
				OnPropertyChanged(nameof(Action), PropertyModifications.Basic);
			}, nameof(Action), inManageUndoRedo);
		}
		public void SetActionRaw(POIActions inValue)
		{
            action = inValue;
        }

		[DataMember]
		public POIActionVideos VideoType
		{
			get => videoType;
			set => SetVideoType(value, true);
		}
		public void SetVideoType(POIActionVideos inValue, bool inManageUndoRedo)
		{
			this.SetValue(videoType, inValue, v =>
			{
				videoType = v;
				OnPropertyChanged(nameof(VideoType), PropertyModifications.Basic);
			}, nameof(VideoType), inManageUndoRedo);
		}
		public void SetVideoTypeRaw(POIActionVideos inValue)
		{
            videoType = inValue;
        }

		[DataMember]
		public POIActionVisibility VisibilityType
		{
			get => visibilityType;
			set => SetVisibilityType(value, true);
		}
		public void SetVisibilityType(POIActionVisibility inValue, bool inManageUndoRedo)
		{
			this.SetValue(visibilityType, inValue, v =>
			{
				visibilityType = v;
				OnPropertyChanged(nameof(VisibilityType), PropertyModifications.Basic);
			}, nameof(VisibilityType), inManageUndoRedo);
		}
		public void SetVisibilityTypeRaw(POIActionVisibility inValue)
		{
            visibilityType = inValue;
        }

		/// <summary>
		/// The getter returns the live list. Editing it in place bypasses SetReferences, undo and
		/// the property-changed event; replace the whole list through the setter instead.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public List<ISceneObjectReference> VisibilitySceneObjectList
		{
			get => visibilitySceneObjectList;
			set => SetVisibilitySceneObjectList(value, true);
		}
		public void SetVisibilitySceneObjectList(List<ISceneObjectReference> inValue, bool inManageUndoRedo)
		{
			this.SetReferences(visibilitySceneObjectList, inValue, v =>
			{
				visibilitySceneObjectList = v;
				OnPropertyChanged(nameof(VisibilitySceneObjectList), PropertyModifications.Target);
			}, nameof(VisibilitySceneObjectList), PropertyModifications.Target, inManageUndoRedo);
		}
		/// <summary>
		/// Unlike the scalar Raw setters, this calls ModifyBackReferencesRaw with the old and new
		/// lists. It runs before the assignment so the helper still sees the previous list.
		/// </summary>
		public void SetVisibilitySceneObjectListRaw(List<ISceneObjectReference> inValue)
		{
            this.ModifyBackReferencesRaw(visibilitySceneObjectList, inValue, nameof(VisibilitySceneObjectList), PropertyModifications.Target);
            visibilitySceneObjectList = inValue;
        }

		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IGatheringPlaceReference	GatheringPlace
		{
			get => gatheringPlaceRef;
			set => SetGatheringPlace(value, true);
		}
		public void SetGatheringPlace(IGatheringPlaceReference inValue, bool inManageUndoRedo)
		{
			SetReference(gatheringPlaceRef, inValue, v =>
			{
				gatheringPlaceRef = v;
				OnPropertyChanged(nameof(GatheringPlace), PropertyModifications.Target);
			}, nameof(GatheringPlace), PropertyModifications.Target, inManageUndoRedo);
		}
		/// <summary>
		/// A plain assignment. Only the two list Raw setters go through ModifyBackReferencesRaw.
		/// </summary>
		public void SetGatheringPlaceRaw(IGatheringPlaceReference inValue)
		{
            gatheringPlaceRef = inValue;
        }

		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IAnimationReference Animation
		{
			get => animationRef;
			set => SetAnimation(value, true);
		}
		public void SetAnimation(IAnimationReference inValue, bool inManageUndoRedo)
		{
			SetReference(animationRef, inValue, v =>
			{
				animationRef = v;
				OnPropertyChanged(nameof(Animation), PropertyModifications.Target);
			}, nameof(Animation), PropertyModifications.Target, inManageUndoRedo);
		}
		public void SetAnimationRaw(IAnimationReference inValue)
		{
            animationRef = inValue;
        }

		[DataMember]
		public POIActionAnimations AnimationType
		{
			get => animationType;
			set => SetAnimationType(value, true);
		}
		public void SetAnimationType(POIActionAnimations inValue, bool inManageUndoRedo)
		{
			this.SetValue(animationType, inValue, v =>
			{
				animationType = v;
				OnPropertyChanged(nameof(AnimationType), PropertyModifications.Basic);
			}, nameof(AnimationType), inManageUndoRedo);
		}
		public void SetAnimationTypeRaw(POIActionAnimations inValue)
		{
            animationType = inValue;
        }

		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public List<IConfigurationReference> ConfigurationList
		{
			get => configurationList;
			set => SetConfigurationList(value, true);
		}
		public void SetConfigurationList(List<IConfigurationReference> inValue, bool inManageUndoRedo)
		{
			this.SetReferences(configurationList, inValue, v =>
			{
				configurationList = v;
				OnPropertyChanged(nameof(ConfigurationList), PropertyModifications.Target);
			}, nameof(ConfigurationList), PropertyModifications.Target, inManageUndoRedo);
		}
		public void SetConfigurationListRaw(List<IConfigurationReference> inValue)
		{
		    // Same order as the scene-object list: the back-reference helper runs while the field
		    // still holds the old list.
		    this.ModifyBackReferencesRaw(configurationList, inValue, nameof(ConfigurationList), PropertyModifications.Target);
		    configurationList = inValue;
		}

		/// <summary>
		/// Not written by WriteRaw and not compared by Equals, IsSimilar or Equalise. The copy
		/// constructor does not carry it over. It is 0 after any constructor or read.
		/// </summary>
		public int CurrentConfiguration { get; set; }

		/// <summary>
		/// Exposed as a boolean parameter whose label is looked up from the POI_CloseAllOpenWindows
		/// resource.
		/// </summary>
		[BooleanParameterType(Name = "POI_CloseAllOpenWindows", ResourceType = typeof(Properties.Resources))]
		[DataMember]
		public bool CloseAllOpenWindows
		{
			get => closeAllOpenWindows;
			set => SetCloseAllOpenWindows(value, true);
		}
		public void SetCloseAllOpenWindows(bool inValue, bool inManageUndoRedo)
		{
			this.SetValue(closeAllOpenWindows, inValue, v =>
			{
				closeAllOpenWindows = v;
				OnPropertyChanged(nameof(CloseAllOpenWindows), PropertyModifications.Basic);
			}, nameof(CloseAllOpenWindows), inManageUndoRedo);
		}
		public void SetCloseAllOpenWindowsRaw(bool inValue)
		{
            closeAllOpenWindows = inValue;
        }

		#endregion

		#region Constructors

		/// <summary>
		/// Used by the known-object factory delegate. Both lists start empty rather than null, so
		/// tree text and the reference walkers see zero entries.
		/// </summary>
		public POI()
		{
			type = POITypes.File;
			link = null;
			assemblyRef = null;
			dialogSize = Vector2D.V0;
			dialogPosition = new Frame(Point.PositiveInfinity, UnitVector.VZ);
			action = POIActions.OpenVideoFile;
			videoType = POIActionVideos.Video;
			visibilityType = POIActionVisibility.ReverseVisibility;
			visibilitySceneObjectList = new List<ISceneObjectReference>();
			gatheringPlaceRef = null;
			animationRef = null;
			animationType = POIActionAnimations.Play;
			configurationList = new List<IConfigurationReference>();
			CurrentConfiguration = 0;
			closeAllOpenWindows = false;
		}

		/// <summary>
		/// Type is File and the filename goes to the base. The given scene-object list is stored
		/// as-is, not copied, so it becomes this POI's list and may be null.
		/// </summary>
		public POI(string inFilename, POIActions inAction, string inLink, POIActionVideos inVideoType, POIActionVisibility inVisibilityType, List<ISceneObjectReference> inVisibilitySceneObjectList, IGatheringPlaceReference inGatheringPlace) : 
			base(inFilename)
		{
			type = POITypes.File;
			link = inLink;
			assemblyRef = null;
			dialogSize = Vector2D.V0;
			dialogPosition = new Frame(Point.PositiveInfinity, UnitVector.VZ);
			action = inAction;
			videoType = inVideoType;
			visibilityType = inVisibilityType;
			visibilitySceneObjectList = inVisibilitySceneObjectList;
			gatheringPlaceRef = inGatheringPlace;
			animationRef = null;
			animationType = POIActionAnimations.Play;
			configurationList = new List<IConfigurationReference>();
			CurrentConfiguration = 0;
			closeAllOpenWindows = false;
		}

		/// <summary>
		/// Passes an empty filename to the base and sets Type to Assembly; the target comes from
		/// the assembly reference.
		/// </summary>
		public POI(IAssemblyReference inAssemblyReference, POIActions inAction, string inLink, POIActionVideos inVideoType, POIActionVisibility inVisibilityType, List<ISceneObjectReference> inVisibilitySceneObjectList,  IGatheringPlaceReference inGatheringPlace) : 
			base(string.Empty)
		{
			type = POITypes.Assembly;
			link = inLink;
			assemblyRef = inAssemblyReference;
			dialogSize = Vector2D.V0;
			dialogPosition = new Frame(Point.PositiveInfinity, UnitVector.VZ);
			action = inAction;
			videoType = inVideoType;
			visibilityType = inVisibilityType;
			visibilitySceneObjectList = inVisibilitySceneObjectList;
			gatheringPlaceRef = inGatheringPlace;
			animationRef = null;
			animationType = POIActionAnimations.Play;
			configurationList = new List<IConfigurationReference>();
			CurrentConfiguration = 0;
			closeAllOpenWindows = false;
		}

		/// <summary>
		/// Reads fields in the order WriteRaw writes them. Each group added to the format sits
		/// behind a FileVersion.IsAfter check, and files that fail a check get the defaults used by
		/// the other constructors.
		/// </summary>
		public POI(IReader inReader) : base(inReader)
        {
			// The link is read before the version-gated groups because legacy files need it to
			// infer the action further down.
			link = inReader.ReadString(nameof(Link));

			// Type and assembly reference share one version gate, so they are always both read or
			// both defaulted.
			if (inReader.FileVersion.IsAfter(1, 0, 23))
			{
				type = (POITypes)inReader.ReadEnumAsByte(nameof(Type));
				assemblyRef = inReader.ReadReference<IAssemblyReference>(nameof(Assembly), this, PropertyModifications.Target);
			}
			else
			{
				type = POITypes.File;
				assemblyRef = null;
			}

			if (inReader.FileVersion.IsAfter(1, 0, 42))
			{
				dialogSize = inReader.ReadReadableStruct<Vector2D>("dialogSize");
				dialogPosition = inReader.ReadReadableStruct<Frame>("dialogPosition");
			}
			else
			{
				dialogSize = Vector2D.V0;
				dialogPosition = new Frame(Point.PositiveInfinity, UnitVector.VZ);
			}

			// Action, its modes, the scene-object list and the gathering place form one group.
			// Files that fail this check have none of them stored.
			if (inReader.FileVersion.IsAfter(1, 0, 46))
			{
				action = (POIActions)inReader.ReadEnumAsByte(nameof(Action));
				videoType = (POIActionVideos)inReader.ReadEnumAsByte(nameof(VideoType));
				visibilityType = (POIActionVisibility)inReader.ReadEnumAsByte(nameof(VisibilityType));
			    visibilitySceneObjectList = inReader.ReadReferences<ISceneObjectReference>(nameof(VisibilitySceneObjectList), this, PropertyModifications.Target);
				gatheringPlaceRef = inReader.ReadReference<IGatheringPlaceReference>(nameof(GatheringPlace), this, PropertyModifications.Target);
			}
			else
			{
				// For files that fail the 1.0.46 check, the action is inferred from the link's
				// ending, tested in this order: .pdf, video, image, audio, otherwise web page. The
				// comparison ignores case, so a link ending in "Manual.PDF" yields OpenPDFFile.
				if (link.EndsWith(".pdf", StringComparison.InvariantCultureIgnoreCase))
				{
					action = POIActions.OpenPDFFile;
				}
				else if (link.EndsWithMulti(ResourcesExtensions.VideoFilesToTexture, StringComparison.InvariantCultureIgnoreCase))
				{
					action = POIActions.OpenVideoFile;
				}
				else if (link.EndsWithMulti(ResourcesExtensions.ImageFilesToTexture, StringComparison.InvariantCultureIgnoreCase))
				{
					action = POIActions.OpenImageFile;
				}
				else if (link.EndsWithMulti(ResourcesExtensions.AudioFiles, StringComparison.InvariantCultureIgnoreCase))
				{
					action = POIActions.OpenAudioFile;
				}
				else
				{
					action = POIActions.OpenWebPage;
				}

				// The remaining settings from this group take the same defaults as the
				// parameterless constructor.
				videoType = POIActionVideos.Video;
				visibilityType = POIActionVisibility.ReverseVisibility;
				visibilitySceneObjectList = new List<ISceneObjectReference>();
				gatheringPlaceRef = null;
			}

			if (inReader.FileVersion.IsAfter(1, 0, 47))
			{
				animationRef = inReader.ReadReference<IAnimationReference>(nameof(Animation), this, PropertyModifications.Target);
				animationType = (POIActionAnimations)inReader.ReadEnumAsByte(nameof(AnimationType));
			}
			else
			{
				animationRef = null;
				animationType = POIActionAnimations.Play;
			}

			if (inReader.FileVersion.IsAfter(1, 0, 54))
			{
				closeAllOpenWindows = inReader.ReadBool(nameof(CloseAllOpenWindows));
			}
			else
			{
				closeAllOpenWindows = false;
			}

			// Configurations came last in the format, so older files start with an empty list
			// rather than null.
			if (inReader.FileVersion.IsAfter(1, 0, 64))
			{
				configurationList = inReader.ReadReferences<IConfigurationReference>(nameof(ConfigurationList), this, PropertyModifications.Target);
			}
			else
			{
				configurationList = new List<IConfigurationReference>();
			}
			// Not persisted, so it is always reset here.
			CurrentConfiguration = 0;
		}
		/// <summary>
		/// Passes null CopyingInfos, which takes the clone path in the next constructor: each
		/// reference is cloned with the new POI as owner.
		/// </summary>
		public POI(POI inHotPoint) : this(inHotPoint, null)
		{
		}
		/// <summary>
		/// With CopyingInfos, references go through Copy and CopyReferences, so the copy operation
		/// decides their targets. Without it, each reference is cloned with this POI as owner, so
		/// the copy never shares reference objects with the source. A null reference or null list
		/// stays null. Value and enum settings are assigned directly.
		/// </summary>
		public POI(POI inPOI, CopyingInfos inInfos) : 
			base(inPOI, inInfos)
		{
			link = inPOI.link;
			type = inPOI.type;
			if (inInfos != null)
			{
				// The null-conditional leaves assemblyRef null when the source has none.
				assemblyRef = (IAssemblyReference)inPOI.assemblyRef?.Copy(inInfos);
			}
			else
			{
				assemblyRef = (IAssemblyReference)inPOI.assemblyRef?.Clone(this);
			}
			dialogSize = inPOI.dialogSize;
			dialogPosition = inPOI.dialogPosition;
			action = inPOI.action;
			videoType = inPOI.videoType;
			visibilityType = inPOI.visibilityType;
			if (inInfos != null)
			{
				visibilitySceneObjectList = inPOI.visibilitySceneObjectList != null ? inInfos.CopyReferences(inPOI.visibilitySceneObjectList) : null;
			}
			else
			{
				// The list is new and each ISceneObjectReference entry is cloned with this POI as
				// owner.
				visibilitySceneObjectList = inPOI.visibilitySceneObjectList != null ? inPOI.visibilitySceneObjectList.ConvertAll(r => (ISceneObjectReference)r?.Clone(this)) : null;
			}
			if (inInfos != null)
			{
				gatheringPlaceRef = (IGatheringPlaceReference)inPOI.gatheringPlaceRef?.Copy(inInfos);
				animationRef = (IAnimationReference)inPOI.animationRef?.Copy(inInfos);
			}
			else
			{
				gatheringPlaceRef = (IGatheringPlaceReference)inPOI.gatheringPlaceRef?.Clone(this);
				animationRef = (IAnimationReference)inPOI.animationRef?.Clone(this);
			}
			animationType = inPOI.animationType;
			if (inInfos != null)
			{
				configurationList = inPOI.configurationList != null ? inInfos.CopyReferences(inPOI.configurationList) : null;
			}
			else
			{
				// r?.Clone keeps null entries as null instead of throwing.
				configurationList = inPOI.configurationList != null ? inPOI.configurationList.ConvertAll(r => (IConfigurationReference)r?.Clone(this)) : null;
			}
			closeAllOpenWindows = inPOI.closeAllOpenWindows;
		}

		#endregion

		#region Equalisable addons

		/// <summary>
		/// A null or non-POI argument becomes null after the cast, and the typed Equals returns
		/// false for it.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as POI);
		}

		#endregion

		#region Methods

		/// <summary>
		/// A non-empty userName takes precedence over everything derived from the action.
		/// </summary>
		public override string GetTreeText()
		{
			if (!string.IsNullOrEmpty(userName))
            {
                return userName;
            }
            switch (action)
			{
				case POIActions.OpenWebPage:
				case POIActions.OpenPDFFile:
				case POIActions.OpenImageFile:
				case POIActions.OpenVideoFile:
				case POIActions.OpenAudioFile:
					if (TryGetUri(out var uri, out FileExtType extType))
					{
                        return Uri.UnescapeDataString(uri.Host + uri.PathAndQuery + uri.Fragment).TrimEnd('/').TrimStart('/');
					}
					// If the link cannot be turned into a Uri, the raw link is shown, which may be
					// null.
					return link;
				case POIActions.ChangeVisibility:
					return Properties.Resources.POIActions_ChangeVisibility;
				case POIActions.GoToGatheringPlace:
					var s = Properties.Resources.POIActions_GoToGatheringPlace;
					if (gatheringPlaceRef != null)
					{
						s += " (" + gatheringPlaceRef.GetTreeText() + ")";
					}
					return s;
				case POIActions.Animation:
					var s2 = Properties.Resources.POIActions_Animation;
					if (animationRef != null)
					{
						s2 += " (" + animationRef.GetTreeText() + ")";
					}
					return s2;
				// Each configuration adds its own bracketed part. For example, two configurations
				// whose tree texts are A and B give the label followed by " (A) (B)".
				case POIActions.Configurations:
					var s3 = Properties.Resources.POIActions_Configurations;
					if (configurationList != null)
					{
						for (var i = 0; i < configurationList.Count; i++)
						{
							s3 += " (" + configurationList[i].GetTreeText() + ")";
						}
					}
					return s3;
			}
			// Reached only for action values not listed above.
			return base.GetTreeText();
		}

		/// <summary>
		/// Clears each reference through its undo-aware setter, then lets the base release its own.
		/// Afterwards both lists are null, not empty.
		/// </summary>
		public override void Unreference(bool inManageUndoRedo)
		{
			SetAssembly(null, inManageUndoRedo);
			SetVisibilitySceneObjectList(null, inManageUndoRedo);
			SetGatheringPlace(null, inManageUndoRedo);
			SetAnimation(null, inManageUndoRedo);
			SetConfigurationList(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
		}

		/// <summary>
		/// A lazy iterator: the base items come first, then the items behind the assembly,
		/// scene-object, gathering-place and animation references, in that order. Null references
		/// and lists are skipped.
		/// </summary>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (var e in base.GetReferencedItems())
            {
                yield return e;
            }
            if (assemblyRef != null)
			{
				foreach (var e in assemblyRef.ReferencedItems)
				{
					yield return e;
				}
			}
			if (visibilitySceneObjectList != null)
			{
				foreach (var e in visibilitySceneObjectList)
				{
					foreach (var e2 in e.ReferencedItems)
                    {
                        yield return e2;
                    }
                }
			}
			if (gatheringPlaceRef != null)
			{
				foreach (var e in gatheringPlaceRef.ReferencedItems)
				{
					yield return e;
				}
			}
			if (animationRef != null)
			{
				foreach (var e in animationRef.ReferencedItems)
				{
					yield return e;
				}
			}
		}

		/// <summary>
		/// Mirrors GetReferencedItems but wraps each item with the name of the property that holds
		/// it and PropertyModifications.Target. That way a caller can tell which property points at
		/// a given item.
		/// </summary>
		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach (var e in base.GetByReferenceItems())
            {
                yield return e;
            }
			
			if (assemblyRef != null)
			{
				foreach (var e in assemblyRef.ReferencedItems)
				{
					yield return new ByReference(e, nameof(Assembly), PropertyModifications.Target);
				}
			}
			if (visibilitySceneObjectList != null)
			{
				foreach (var e in visibilitySceneObjectList)
				{
					foreach (var e2 in e.ReferencedItems)
					{
						yield return new ByReference(e2, nameof(VisibilitySceneObjectList), PropertyModifications.Target);
					}
				}
			}
			if (gatheringPlaceRef != null)
			{
				foreach (var e in gatheringPlaceRef.ReferencedItems)
				{
					yield return new ByReference(e, nameof(GatheringPlace), PropertyModifications.Target);
				}
			}
			if (animationRef != null)
			{
				foreach (var e in animationRef.ReferencedItems)
				{
					yield return new ByReference(e, nameof(Animation), PropertyModifications.Target);
				}
			}
		}

		/// <summary>
		/// Collects non-ghost assemblies recursively, then adds the assembly the reference points
		/// to, if it resolves to one.
		/// </summary>
		protected override void GetAssembliesToComputeBox(HashSet<IAssembly> inSet)
        {
            GetAssembliesRecursively(inSet, a => !a.IsGhost);
            if (assemblyRef != null && assemblyRef.Assembly != null)
			{
                inSet.Add(assemblyRef.Assembly);
			}
		}

		/// <summary>
		/// Base files are added first. An empty link adds nothing, and links beginning with an
		/// http, https or ftp scheme name are skipped.
		/// </summary>
		public override void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles)
		{
			base.GetExternalFiles(ioExternalFiles);
			if (string.IsNullOrEmpty(link))
			{
				return;
			}

            //Make the link absolute if the uri is not absolute
            if (link.StartsWith(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ||
				link.StartsWith(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
				link.StartsWith(Uri.UriSchemeFtp, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			// root is null when there is no document or the document has no filename yet.
			var root = (Document == null || string.IsNullOrEmpty(Document.Filename)) ? null : Path.GetDirectoryName(Document.Filename);
			// Only the four file-opening actions add an entry. A local path with OpenWebPage or
			// any other action adds nothing.
			switch (action)
			{
				case POIActions.OpenPDFFile:
				case POIActions.OpenImageFile:
				case POIActions.OpenVideoFile:
				case POIActions.OpenAudioFile:
					var abolutePath = link.GetAbsolutePath(root);
					ioExternalFiles.Add(new ExternalFileInformations(abolutePath));
					break;
			}
		}

		/// <summary>
		/// Turns the link into a Uri, resolving a relative link against the document's folder,
		/// and reports the type of the file it points to.
		/// </summary>
		public bool TryGetUri(out Uri outUri, out FileExtType outFileExtType)
		{
			// outFileExtType stays Unknown whenever the method returns false.
			outFileExtType = FileExtType.Unknown;
			var root = (Document == null || string.IsNullOrEmpty(Document.Filename)) ? null : Path.GetDirectoryName(Document.Filename);
			if (!link.TryGetUri(root, out outUri))
			{
				return false;
			}
			outFileExtType = outUri.GetFileExtType();
			return true;
		}

		/// <summary>
		/// The base updates its own path first. The link is then set only when UpdateRelativePath
		/// reports a new value, so an unchanged link produces no setter call.
		/// </summary>
		public override void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
		{ 
			base.UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);
			if (link.UpdateRelativePath(inRootFolderBefore, inRootFolderAfter, out var newLink))
			{
				SetLink(newLink, inManageUndoRedo);
			}
		}

		/// <summary>
		/// Stops at the first difference and checks the base last. References and lists are
		/// compared with Editable.AreSimilar, whereas Equals uses Equals and ListReferenceEquals.
		/// The link uses a culture-sensitive, case-sensitive comparison, and dialogPosition uses
		/// CoincidesWith.
		/// </summary>
		public override bool IsSimilar(object inOther)
		{
			if (!(inOther is POI other))
            {
                return false;
            }
            if (type != other.type)
            {
                return false;
            }
            if (!string.Equals(link, other.link, StringComparison.CurrentCulture))
            {
                return false;
            }
            if (!Editable.AreSimilar(assemblyRef, other.assemblyRef))
            {
                return false;
            }
            if (!Equals(dialogSize, other.dialogSize))
            {
                return false;
            }
            if (!dialogPosition.CoincidesWith(other.dialogPosition))
            {
                return false;
            }
            if (action != other.action)
            {
                return false;
            }
            if (videoType != other.videoType)
            {
                return false;
            }
            if (visibilityType != other.visibilityType)
            {
                return false;
            }
            if (!Editable.AreSimilar(visibilitySceneObjectList, other.visibilitySceneObjectList))
            {
                return false;
            }
            if (!Editable.AreSimilar(gatheringPlaceRef, other.gatheringPlaceRef))
            {
                return false;
            }
            if (!Editable.AreSimilar(animationRef, other.animationRef))
            {
                return false;
            }
            if (animationType != other.animationType)
            {
                return false;
            }
            if (!Editable.AreSimilar(configurationList, other.configurationList))
            {
                return false;
            }
            if (closeAllOpenWindows != other.closeAllOpenWindows)
            {
                return false;
            }
            return base.IsSimilar(other);
		}

		#endregion

		#region IEquatable<POI>

		/// <summary>
		/// Checks the same fields in the same order as IsSimilar, but with reference equality
		/// helpers in place of similarity.
		/// </summary>
		public bool Equals(POI other)
		{
			if (other == null)
            {
                return false;
            }
            if (type != other.type)
            {
                return false;
            }
            if (!string.Equals(link, other.link, StringComparison.CurrentCulture))
            {
                return false;
            }
            if (!Equals(assemblyRef, other.assemblyRef))
            {
                return false;
            }
            if (!Equals(dialogSize, other.dialogSize))
            {
                return false;
            }
            if (!dialogPosition.CoincidesWith(other.dialogPosition))
            {
                return false;
            }
            if (action != other.action)
            {
                return false;
            }
            if (videoType != other.videoType)
            {
                return false;
            }
            if (visibilityType != other.visibilityType)
            {
                return false;
            }
            if (!visibilitySceneObjectList.ListReferenceEquals(other.visibilitySceneObjectList))
            {
                return false;
            }
            if (!Equals(gatheringPlaceRef, other.gatheringPlaceRef))
            {
                return false;
            }
            if (!Equals(animationRef, other.animationRef))
            {
                return false;
            }
            if (animationType != other.animationType)
            {
                return false;
            }
            if (!configurationList.ListReferenceEquals(other.configurationList))
            {
                return false;
            }
            if (closeAllOpenWindows != other.closeAllOpenWindows)
            {
                return false;
            }
            return base.Equals(other);
		}

		#endregion

		/// <summary>
		/// Copies each differing field from inOther through the public properties, so every change
		/// uses the undo-aware setters and raises a property change. The difference tests match
		/// those in Equals.
		/// </summary>
		public override bool Equalise(object inOther)
		{
			var other = inOther as POI;
			if (other == null)
            {
                return false;
            }
            var modified = false;
			if (type != other.type)
			{
				Type = other.type;
				modified = true;
			}
			if (!string.Equals(link, other.link, StringComparison.CurrentCulture))
			{
				Link = other.link;
				modified = true;
			}
			if (!Equals(assemblyRef, other.assemblyRef))
			{
				Assembly = other.assemblyRef;
				modified = true;
			}
			if (!Equals(dialogSize, other.dialogSize))
			{
				DialogSize = other.dialogSize;
				modified = true;
			}
			if (!dialogPosition.CoincidesWith(other.dialogPosition))
			{
				DialogPosition = other.dialogPosition;
				modified = true;
			}
			if (action != other.action)
			{
				Action = other.action;
				modified = true;
			}
			if (videoType != other.videoType)
			{
				VideoType = other.videoType;
				modified = true;
			}
			if (visibilityType != other.visibilityType)
			{
				VisibilityType = other.visibilityType;
				modified = true;
			}
			if (!visibilitySceneObjectList.ListReferenceEquals(other.visibilitySceneObjectList))
			{
				VisibilitySceneObjectList = other.visibilitySceneObjectList;
				modified = true;
			}
			if (!Equals(gatheringPlaceRef, other.gatheringPlaceRef))
			{
				GatheringPlace = other.gatheringPlaceRef;
				modified = true;
			}
			if (!Equals(animationRef, other.animationRef))
			{
				Animation = other.animationRef;
				modified = true;
			}
			if (animationType != other.animationType)
			{
				AnimationType = other.animationType;
				modified = true;
			}
			if (!configurationList.ListReferenceEquals(other.configurationList))
			{
				ConfigurationList = other.configurationList;
				modified = true;
			}
			if (closeAllOpenWindows != other.closeAllOpenWindows)
			{
				CloseAllOpenWindows = other.closeAllOpenWindows;
				modified = true;
			}
			// The non-short-circuit | makes base.Equalise run even when a field here has already
			// changed.
			return modified | base.Equalise(inOther);
		}

		/// <summary>
		/// Only the two reference lists are handled here, each only when this POI's own list is not
		/// null. The single references and value settings are left as they are.
		/// </summary>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			var other = inOther as POI;
			if (other == null)
            {
                return false;
            }
			var modified = false;
			if (visibilitySceneObjectList != null)
			{
				modified |= inInfos.ReplaceReferences(this, visibilitySceneObjectList, other.visibilitySceneObjectList);
			}
			if (configurationList != null)
			{
				modified |= inInfos.ReplaceReferences(this, configurationList, other.configurationList);
			}
			// As in Equalise, | guarantees that base.Replace always runs.
			return modified | base.Replace(other, inInfos);
		}

		#region Static

		/// <summary>
		/// Named by the class's KnownType("GetKnownType") attribute. The data-contract serializer
		/// calls it to learn every type the known-object factory can create, which is why it is
		/// static and takes no parameters.
		/// </summary>
		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Returned by GetTypeIdentifier to tell this type apart among known objects.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("5EE335EF-87D5-41B1-99DB-F450521DF9E1");

        #endregion

        #region IKnownObject implementation

        public override Guid GetTypeIdentifier() =>	TypeIdentifier;
		/// <summary>
		/// The factory creates default instances through the parameterless constructor and loaded
		/// ones through the IReader constructor.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new POI();
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => reader => new POI(reader);
		public override Type[] GetKnownTypes() => new[]
		{
			typeof(POI),
			typeof(POITypes),
			typeof(POIActions),
			typeof(POIActionVideos),
			typeof(POIActionVisibility),
		};

		#endregion

        #region IClonable implementation

        /// <summary>
        /// Clone takes the null-CopyingInfos path, so references are cloned with the new POI as
        /// owner. Copy lets inInfos decide.
        /// </summary>
        public override object Clone() => new POI(this);
        public override object Copy(CopyingInfos inInfos) => new POI(this, inInfos);

        #endregion

        #region IWritable implementation

        /// <summary>
        /// Writes the base first, then all fourteen fields unconditionally, in the current format,
        /// and returns the summed size. Both readers consume the fields in this order, so a new
        /// field belongs at the end with a matching version gate in each reader.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
			{
				var size = base.WriteRaw(inWriter);
				size += inWriter.WriteString(nameof(Link), ref link);
				size += inWriter.WriteEnumAsByte<POITypes>(nameof(Type), (byte)type);
				size += inWriter.WriteReference(nameof(Assembly), assemblyRef);
				size += inWriter.WriteWritableStruct(nameof(DialogSize), ref dialogSize);
				size += inWriter.WriteWritableStruct(nameof(DialogPosition), ref dialogPosition);
				size += inWriter.WriteEnumAsByte<POIActions>(nameof(Action), (byte)action);
				size += inWriter.WriteEnumAsByte<POIActionVideos>(nameof(VideoType), (byte)videoType);
				size += inWriter.WriteEnumAsByte<POIActionVisibility>(nameof(VisibilityType), (byte)visibilityType);
				size += inWriter.WriteReferences(nameof(VisibilitySceneObjectList), visibilitySceneObjectList);
				size += inWriter.WriteReference(nameof(GatheringPlace), gatheringPlaceRef);
				size += inWriter.WriteReference(nameof(Animation), animationRef);
				size += inWriter.WriteEnumAsByte<POIActionAnimations>(nameof(AnimationType), (byte)animationType);
				// CloseAllOpenWindows comes before ConfigurationList, matching the readers, which
				// read the 1.0.54 group before the 1.0.64 group.
				size += inWriter.WriteBool(nameof(CloseAllOpenWindows), closeAllOpenWindows);
				size += inWriter.WriteReferences(nameof(ConfigurationList), configurationList);
				return size;
			}

		#endregion

		#region IReadable implementation

		/// <summary>
		/// Refills an existing instance after base.ReadRaw. It follows the same field sequence and
		/// version gates as the IReader constructor, including the action inference for older
		/// files.
		/// </summary>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			link = inReader.ReadString(nameof(Link));

			if (inReader.FileVersion.IsAfter(1, 0, 23))
			{
				type = (POITypes)inReader.ReadEnumAsByte(nameof(Type));
				assemblyRef = inReader.ReadReference<IAssemblyReference>(nameof(Assembly), this, PropertyModifications.Target);
			}
			else
			{
				assemblyRef = null;
			}

			if (inReader.FileVersion.IsAfter(1, 0, 42))
			{
				dialogSize = inReader.ReadReadableStruct<Vector2D>(nameof(DialogSize));
				dialogPosition = inReader.ReadReadableStruct<Frame>(nameof(DialogPosition));
			}
			else
			{
				dialogSize = Vector2D.V0;
				dialogPosition = new Frame(Point.PositiveInfinity, UnitVector.VZ);
			}

			if (inReader.FileVersion.IsAfter(1, 0, 46))
			{
				action = (POIActions)inReader.ReadEnumAsByte(nameof(Action));
				videoType = (POIActionVideos)inReader.ReadEnumAsByte(nameof(VideoType));
				visibilityType = (POIActionVisibility)inReader.ReadEnumAsByte(nameof(VisibilityType));
				visibilitySceneObjectList = inReader.ReadReferences<ISceneObjectReference>(nameof(VisibilitySceneObjectList), this, PropertyModifications.Target);
				gatheringPlaceRef = inReader.ReadReference<IGatheringPlaceReference>(nameof(GatheringPlace), this, PropertyModifications.Target);
			}
			else
			{
				// Same extension order as in the IReader constructor: .pdf first, then video,
				// image and audio, otherwise web page.
				if (link.EndsWith(".pdf", StringComparison.InvariantCultureIgnoreCase))
				{
					action = POIActions.OpenPDFFile;
				}
				else if (link.EndsWithMulti(ResourcesExtensions.VideoFilesToTexture, StringComparison.InvariantCultureIgnoreCase))
				{
					action = POIActions.OpenVideoFile;
				}
				else if (link.EndsWithMulti(ResourcesExtensions.ImageFilesToTexture, StringComparison.InvariantCultureIgnoreCase))
				{
					action = POIActions.OpenImageFile;
				}
				else if (link.EndsWithMulti(ResourcesExtensions.AudioFiles, StringComparison.InvariantCultureIgnoreCase))
				{
					action = POIActions.OpenAudioFile;
				}
				else
				{
					action = POIActions.OpenWebPage;
				}

				videoType = POIActionVideos.Video;
				visibilityType = POIActionVisibility.ReverseVisibility;
				visibilitySceneObjectList = new List<ISceneObjectReference>();
				gatheringPlaceRef = null;
			}

			if (inReader.FileVersion.IsAfter(1, 0, 47))
			{
				animationRef = inReader.ReadReference<AnimationReference>(nameof(Animation), this, PropertyModifications.Target);
				animationType = (POIActionAnimations)inReader.ReadEnumAsByte(nameof(AnimationType));
			}
			else
			{
				animationRef = null;
				animationType = POIActionAnimations.Play;
			}

			if (inReader.FileVersion.IsAfter(1, 0, 54))
			{
				closeAllOpenWindows = inReader.ReadBool(nameof(CloseAllOpenWindows));
			}
			else
			{
				closeAllOpenWindows = false;
			}

			if (inReader.FileVersion.IsAfter(1, 0, 64))
			{
				configurationList = inReader.ReadReferences<IConfigurationReference>(nameof(ConfigurationList), this, PropertyModifications.Target);
			}
			else
			{
				configurationList = new List<IConfigurationReference>();
			}
			// Reset on every read because the value is never stored.
			CurrentConfiguration = 0;
		}

		#endregion
	}
}
