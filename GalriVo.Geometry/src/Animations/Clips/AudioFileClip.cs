using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Actions;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Kinematics;

namespace GalriVo.Geometry.Animations.Clips
{
	/// <summary>
	/// A Clip managing a media file with a duration.
	/// </summary>
	[DebuggerDisplay("AudioFileClip {Description}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class AudioFileClip : Clip<DurationBoolKeyFrame>, IEquatable<AudioFileClip>
	{
		#region Properties

		private string link;
		/// <summary>
		/// Gets or sets the file link of the sound or video.
		/// </summary>
		[DataMember]
		public string Link
		{
			get { return link; }
			set { SetLink(value, true); }
		}

		/// <summary>
		/// Sets the link value and calls the OnPropertyChanged method. The value is stored in the undo/redo manager (can by undone/redone).
		/// </summary>
		/// <param name="inValue">The property new value.</param>
		/// <param name="inManageUndoRedo">True to manage undo/redo.</param>
		public void SetLink(string inValue, bool inManageUndoRedo)
		{
			// Goes through SetValue so the change can be recorded for undo/redo and raises a Link
			// notification with its own flag.
			SetValue(link, inValue, delegate(string v) { link = v; OnPropertyChanged("Link", PropertyModifications.Variable6); }, "Link", inManageUndoRedo);
		}

		/// <summary>
		/// Sets the link value without calling the OnPropertyChanged method and without manage undo/redo.
		/// </summary>
		/// <param name="inValue">The property new value.</param>
		public void SetLinkRaw(string inValue)
		{
			// Changes the field only, with no change notification and no undo entry.
			link = inValue;
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AudioFileClip"/> class.
		/// </summary>
		public AudioFileClip() : base()
		{
			// A new clip starts with one key frame at time 0, switched on, with zero duration
			// until the file's length is known.
			AddKeyFrame(new DurationBoolKeyFrame(0, true, 0));
			link = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AudioFileClip"/> class.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected AudioFileClip(IReader inReader) : base(inReader)
		{
			link = inReader.ReadString("Link");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AudioFileClip"/> class.
		/// Does a full copy.
		/// </summary>
		/// <param name="inAudioFileClip">The object to be copied.</param>
		public AudioFileClip(AudioFileClip inAudioFileClip) : this(inAudioFileClip, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AudioFileClip"/> class.
		/// A copy with referenced items or a clone (exact same GUID) depending on infos.
		/// </summary>
		/// <param name="inAudioFileClip">The object to be clone or copied.</param>
		/// <param name="inInfos">Informations about the copy (e.g. contextual rendering -for 3d objects-). Set null for a clone.</param>
		public AudioFileClip(AudioFileClip inAudioFileClip, CopyingInfos inInfos)
			: base(inAudioFileClip, inInfos)
		{
			link = inAudioFileClip.link;
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		#region Methods

		public static string LocalizedClassName
		{
			get { return Resources.Animation_AudioFileClip; }
		}
		
		/// <summary>Gets the localized name of the class.</summary>
		/// <returns>
		/// The localized name.
		/// </returns>
		protected override string GetLocalizedName()
		{
			return LocalizedClassName;
		}


		/// <summary>Gets the description.</summary>
		/// <value>The description.</value>
		public override string Description
		{
			get
			{
				// The description is the link itself, so it is null for a clip with no file.
				return link;
			}
		}

		/// <summary>Gets the external files of this object.</summary>
		/// <param name="ioExternalFiles">The external files.</param>
		public override void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles)
		{
			base.GetExternalFiles(ioExternalFiles);

			// No file is reported when the link is null or empty.
			if (string.IsNullOrEmpty(link))
				return;

			// A relative link is resolved against the folder of the document file; with no
			// document or file name the base folder is null.
			string path = Document == null || string.IsNullOrEmpty(Document.Filename) ? null : Path.GetDirectoryName(Document.Filename);
			var absolutePath = PathExtensions.GetAbsolutePath(link, path);

			ioExternalFiles.Add(new ExternalFileInformations(absolutePath));
		}

		/// <summary>
		/// Updates the relative link.
		/// </summary>
		/// <param name="inRootFolderBefore">The root folder before.</param>
		/// <param name="inRootFolderAfter">The root folder after.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
		public override void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
		{
			base.UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);
			// Update relative path if needed.
			string newRelativeFrameImagePath;
			// The link changes only when the path helper reports a new relative path for the moved
			// root folder.
			if (PathExtensions.UpdateRelativePath(link, inRootFolderBefore, inRootFolderAfter, out newRelativeFrameImagePath))
			{
				// Routed through SetLink so the change raises notification and can join the
				// caller's undo step.
				SetLink(newRelativeFrameImagePath, inManageUndoRedo); 
			}
		}

		/// <summary>
		/// Determines whether this instance has a duration.
		/// </summary>
		/// <param name="outDuration">The out duration.</param>
		/// <returns>
		///   <c>true</c> if this instance has a duration; otherwise, <c>false</c> .
		/// </returns>
		public override bool HasDuration(out float outDuration)
		{
			// Set to 0 first so callers get a defined value when there is no duration.
			outDuration = 0;
			// The duration is known only once the clip's handle is an audio handle; before that
			// the clip reports none.
			var handleTo = Handle as IAudioFileClipHandleTo;
			if (handleTo != null)
			{
				outDuration = handleTo.Duration;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Updates the key frames duration.
		/// </summary>
		public bool UpdateKeyFramesDuration()
		{
			float duration;
			// Leaves the key frames unchanged and returns false when the duration is not yet
			// available.
			if (!HasDuration(out duration))
				return false;

			// Every key frame gets the same duration, that of the whole linked file.
			var keyFrames = GetKeyFrames();
			for (int i = 0; i < keyFrames.Count; i++)
			{
				keyFrames[i].Duration = duration;
			}
			return true;
		}

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <param name="inTime">The time.</param>
		/// <param name="outState">if set to <c>true</c> the clip is displaying (playing).</param>
		/// <param name="outStartTime">The out start time of the audio.</param>
		public bool GetProperties(float inTime, out bool outState, out float outStartTime)
		{
			outState = false;
			outStartTime = 0;

			// Get key frame at inTime (with a positive tolerance).
			BoolKeyFrame keyFrameAt = GetKeyFrameAt(inTime, 0.001f);			
			if (keyFrameAt != null)
			{
				outState = keyFrameAt.Value;
				// The start time is the key frame time, not the requested time; for a frame at 2 s
				// asked at 5 s the audio began at 2 s.
				outStartTime = keyFrameAt.Time;
				return true;
			}

			DurationBoolKeyFrame keyFrameBefore, keyFrameAfter;
			// Between key frames the state of the earlier one holds, so the sound keeps the start
			// time of the frame that began it.
			if (GetKeyFrames(inTime, out keyFrameBefore, out keyFrameAfter))
			{
				// The keyFrame before must exist.
				if (keyFrameBefore != null)
				{
					outState = keyFrameBefore.Value;
					outStartTime = keyFrameBefore.Time;
					return true;
				}
			}			
			// Before the first key frame there is no state, and the outputs stay false and 0.
			return false;
		}
		/// <summary>
		/// Checks if this clip contains the RigidGroupDefinition referenced.
		/// </summary>
		/// <param name="inRigidGroupDefinition">The RigidGroupDefinition.</param>
		/// <returns>True if the RigidGroupDefinition is used in this clip.</returns>
		public override bool Search(RigidGroupDefinition inRigidGroupDefinition)
		{
			return false;
		}

		/// <summary>
		/// Gets the rigid group definitions in this instance.
		/// </summary>
		/// <param name="inRigidGroupDefinitions">The RigidGroupDefinitions.</param>
		public override void GetRigidGroupDefinitions(HashSet<RigidGroupDefinition> inRigidGroupDefinitions)
		{
		}
		#endregion

		#region ISimilar Methods
		/// <summary>
		/// Check if it's similar to another object.
		/// </summary>
		/// <param name="inOther">The other object.</param>
		/// <returns>
		///   <c>true</c> if similar otherwise, <c>false</c>.
		/// </returns>
		public override bool IsSimilar(object inOther)
		{
			var other = inOther as AudioFileClip;
			if (other == null)
				return false;

			// Links are compared by current-culture string rules, so results can differ between
			// culture settings.
			if (!string.Equals(link, other.link, StringComparison.CurrentCulture))
				return false;
			
			return base.IsSimilar(other);
		}
		#endregion
	
		#region IEquatable<T> Methods

		/// <summary>
		/// Check if it's equal to another object of the same type.
		/// </summary>
		/// <param name="other">The other object.</param>
		/// <returns>
		///   <c>true</c> if equal otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(AudioFileClip other)
		{
			if (other == null)
				return false;

			if (!string.Equals(link, other.link, StringComparison.CurrentCulture)) return false;
			return base.Equals(other);
		}

		#endregion

		#region IEqualisable Methods
		/// <summary>
		/// Makes this instance equal to another.
		/// </summary>
		/// <param name="inOther">The other object.</param>
		/// <returns>
		/// true if the equalisation was possible and successful; otherwise, false.
		/// </returns>
		public override bool Equalise(object inOther)
		{
			// Retrieve the other object if it has the same type.
			var other = inOther as AudioFileClip;
			if (other == null)
				return false;

			// By default nothing is modified.
			bool modified = false;					

			if(!string.Equals(link, other.link, StringComparison.CurrentCulture))
			{
				// Goes through the property setter, so the change raises notification and is
				// recorded for undo/redo.
				Link = other.link;
				modified = true;
			}

			// Modify the current object.
			return modified | base.Equalise(inOther);
		}
		#endregion

		#region IKnownObject Methods

		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns>
		/// The types to know.
		/// </returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets the type identifier.
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			// This identifier is what the known object factory keys the type on; changing it would
			// stop stored clips from mapping back to this class.
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the delegate used for instantiating the type.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new AudioFileClip();
		}

		/// <summary>
		/// Gets the delegate used for instantiating the type with a reader.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new AudioFileClip(reader);
		}

		/// <summary>
		/// Gets the types that the type wants to be known.
		/// </summary>
		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(AudioFileClip) };
		}

		/// <summary>
		/// The identifier of this type.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("EF54F9E6-02B5-46FE-BDD6-D2C500059A60");
		#endregion

		#region ICloneable Methods

		/// <summary>
		/// Creates a new object that is a clone of the current instance, i.e. with same values and same guid.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public override object Clone()
		{
			return new AudioFileClip(this);
		}
		#endregion

		#region ICopyable Methods

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <param name="inInfos">Information about the copy (e.g. contextual rendering -for 3d objects-).</param>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new AudioFileClip(this, inInfos);
		}
		#endregion

		#region IRaw Members

		/// <summary>
		/// Writes the data to the writer.
		/// </summary>
		/// <param name="inWriter">The writer.</param>
		/// <returns>Total length written.</returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			long length = base.WriteRaw(inWriter);
			// Written after the base data under "Link"; ReadRaw and the reader constructor read it
			// back in the same order.
			length += inWriter.WriteString("Link", ref link);
			return length;
		}

		/// <summary>
		/// Reads the data from the reader.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			link = inReader.ReadString("Link");
		}
		#endregion		
	}
}
