using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Geometry.Positioning;

namespace GalriVo.Geometry.Animations.Clips
{
	/// <summary>
	/// <para>
	/// Group rotation clip along specific axis.
	/// It defines the animation of a group of positionable elements rotation along an axis.
	/// Rotation order is Euler angles (or Tait-Bryan angles) in this order: Psi, Theta, Phi.
	/// Phi is equivalent to Roll.
	/// </para>
	/// <para xml:lang="fr">
	/// Animation de rotation de groupe le long d'un axe spécifique.
	/// Elle définit l'animation de rotation d'un groupe d'éléments positionnables le long d'un axe.
	/// L'ordre de rotation est les angles d'Euler (ou Tait-Bryan angles) dans l'ordre suivant: Psi, Theta, Phi.
	/// Phi est équivalent à Roll.
	/// </para>
	/// </summary>
	[DebuggerDisplay("GroupRotationByAxisClip {Description}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class GroupRotationByAxisClip : Clip<DoubleKeyFrame>, IEquatable<GroupRotationByAxisClip>
	{
		#region Private members

		/// <summary>
		/// This is the persisted type identity. Changing it would stop saved clips of this type
		/// from being recognised.
		/// </summary>
		private static readonly Guid TypeIdentifier = Guid.Parse("8DE58CD4-22BE-4885-AF02-C04BC475DD3E");

		/// <summary>
		/// Axis changes are reported under Property1, which keeps them separate from keyframe
		/// changes that use PointsCollection.
		/// </summary>
		private const PropertyModifications AxisPM = PropertyModifications.Property1;

		private IAxisProviderReference axisRef;

		private double currentPosition;

		#endregion

		#region Serialization

		/// <summary>
		/// <para>Gets or sets the axis.</para>
		/// <para xml:lang="fr">Obtient ou définit l'axe.</para>
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IAxisProviderReference Axis
		{
			get { return axisRef; }
			set { SetAxisRef(value, true); }
		}

		/// <summary>
		/// <para>Sets the axis.</para>
		/// <para xml:lang="fr">Définit l'axe.</para>
		/// </summary>
		/// <param name="inValue">
		/// <para>Value.</para>
		/// <para xml:lang="fr">Valeur.</para>
		/// </param>
		/// <param name="inManageUndoRedo">
		/// <para>True to manage undo-redo, False else.</para>
		/// <para xml:lang="fr">Vrai pour gérer l'annuler-rétablir, Faux sinon.</para>
		/// </param>
		public void SetAxisRef(IAxisProviderReference inValue, bool inManageUndoRedo)
		{
			// The axis is stored as a tracked reference and not a plain value, so undo and
			// reference tracking both follow it.
			this.SetReference
			(
				axisRef,
				inValue,
				v =>
				{
					axisRef = v;
					OnPropertyChanged("Axis", AxisPM);
				},
				"Axis",
				AxisPM,
				inManageUndoRedo
			);
		}

		/// <summary>
		/// <para>Sets the axis without managing undo-redo nor events.</para>
		/// <para xml:lang="fr">Définit l'axe sans gérer l'annuler-rétablir ni les évènements.</para>
		/// </summary>
		/// <param name="inValue">
		/// <para>Value.</para>
		/// <para xml:lang="fr">Valeur.</para>
		/// </param>
		public void SetAxisRaw(IAxisProviderReference inValue)
			=> axisRef = inValue;

		#endregion

		#region Constructors / Destructor

		/// <summary>
		/// <para>Constructor.</para>
		/// <para xml:lang="fr">Constructeur.</para>
		/// </summary>
		public GroupRotationByAxisClip()
		{
			// A new clip starts with a single default keyframe, so lookups always find a frame
			// before.
			AddKeyFrame(new DoubleKeyFrame());
			axisRef = null;
		}

		/// <summary>
		/// <para>Constructor for deserialization.</para>
		/// <para xml:lang="fr">Constructeur pour la désérialisation.</para>
		/// </summary>
		/// <param name="inReader">
		/// <para>Reader from which to read.</para>
		/// <para xml:lang="fr">Le lecteur depuis lequel lire.</para>
		/// </param>
		protected GroupRotationByAxisClip(IReader inReader) : base(inReader)
		{
			axisRef = inReader.ReadReference<IAxisProviderReference>("Axis", this, AxisPM);
		}

		/// <summary>
		/// <para>Constructor by copy.</para>
		/// <para xml:lang="fr">Constructeur par copie.</para>
		/// </summary>
		/// <param name="inGroupRotationByAxisClip">
		/// <para>Group rotation clip to copy.</para>
		/// <para xml:lang="fr">L'animation de rotation de groupe à copier.</para>
		/// </param>
		public GroupRotationByAxisClip(GroupRotationByAxisClip inGroupRotationByAxisClip) : this(inGroupRotationByAxisClip, null)
		{
		}

		/// <summary>
		/// <para>Constructor by copy.</para>
		/// <para xml:lang="fr">Constructeur par copie.</para>
		/// </summary>
		/// <param name="inGroupRotationByAxisClip">
		/// <para>Group rotation clip to copy.</para>
		/// <para xml:lang="fr">L'animation de rotation de groupe à copier.</para>
		/// </param>
		/// <param name="inInfos">
		/// <para>Copying informations.</para>
		/// <para xml:lang="fr">Information de copie.</para>
		/// </param>
		public GroupRotationByAxisClip(GroupRotationByAxisClip inGroupRotationByAxisClip, CopyingInfos inInfos)
			: base(inGroupRotationByAxisClip, inInfos)
		{
			// Without copy infos the axis reference is cloned and re-owned by this clip. With copy
			// infos it is copied through the copy context.
			if (inInfos == null)
			{
				axisRef = inGroupRotationByAxisClip.axisRef != null ? (IAxisProviderReference)inGroupRotationByAxisClip.axisRef.Clone(this) : null;
			}
			else
			{
				axisRef = inGroupRotationByAxisClip.axisRef != null ? (IAxisProviderReference)inGroupRotationByAxisClip.axisRef.Copy(inInfos) : null;
			}
		}

		#endregion

		#region Methods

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
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// <para>Gets the localized class name.</para>
		/// <para xml:lang="fr">Obtient le nom localisé de la classe.</para>
		/// </summary>
		public static string LocalizedClassName
		{
			get { return Properties.Resources.Animation_GroupRotationByAxisClip_LocalizedClassName; }
		}

		/// <summary>
		/// <para>Gets the localized name.</para>
		/// <para xml:lang="fr">Obtient le nom complet.</para>
		/// </summary>
		protected override string GetLocalizedName()
		{
			return LocalizedClassName;
		}

		/// <summary>
		/// <para>Tries to get the distance at specified time.</para>
		/// <para xml:lang="fr">Essaye de récupérer la distance au temps spécifié.</para>
		/// </summary>
		/// <param name="inTime">
		/// <para>Time.</para>
		/// <para xml:lang="fr">Instant.</para>
		/// </param>
		/// <param name="outDistance">
		/// <para>Distance.</para>
		/// <para xml:lang="fr">Distance.</para>
		/// </param>
		/// <returns>
		/// <para>True if successed. False else.</para>
		/// <para xml:lang="fr">Vrai si réussi. Faux sinon.</para>
		/// </returns>
		public bool GetProperties(float inTime, out double outDistance)
		{
			outDistance = 0;

			if (GetKeyFrames(inTime, out DoubleKeyFrame frameBefore, out DoubleKeyFrame frameAfter))
			{
				// A single keyframe, or a time past the last one, holds that keyframe's value with
				// no interpolation.
				if (frameBefore != null && frameAfter == null)
				{
					outDistance = frameBefore.Value;
					return true;
				}

				// The value is linear between the two frames. Example: values 0 and 90 at times 1
				// and 3 give 45 at time 2. Frames with equal times would divide by zero here.
				float ratio = (inTime - frameBefore.Time) / (frameAfter.Time - frameBefore.Time);

				outDistance = frameBefore.Value + ((frameAfter.Value - frameBefore.Value) * ratio);

				return true;
			}

			return false;
		}

		/// <summary>
		/// <para>Plays the animation to a specific time.</para>
		/// <para xml:lang="fr">Joue l'animation à un instant précis.</para>
		/// </summary>
		/// <param name="inTime">
		/// <para>Time.</para>
		/// <para xml:lang="fr">Instant.</para>
		/// </param>
		public override void PlayTo(float inTime)
		{
			// Playback needs an axis and a parent group of positionable objects. Without them
			// nothing moves.
			if (axisRef == null)
				return;

			if (!HasParentGroup(out IPositionableSceneObjectListClipGroup clipGroup))
				return;

			if (clipGroup.PositionableSceneObjects == null)
				return;

			if (GetProperties(inTime, out double distance))
			{
				// Changes under 0.001 are skipped, so holding still does not rewrite every display
				// frame.
				if (distance.EqualsWithTol(currentPosition, 0.001))
					return;

				var absoluteAxis = axisRef.GetAbsoluteAxis(ProvidedAxisType.Unknown);

				// The loop is bounded by the list it indexes, PositionableSceneObjects.
				for (int i = 0; i < clipGroup.PositionableSceneObjects.Count; i++)
				{
					var sceneObject = clipGroup.PositionableSceneObjects[i];

					Frame frameAbs = sceneObject.AbsoluteDisplayPositioningFrame;
					Frame frameRel = sceneObject.DisplayPositioningFrame;

					// Converting axis position from absolute to relative.
					Matrix4x4 frameTransfo = Matrix4x4.CreatePositionChangingTransformation(frameAbs, frameRel);
					// Axis is copied by value here, so transforming the local copy leaves
					// absoluteAxis unchanged for the next object.
					Axis localAxis = absoluteAxis;
					localAxis.Transform(frameTransfo);

					// Creating rotational transformation from axis.
					Matrix4x4 rotationInAxis = Matrix4x4.CreateFromAxisAngle(localAxis, distance - currentPosition);

					// Moving object in relative position.
					frameRel.Transform(rotationInAxis);
					sceneObject.DisplayFrame = frameRel;
				}

				// This records the applied position so the next call rotates by difference only.
				// Reset sets it back to 0.
				currentPosition = distance;
			}
		}

		/// <summary>
		/// <para>Resets the animation.</para>
		/// <para xml:lang="fr">Réinitialise l'animation.</para>
		/// </summary>
		public override void Reset()
		{
			// Setting the position back to 0 matches clearing the display frames below, so the
			// next PlayTo rotates from the rest pose.
			currentPosition = 0;

			if (!HasParentGroup(out IPositionableSceneObjectListClipGroup clipGroup))
				return;

			if (clipGroup.PositionableSceneObjects == null)
				return;

			for (int i = 0; i < clipGroup.PositionableSceneObjects.Count; i++)
			{
				var geo = clipGroup.PositionableSceneObjects[i];
				// Clearing DisplayFrame drops the animated pose for each object.
				geo.DisplayFrame = null;
			}
		}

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
		public override bool Search(RigidGroupDefinition inRigidGroupDefinition)
		{
			return false;
		}

		/// <summary>
		/// <para>Gets the rigid group definitions in the sub-tree.</para>
		/// <para xml:lang="fr">Récupère les définitions de groupes rigides dans le sous-arbre.</para>
		/// </summary>
		/// <param name="inRigidGroupDefinitions">
		/// <para>Rigid group definitions.</para>
		/// <para xml:lang="fr">Définitions de groupes rigides.</para>
		/// </param>
		public override void GetRigidGroupDefinitions(HashSet<RigidGroupDefinition> inRigidGroupDefinitions)
		{ }

		#endregion

		#region Object override / Equalisable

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

			// The axis reference's items are reported as well, so references held through the axis
			// are tracked with this clip.
			if (axisRef != null)
				foreach (var x in axisRef.ReferencedItems)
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

			if (axisRef != null)
				foreach (var x in axisRef.ReferencedItems)
					yield return new ByReference(x, "Axis", AxisPM);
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
			if ((inOther is GroupRotationByAxisClip animation) == false)
				return false;

			if(Editable.AreSimilar(axisRef, animation.axisRef) == false)
				return false;

			return base.IsSimilar(animation);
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
		public bool Equals(GroupRotationByAxisClip other)
		{
			if (other == null)
				return false;

			// The axis is compared with object.Equals, so two axis references count as equal only
			// if their own Equals says so.
			if (!object.Equals(axisRef, other.axisRef))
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
			if ((inOther is GroupRotationByAxisClip animation) == false)
				return false;

			bool value = false;

			// Assigning through the Axis property records undo and raises the Axis change event.
			if (!object.Equals(axisRef, animation.axisRef))
			{
				Axis = animation.axisRef;
				value = true;
			}

			// The non-short-circuit | makes sure base.Equalise always runs.
			return value | base.Equalise(inOther);
		}

		#endregion

		#region IKnownObject members

		[Base.Attributes.Preserve]
		private static IEnumerable<Type> GetKnownType() => Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();

		#endregion

		#region IKnownObject / IExplicitKnownObject members

		/// <summary>
		/// <para>Gets the type identifier.</para>
		/// <para xml:lang="fr">Récupère l'identifiant du type.</para>
		/// </summary>
		/// <returns>
		/// <para>The type identifier.</para>
		/// <para xml:lang="fr">L'identifiant du type.</para>
		/// </returns>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// <para>Gets the delegate to the method to instanciate this kind of object.</para>
		/// <para xml:lang="fr">Récupère le delegate vers la méthode servant à instancier ce type d'objet.</para>
		/// </summary>
		/// <returns>
		/// <para>The delegate</para>
		/// <para xml:lang="fr">Le delegate</para>
		/// </returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// This delegate creates a fresh clip, which also gets the default first keyframe.
			return () => { return new GroupRotationByAxisClip(); };
		}

		/// <summary>
		/// <para>Gets the delegate to the method to instanciate this kind of object with a reader.</para>
		/// <para xml:lang="fr">Obtient le delegate vers la méthode servant à instancier ce type d'objet avec un lecteur.</para>
		/// </summary>
		/// <returns>
		/// <para>The delegate</para>
		/// <para xml:lang="fr">Le delegate</para>
		/// </returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return (IReader reader) => { return new GroupRotationByAxisClip(reader); };
		}

		/// <summary>
		/// <para>Gets the known types.</para>
		/// <para xml:lang="fr">Récupère les types connus.</para>
		/// </summary>
		/// <returns>
		/// <para>The known types.</para>
		/// <para xml:lang="fr">Les types connus.</para>
		/// </returns>
		public override Type[] GetKnownTypes()
		{
			return new[]
			{
				typeof(GroupRotationByAxisClip)
			};
		}

		#endregion

		#region ICloneable members

		/// <summary>
		/// <para>Clones the current object.</para>
		/// <para xml:lang="fr">Clone l'objet actuel.</para>
		/// </summary>
		/// <returns>
		/// <para>
		/// The cloned object
		/// </para>
		/// <para xml:lang="fr">
		/// L'objet cloné
		/// </para>
		/// </returns>
		public override object Clone()
		{
			return new GroupRotationByAxisClip(this);
		}

		#endregion

		#region IEditable members

		/// <summary>
		/// <para>Copies the current object.</para>
		/// <para xml:lang="fr">Copie l'objet actuel.</para>
		/// </summary>
		/// <param name="inInfos">
		/// <para>Copying informations.</para>
		/// <para xml:lang="fr">Informations de copie.</para>
		/// </param>
		/// <returns>
		/// <para>The copied object</para>
		/// <para xml:lang="fr">L'objet copié</para>
		/// </returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new GroupRotationByAxisClip(this, inInfos);
		}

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
			var clip = inOther as GroupRotationByAxisClip;
			if (clip == null)
				return false;

			bool value = false;

			// With no current axis, the other clip's axis is not adopted.
			if (axisRef != null)
				value |= axisRef.Replace(clip.axisRef, inInfos);

			return value | base.Replace(clip, inInfos);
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
			long count = base.WriteRaw(inWriter);

			// The axis is written after the base data, and ReadRaw reads it back in the same
			// order.
			count += inWriter.WriteReference("Axis", axisRef);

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

			axisRef = inReader.ReadReference<IAxisProviderReference>("Axis", this, AxisPM);
		}

		#endregion
	}
}
