using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Animations.Clips
{
	#region Clip

	/// <summary>
	/// <para>
	/// Clip class is the base class of clips.
	/// A clip is a dynamic element which is defined by a list of keyframes.
	/// </para>
	/// <para xml:lang="fr">
	/// La classe Clip est la classe de base des animations.
	/// Une animation est un élément dynamique qui est défini par une liste de keyframes.
	/// </para>
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public abstract class Clip<TKeyFrame> : SceneObject, IEquatable<Clip<TKeyFrame>>, IClip
		where TKeyFrame : KeyFrame
	{
		#region Private members

		private int lastIndex;

		private List<TKeyFrame> keyFrames;

		private bool isActive;

		#endregion

		#region KeyFrames

		/// <summary>
		/// <para>Searches for positionable elements in the sub-tree.</para>
		/// <para xml:lang="fr">Recherche des éléments positionnables dans le sous-arbre.</para>
		/// </summary>
		/// <param name="inRigidGroupDefinition">
		/// <para>Rigid group definition.</para>
		/// <para xml:lang="fr">Définition de groupe rigide.</para>
		/// </param>
		/// <returns>
		/// <para>True if found, False else.</para>
		/// <para xml:lang="fr">Vrai si trouvé, Faux sinon.</para>
		/// </returns>
		public abstract bool Search(RigidGroupDefinition inRigidGroupDefinition);

		/// <summary>
		/// <para>Gets the rigid group definitions in the sub-tree.</para>
		/// <para xml:lang="fr">Récupère les définitions de groupes rigides dans le sous-arbre.</para>
		/// </summary>
		/// <param name="inRigidGroupDefinitions">
		/// <para>Rigid group definitions.</para>
		/// <para xml:lang="fr">Définitions de groupes rigides.</para>
		/// </param>
		public abstract void GetRigidGroupDefinitions(HashSet<RigidGroupDefinition> inRigidGroupDefinitions);

		/// <summary>
		/// <para>Adds a keyframe.</para>
		/// <para xml:lang="fr">Ajouter un keyframe.</para>
		/// </summary>
		/// <param name="inKeyFrame">
		/// <para>Keyframe to add.</para>
		/// <para xml:lang="fr">Keyframe à ajouter.</para>
		/// </param>
		public void AddKeyFrame(TKeyFrame inKeyFrame)
		{
			keyFrames.Add(inKeyFrame);
			// Re-sorting after every add keeps the list ordered by Time, which both binary
			// searches and TotalTime rely on. Frames with equal times may end up in any relative
			// order, since List.Sort is not stable.
			keyFrames.Sort(((a, b) => a.Time.CompareTo(b.Time)));
		}

		/// <summary>
		/// <para>Removes a keyframe.</para>
		/// <para xml:lang="fr">Supprimer un keyframe.</para>
		/// </summary>
		/// <param name="inKeyFrame">
		/// <para>Keyframe to remove.</para>
		/// <para xml:lang="fr">Keyframe à supprimer.</para>
		/// </param>
		/// <returns>
		/// <para>True if the keyframe was removed, False else.</para>
		/// <para xml:lang="fr">Vrai si le keyframe a été supprimé, Faux sinon.</para>
		/// </returns>
		public bool RemoveKeyFrame(TKeyFrame inKeyFrame)
			=> keyFrames.Remove(inKeyFrame);

		/// <summary>
		/// <para>Removes a keyframe.</para>
		/// <para xml:lang="fr">Supprimer un keyframe.</para>
		/// </summary>
		/// <param name="inKeyFrame">
		/// <para>Keyframe to remove.</para>
		/// <para xml:lang="fr">Keyframe à supprimer.</para>
		/// </param>
		/// <returns>
		/// <para>True if the keyframe was removed, False else.</para>
		/// <para xml:lang="fr">Vrai si le keyframe a été supprimé, Faux sinon.</para>
		/// </returns>
		public bool RemoveKeyFrame(KeyFrame inKeyFrame)
		{
			if (!(inKeyFrame is TKeyFrame keyFrame))
				return false;

			return RemoveKeyFrame(keyFrame);
		}

		/// <summary>
		/// <para>Gives the couple of two frames to interpolate the movement at a specific time.</para>
		/// <para xml:lang="fr">Fournit le couple des deux frames à interpoler pour l'instant choisi.</para>
		/// </summary>
		/// <param name="inTime">
		/// <para>Time.</para>
		/// <para xml:lang="fr">Instant.</para>
		/// </param>
		/// <param name="outFrameBefore">
		/// <para>Frame before.</para>
		/// <para xml:lang="fr">Frame précédent.</para>
		/// </param>
		/// <param name="outFrameAfter">
		/// <para>Frame after.</para>
		/// <para xml:lang="fr">Frame suivant.</para>
		/// </param>
		/// <returns>
		/// <para>True if successed, False else.</para>
		/// <para xml:lang="fr">Vrai si réussi, Faux sinon.</para>
		/// </returns>
		protected bool GetKeyFrames(float inTime, out TKeyFrame outFrameBefore, out TKeyFrame outFrameAfter)
		{
			outFrameBefore = default(TKeyFrame);
			outFrameAfter = default(TKeyFrame);

			// With no keyframes there is nothing to interpolate, and both outputs stay default.
			if (keyFrames == null || keyFrames.Count == 0)
				return false;

			// A single keyframe is a constant value: it is returned as the frame before, with no
			// frame after, whatever the time.
			if (keyFrames.Count < 2)
			{
				outFrameBefore = keyFrames[0];
				outFrameAfter = default(TKeyFrame);
				return true;
			}

			// Past the last keyframe the motion holds at the last value, so callers get a frame
			// before with a null frame after. Before the first keyframe the method instead returns
			// false, through the -1 from the search.
			if (inTime > keyFrames[keyFrames.Count - 1].Time)
			{
				outFrameBefore = keyFrames[keyFrames.Count - 1];
				outFrameAfter = default(TKeyFrame);
				return true;
			}

			int i = BinarySearchForTime(inTime);

			// This also catches -1 from the search, so callers never index out of range.
			if (i < 0 || i >= keyFrames.Count - 1)
				return false;

			outFrameBefore = keyFrames[i];
			outFrameAfter = keyFrames[i + 1];

			return true;
		}

		/// <summary>
		/// <para>Searches in the list a keyframe respecting specified time.</para>
		/// <para xml:lang="fr">Recherche dans la liste un keyframe respectant le temps spécifié.</para>
		/// </summary>
		/// <param name="inTime">
		/// <para>Time.</para>
		/// <para xml:lang="fr">Instant.</para>
		/// </param>
		/// <returns>
		/// <para>The found keyframe index or -1 if not found.</para>
		/// <para xml:lang="fr">L'indice du keyframe trouvé ou -1 s'il n'est pas trouvé.</para>
		/// </returns>
		private int BinarySearchForTime(float inTime)
		{
			int begin = 0;
			int end = keyFrames.Count - 2;

			while (begin <= end)
			{
				// Only indices 0 to Count - 2 are searched, so middle + 1 is always a valid index.
				// The search returns the index i of the pair whose times bracket inTime, with both
				// ends inclusive.
				int middle = (begin + end) / 2;

				// Below the pair's start the search goes left, above its end it goes right,
				// otherwise the pair [middle, middle + 1] contains inTime. Example: times 0, 1, 3
				// and inTime 2 give middle 0, then begin 1, then middle 1 with 1 <= 2 <= 3, so 1
				// is returned.
				if (inTime < keyFrames[middle].Time)
					end = middle - 1;
				else if (inTime > keyFrames[middle + 1].Time)
					begin = middle + 1;
				else
					return middle;
			}

			// This is reached when inTime is before the first keyframe, or is NaN, since NaN fails
			// every comparison.
			return -1;
		}

		/// <summary>
		/// <para>Gets the keyframe at the specified time.</para>
		/// <para xml:lang="fr">Récupère la keyframe au temps spécifié.</para>
		/// </summary>
		/// <param name="inTime">
		/// <para>Time.</para>
		/// <para xml:lang="fr">Instant.</para>
		/// </param>
		/// <param name="tolerance">
		/// <para>Time perimeter.</para>
		/// <para xml:lang="fr">Périmètre temporel.</para>
		/// </param>
		/// <returns>
		/// <para>The keyframe found or null if not found.</para>
		/// <para xml:lang="fr">La keyframe trouvée ou null si non trouvée.</para>
		/// </returns>
		public TKeyFrame GetKeyFrameAt(float inTime, float tolerance = 1E-3f)
		{
			int begin = 0;
			int end = keyFrames.Count - 1;

			while (begin <= end)
			{
				int middle = (begin + end) / 2;

				float time = keyFrames[middle].Time;

				// A keyframe matches when its time lies within tolerance of inTime. With the
				// default 1E-3, a key at 2.0 is found for inTime 2.0005.
				if (time.EqualsWithTol(inTime, tolerance))
					return keyFrames[middle];

				// This relies on the list being sorted by time. If several keys fall within the
				// tolerance, whichever one the search reaches first is returned.
				if (time < inTime)
					begin = middle + 1;
				else
					end = middle - 1;
			}

			return default(TKeyFrame);
		}

		/// <summary>
		/// <para>Updates the links for playing mode.</para>
		/// <para xml:lang="fr">Met-à-jour les liaisons pour le mode de lecture.</para>
		/// </summary>
		/// <param name="inTime">
		/// <para>Time.</para>
		/// <para xml:lang="fr">Instant.</para>
		/// </param>
		public void UpdateLiaisonInPlayMode(float inTime)
		{
			if (keyFrames.Count < 2)
				return;
			// The previously found pair is reused while inTime stays inside it, so steady playback
			// avoids a new search each frame. The negated comparisons also send NaN times to the
			// search.
			if (lastIndex < 0 || lastIndex >= keyFrames.Count - 1 || !(inTime >= keyFrames[lastIndex].Time) || !(inTime <= keyFrames[lastIndex + 1].Time))
				lastIndex = BinarySearchForTime(inTime);

			// A search miss leaves lastIndex at -1, and the next call then searches again.
			if (lastIndex < 0 || lastIndex >= keyFrames.Count - 1)
				return;

			var frameBefore = keyFrames[lastIndex];
			var frameAfter = keyFrames[lastIndex + 1];

			// If the two bracketing frames share the same time, this divides by zero and gives NaN
			// or infinity. The result is not used beyond this point.
			float ratio = (inTime - frameBefore.Time) / (frameAfter.Time - frameBefore.Time);
		}

		#endregion

		#region Serialization

		/// <summary>
		/// <para>Gets the keyframes.</para>
		/// <para xml:lang="fr">Récupère les keyframes.</para>
		/// </summary>
		public IEnumerable<KeyFrame> KeyFrames
		{
			get
			{
				// This returns the live list, not a copy, so casting it back and changing it would
				// skip sorting and undo.
				return keyFrames;
			}
		}

		/// <summary>
		/// <para>Gets the keyframes.</para>
		/// <para xml:lang="fr">Récupère les keyframes.</para>
		/// </summary>
		/// <returns>
		/// <para>The keyframes.</para>
		/// <para xml:lang="fr">Les keyframes.</para>
		/// </returns>
		protected List<TKeyFrame> GetKeyFrames()
			=> keyFrames;

		/// <summary>
		/// <para>Sets the keyframes.</para>
		/// <para xml:lang="fr">Définit les keyframes.</para>
		/// </summary>
		/// <param name="inValue">
		/// <para>Key frames.</para>
		/// <para xml:lang="fr">Keyframes.</para>
		/// </param>
		/// <param name="inManageUndoRedo">
		/// <para>True to manage undo-redo, False else.</para>
		/// <para xml:lang="fr">Vrai pour gérer l'annuler-rétablir, Faux sinon.</para>
		/// </param>
		public void SetKeyFrames(List<TKeyFrame> inValue, bool inManageUndoRedo)
		{
			// SetValue stores the list instance itself, not a copy. Undo restores the previous
			// list object, and the new list is not re-sorted.
			this.SetValue
			(
				keyFrames,
				inValue,
				v =>
				{
					keyFrames = v;
					OnPropertyChanged("KeyFrames", PropertyModifications.PointsCollection);
				},
				"KeyFrames",
				inManageUndoRedo
			);
		}

		/// <summary>
		/// <para>Sets the keyframes without managing undo-redo nor events.</para>
		/// <para xml:lang="fr">Définit les keyframes sans gérer l'annuler-rétablir ni les évènements.</para>
		/// </summary>
		/// <param name="inValue">
		/// <para>Key frames.</para>
		/// <para xml:lang="fr">Keyframes.</para>
		/// </param>
		public void SetKeyFramesRaw(List<TKeyFrame> inValue)
			=> keyFrames = inValue;

		/// <summary>
		/// <para>Gets the enable state of the animation.</para>
		/// <para xml:lang="fr">Obtient l'état d'activation de l'animation.</para>
		/// </summary>
		[BooleanParameterType(Name = "Animation_Clip_IsActive", ResourceType = typeof(Properties.Resources))]
		[DataMember(EmitDefaultValue = false)]
		public bool IsActive
		{
			get { return isActive; }
			set { SetIsActive(value, true); }
		}

		/// <summary>
		/// <para>Sets a value indicating whether the clip is activated or not.</para>
		/// <para xml:lang="fr">Définit une valeur indiquant si l'clip est activé ou non.</para>
		/// </summary>
		/// <param name="inValue">
		/// <para>Value.</para>
		/// <para xml:lang="fr">Valeur.</para>
		/// </param>
		/// <param name="inManageUndoRedo">
		/// <para>True to manage undo-redo, False else.</para>
		/// <para xml:lang="fr">Vrai pour gérer l'annuler-rétablir, Faux sinon.</para>
		/// </param>
		public void SetIsActive(bool inValue, bool inManageUndoRedo)
		{
			this.SetValue
			(
				isActive,
				inValue,
				v =>
				{
					isActive = v;
					OnPropertyChanged("IsActive", PropertyModifications.PointsCollection);
				},
				"IsActive",
				inManageUndoRedo
			);
		}

		/// <summary>
		/// <para>Sets a value indicating whether the clip is activated or not.</para>
		/// <para xml:lang="fr">Définit une valeur indiquant si l'clip est activé ou non.</para>
		/// </summary>
		/// <param name="inValue">
		/// <para>Value.</para>
		/// <para xml:lang="fr">Valeur.</para>
		/// </param>
		public void SetIsActiveRaw(bool inValue)
			=> isActive = inValue;

		#endregion

		#region Constructors / Destructor

		/// <summary>
		/// <para>Constructor for clip.</para>
		/// <para xml:lang="fr">Constructeur pour clip.</para>
		/// </summary>
		public Clip()
		{
			// A new clip starts expanded and active, matching the defaults used when reading files
			// older than 1.0.66.
			keyFrames = new List<TKeyFrame>(10);
			SetIsExpandedRaw(true);
			isActive = true;
		}

		/// <summary>
		/// <para>Constructor for deserialization.</para>
		/// <para xml:lang="fr">Constructeur pour la désérialisation.</para>
		/// </summary>
		/// <param name="inReader">
		/// <para>Reader from which to read.</para>
		/// <para xml:lang="fr">Le lecteur depuis lequel lire.</para>
		/// </param>
		public Clip(IReader inReader) : base(inReader)
		{
			// The keyframes are read in the order they were saved and are not re-sorted here.
			keyFrames = inReader.ReadReadableList<TKeyFrame>("KeyFrames");

			// Files before version 1.0.66 have no IsExpanded or IsActive entries, so defaults are
			// used in place of reading them.
			if (inReader.FileVersion.IsBefore(1, 0, 66))
			{
				SetIsExpandedRaw(true);
				isActive = true;
			}
			else
			{
				SetIsExpandedRaw(inReader.ReadBool("IsExpanded"));
				isActive = inReader.ReadBool("IsActive");
			}
		}

		/// <summary>
		/// <para>Constructor by copy.</para>
		/// <para xml:lang="fr">Constructeur par copie.</para>
		/// </summary>
		/// <param name="inClip">
		/// <para>Clip to copy.</para>
		/// <para xml:lang="fr">Clip à copier.</para>
		/// </param>
		public Clip(Clip<TKeyFrame> inClip) : this(inClip, null)
		{
		}

		/// <summary>
		/// <para>Constructor by copy.</para>
		/// <para xml:lang="fr">Constructeur par copie.</para>
		/// </summary>
		/// <param name="inClip">
		/// <para>Clip to copy.</para>
		/// <para xml:lang="fr">Clip à copier.</para>
		/// </param>
		/// <param name="inInfos">
		/// <para>Copying informations.</para>
		/// <para xml:lang="fr">Informations de copie.</para>
		/// </param>
		public Clip(Clip<TKeyFrame> inClip, CopyingInfos inInfos) : base(inClip, inInfos)
		{
			// The list is copied but the keyframe objects are shared with the source. Editing a
			// keyframe in the copy also changes the original.
			keyFrames = inClip.keyFrames != null ? new List<TKeyFrame>(inClip.keyFrames) : null;
			isActive = inClip.isActive;
		}
			#endregion

		#region Methods

		/// <summary>
		/// <para>Gets the total time elapsed.</para>
		/// <para xml:lang="fr">Obtient le temps total écoulé.</para>
		/// </summary>
		public float TotalTime
		{
			// Because keyframes are sorted by time, the last one holds the largest time.
			get { return keyFrames.Count == 0 ? 0f : keyFrames[keyFrames.Count - 1].Time; }
		}

		/// <summary>
		/// <para>Gets a value indicating whether this clip has its own duration or not.</para>
		/// <para xml:lang="fr">Obtient une valeur indiquant si ce clip a sa propre durée ou non.</para>
		/// </summary>
		/// <param name="outDuration">
		/// <para>The clip duration.</para>
		/// <para xml:lang="fr">La durée du clip.</para>
		/// </param>
		/// <returns>
		/// <para>True if it has its own duration, False else.</para>
		/// <para xml:lang="fr">Vrai s'il a sa propre durée, Faux sinon.</para>
		/// </returns>
		public virtual bool HasDuration(out float outDuration)
		{
			// By default a clip reports no duration of its own.
			outDuration = 0;
			return false;
		}

		/// <summary>
		/// <para>Gets a value indicating whether this animation is a group of animations.</para>
		/// <para xml:lang="fr">Obtient une valeur indiquant si cette animation est un groupe d'animations.</para>
		/// </summary>
		/// <param name="outClipGroup">
		/// <para>The clip group if successful, null else.</para>
		/// <para xml:lang="fr">Le groupe d'animation s'il a réussi, null sinon.</para>
		/// </param>
		/// <returns>
		/// <para>True if successful, False else.</para>
		/// <para xml:lang="fr">Vrai s'il a réussi, Faux sinon.</para>
		/// </returns>
		public virtual bool IsGroup(out IClipGroup outClipGroup)
		{
			outClipGroup = null;
			return false;
		}

		/// <summary>
		/// <para>Gets whether this clip own a parent group clip.</para>
		/// <para xml:lang="fr">Obtient une valeur indiquant si le clip possède un groupe de clip parent.</para>
		/// </summary>
		/// <typeparam name="TClipGroup">
		/// <para>Type of the clip group.</para>
		/// <para xml:lang="fr">Type du groupe de clip.</para>
		/// </typeparam>
		/// <param name="outClipGroup">
		/// <para>The clip group if successful, null else.</para>
		/// <para xml:lang="fr">Le groupe de clip s'il a réussi, null sinon.</para>
		/// </param>
		/// <returns>
		/// <para>True if successful, False else.</para>
		/// <para xml:lang="fr">Vrai s'il a réussi, Faux sinon.</para>
		/// </returns>
		public virtual bool HasParentGroup<TClipGroup>(out TClipGroup outClipGroup)
			where TClipGroup : class, IClipGroup
		{
			// The result is true only when the direct parent is of the requested group type.
			outClipGroup = Parent as TClipGroup;
			return outClipGroup != null;
		}

		/// <summary>
		/// <para>Gets the description.</para>
		/// <para xml:lang="fr">Obtient la description.</para>
		/// </summary>
		public virtual string Description
		{
			get
			{
				// A name set by the user takes precedence over the localized type name.
				if (!string.IsNullOrEmpty(UserName))
					return UserName;

				return LocalizedName;
			}
		}

		/// <summary>
		/// <para>Gets the scene object associated to this clip element.</para>
		/// <para xml:lang="fr">Récupère l'objet de scène associé à cet élément de clip.</para>
		/// </summary>
		/// <remarks>
		/// <para>Null if there is no associated object (like clip group, ...).</para>
		/// <para xml:lang="fr">Null s'il n'y a pas d'objet associé (comme un groupe de clip, ...).</para>
		/// </remarks>
		public virtual ISceneObject AssociatedSceneObject
		{
			get => null;
		}

		/// <summary>
		/// <para>Starts the animation.</para>
		/// <para xml:lang="fr">Démarre l'animation.</para>
		/// </summary>
		public virtual void Start()
		{
			// Playback is handed to the handle only when it implements IClipHandleTo. Otherwise
			// the call does nothing.
			if (Handle is IClipHandleTo handleTo)
				handleTo.Start();
		}

		/// <summary>
		/// <para>Plays the animation to a specific time.</para>
		/// <para xml:lang="fr">Joue l'animation à un instant précis.</para>
		/// </summary>
		/// <param name="inTime">
		/// <para>Time.</para>
		/// <para xml:lang="fr">Instant.</para>
		/// </param>
		public virtual void PlayTo(float inTime)
		{
			if (Handle is IClipHandleTo handleTo)
				handleTo.PlayTo(inTime);
		}

		/// <summary>
		/// <para>Stops the animation.</para>
		/// <para xml:lang="fr">Arrête l'animation.</para>
		/// </summary>
		public virtual void Stop()
		{
			if (Handle is IClipHandleTo handleTo)
				handleTo.Stop();
		}

		/// <summary>
		/// <para>Resets the animation.</para>
		/// <para xml:lang="fr">Réinitialise l'animation.</para>
		/// </summary>
		public virtual void Reset()
		{
			if (Handle is IClipHandleTo handleTo)
				handleTo.Reset();
		}

		/// <summary>
		/// <para>Prepares the animation to play.</para>
		/// <para xml:lang="fr">Prépare l'animation à être rejouée.</para>
		/// </summary>
		public virtual void PrepareClipToPlay()
		{
			if (Handle is IClipHandleTo handleTo)
				handleTo.PrepareClipToPlay();
		}

		/// <summary>
		/// <para>Gets the external files referenced by this clip.</para>
		/// <para xml:lang="fr">Récupère les fichiers externes référencés par ce clip.</para>
		/// </summary>
		public virtual void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles)
		{ }

		/// <summary>
		/// <para>Updates relative links.</para>
		/// <para xml:lang="fr">Met à jour les liens relatifs.</para>
		/// </summary>
		/// <param name="inRootFolderBefore">
		/// <para>Root folder path before the update.</para>
		/// <para xml:lang="fr">Chemin du dossier racine avant la mise à jour.</para>
		/// </param>
		/// <param name="inRootFolderAfter">
		/// <para>Root folder path after the update.</para>
		/// <para xml:lang="fr">Chemin du dossier racine après la mise à jour.</para>
		/// </param>
		/// <param name="inManageUndoRedo">
		/// <para>True to manage undo-redo, False else.</para>
		/// <para xml:lang="fr">Vrai pour gérer l'annuler-rétablir, Faux sinon.</para>
		/// </param>
		public virtual void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
		{ }

		#endregion

		#region Object override / Equalisable

		/// <summary>
		/// <para>Determines whether the specified <see cref="System.Object" /> is equal to this instance.</para>
		/// <para xml:lang="fr">Détermine si l'instance <see cref="System.Object" /> spécifiée est égale à cette instance.</para>
		/// </summary>
		/// <returns>
		/// <para>True if the specified <see cref="System.Object" /> is equal to this instance; otherwise, false.</para>
		/// <para xml:lang="fr">Vrai si l'instance <see cref="System.Object" /> spécifiée est égale à cette instance ; Faux sinon.</para>
		/// </returns>
		/// <param name="obj">
		/// <para>The object.</para>
		/// <para xml:lang="fr">L'objet.</para>
		/// </param>
		public override bool Equals(object obj)
		{
			// Anything that is not a Clip<TKeyFrame> becomes null here, and Equals then returns
			// false.
			return Equals(obj as Clip<TKeyFrame>);
		}

		/// <summary>
		/// <para>Gets the hash code.</para>
		/// <para xml:lang="fr">Récupère le code du hashage.</para>
		/// </summary>
		/// <returns>
		/// <para>The hash code.</para>
		/// <para xml:lang="fr">Le code de hashage.</para>
		/// </returns>
		public override int GetHashCode()
		{
			// The hash is identity-based while Equals compares content. Two equal clips can
			// therefore hash differently, so hash-based collections in effect match by reference.
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// <para>Gets the referenced items in this object.</para>
		/// <para xml:lang="fr">Obtient les éléments référencés dans cet objet.</para>
		/// </summary>
		/// <returns>
		/// <para>The referenced items.</para>
		/// <para xml:lang="fr">Les éléments référencés.</para>
		/// </returns>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (var x in base.GetReferencedItems())
				yield return x;

			if (keyFrames != null)
				foreach (var x in keyFrames)
					yield return x;
		}

		/// <summary>
		/// <para>Gets the by-reference items in this object.</para>
		/// <para xml:lang="fr">Obtient les éléments par-référence dans cet objet.</para>
		/// </summary>
		/// <returns>
		/// <para>Gets the by-reference items.</para>
		/// <para xml:lang="fr">Obtient les éléments par-référence.</para>
		/// </returns>
		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach (var x in base.GetByReferenceItems())
				yield return x;

			if (keyFrames != null)
				foreach (var x in keyFrames)
					yield return new ByReference(x, "KeyFrames", PropertyModifications.PointsCollection);
		}

		/// <summary>
		/// <para>Determines whether the specified object is similar to this instance.</para>
		/// <para xml:lang="fr">Détermine si l'objet spécifié est similaire à cette instance.</para>
		/// </summary>
		/// <returns>
		/// <para>True if the specified object is similar to this instance; otherwise, false.</para>
		/// <para xml:lang="fr">Vrai si l'objet spécifiée est similaire à cette instance ; Faux sinon.</para>
		/// </returns>
		/// <param name="inOther">
		/// <para>The other object.</para>
		/// <para xml:lang="fr">L'objet.</para>
		/// </param>
		public override bool IsSimilar(object inOther)
		{
			if ((inOther is Clip<TKeyFrame> clip) == false)
				return false;

			if (Editable.AreSimilar(keyFrames, clip.keyFrames) == false)
				return false;

			return base.IsSimilar(clip);
		}

		/// <summary>
		/// <para>Determines whether the specified <see cref="Object" />, is equal to this instance.</para>
		/// <para xml:lang="fr">Détermine si l'instance <see cref="Object" /> spécifiée est égale à cette instance.</para>
		/// </summary>
		/// <param name="obj">
		/// <para>The <see cref="Object" /> to compare with this instance.</para>
		/// <para xml:lang="fr"><see cref="Object" /> à comparer avec l'instance <see cref="Object" /> courante.</para>
		/// </param>
		/// <returns>
		/// <para><c>true</c> if <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.</para>
		/// <para xml:lang="fr"><c>true</c> si l'instance <see cref="Object" /> spécifiée est égale à cette instance ; Sinon <c>false</c>.</para>
		/// </returns>
		public bool Equals(Clip<TKeyFrame> other)
		{
			if (other == null)
				return false;

			// This compares the keyframe lists element by element, so the order of the frames
			// matters.
			if (keyFrames.ListEquals(other.keyFrames) == false)
				return false;

			if (isActive != other.isActive)
				return false;

			return base.Equals(other);
		}

		/// <summary>
		/// <para>Equalises the current instance with the object provided in parameter.</para>
		/// <para xml:lang="fr">Egalise l'instance actuelle avec l'objet fourni en paramètre.</para>
		/// </summary>
		/// <param name="inOther">
		/// <para>The other object.</para>
		/// <para xml:lang="fr">L'autre objet.</para>
		/// </param>
		/// <returns>
		/// <para>True if succeeded. False instead.</para>
		/// <para xml:lang="fr">Vrai si réussi. Faux sinon.</para>
		/// </returns>
		public override bool Equalise(object inOther)
		{
			if ((inOther is Clip<TKeyFrame> clip) == false)
				return false;

			bool value = false;

			// This adopts a copy of the other clip's list, so the two clips do not share one
			// keyframe list.
			if (keyFrames.ListEquals(clip.keyFrames) == false)
			{
				SetKeyFrames(clip.keyFrames != null ? new List<TKeyFrame>(clip.keyFrames) : null, true);
				value = true;
			}

			if (isActive != clip.isActive)
			{
				IsActive = clip.isActive;
				value = true;
			}

			// The non-short-circuit | makes sure base.Equalise always runs, even after a change
			// here.
			return value | base.Equalise(inOther);
		}

		#endregion

		#region IKnownObject members

		[Base.Attributes.Preserve]
		private static IEnumerable<Type> GetKnownType() => Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();

		#endregion

		#region IReplaceable members

		/// <summary>
		/// <para>Replaces all the elements from the current element with the elements from the other element.</para>
		/// <para xml:lang="fr">Remplace tous les éléments dans l'élément courant avec les éléments provenant de l'autre élément.</para>
		/// </summary>
		/// <param name="inOther">
		/// <para>The other element.</para>
		/// <para xml:lang="fr">L'autre élément.</para>
		/// </param>
		/// <param name="inInfos">
		/// <para>Replacing informations.</para>
		/// <para xml:lang="fr">L'informations de remplacement.</para>
		/// </param>
		/// <returns>
		/// <para>True if replace succeeded, False else.</para>
		/// <para xml:lang="fr">Vrai si le remplacement a réussi, Faux sinon.</para>
		/// </returns>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			if ((inOther is Clip<TKeyFrame> clip) == false)
				return false;

			return base.Replace(clip, inInfos);
		}

		#endregion

		#region Serialization / Deserialization

		/// <summary>
		/// <para>Writes data to a writer.</para>
		/// </summary>
		/// <param name="inWriter">
		/// <para>Writer used to write data.</para>
		/// <para xml:lang="fr">Lecteur utilisé pour écrire les données.</para>
		/// </param>
		/// <returns>
		/// <para>The number of bytes written.</para>
		/// <para xml:lang="fr">Le nombre d'octets écrits.</para>
		/// </returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			// The write order here must match the read order in ReadRaw and in the reader
			// constructor.
			long count = base.WriteRaw(inWriter);

			count += inWriter.WriteWritables("KeyFrames", keyFrames);
			count += inWriter.WriteBool("IsExpanded", IsExpanded);
			count += inWriter.WriteBool("IsActive", isActive);

			return count;
		}

		/// <summary>
		/// <para>Reads data from a reader.</para>
		/// </summary>
		/// <param name="inReader">
		/// <para>Reader used to read data.</para>
		/// <para xml:lang="fr">Lecteur utilisé pour lire les données.</para>
		/// </param>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			keyFrames = inReader.ReadReadableList<TKeyFrame>("KeyFrames");

			// The version gate here must be kept in step with the one in the reader constructor.
			if (inReader.FileVersion.IsBefore(1, 0, 66))
			{
				SetIsExpandedRaw(true);
				isActive = true;
			}
			else
			{
				SetIsExpandedRaw(inReader.ReadBool("IsExpanded"));
				isActive = inReader.ReadBool("IsActive");
			}
		}

		#endregion
	}

	#endregion
}
