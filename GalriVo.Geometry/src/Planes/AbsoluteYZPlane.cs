using System;
using System.Diagnostics;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Maths;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Planes
{
    /// <summary>
    /// Classe du plan LOyz.
    /// </summary>
    [DebuggerDisplay("AbsoluteYZPlane")]
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class AbsoluteYZPlane : ConstructionPlane, IEquatable<AbsoluteYZPlane>
    {
        #region Fields

        /// <summary>
        /// Guid de la classe.
        /// </summary>
        public static readonly Guid AbsoluteYZPlaneIdentifier = new Guid(0xA3C6E4E2, 0x68AB, 0x4C48, 0x98, 0x83, 0xE1, 0xBD, 0x58, 0x32, 0xC4, 0x87);

        /// <summary>
        /// Type identifier, distinct from the instance identifier above; it is returned by
        /// GetTypeIdentifier to recognise this type when saved objects are read back.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0x5204C03D, 0xC306, 0x41F8, 0x91, 0x40, 0x0C, 0xCF, 0xD3, 0xFE, 0x5F, 0x42);

        /// <summary>
        /// One shared geometry for every instance: the Oyz plane bounded to 0..0.5 on both in-plane
        /// axes. It is never null, so HasPlane is always true for this class.
        /// </summary>
        private static readonly BoundedPlane Oyz = new BoundedPlane(Plane.Oyz, new Range2D(0d, 0.5d, 0d, 0.5d));

        #endregion Fields

        #region Constructors

        /// <summary>
        /// All instances receive the same fixed identifier, so every YZ reference plane has one
        /// identity; creation is limited to this assembly and the registered instantiator.
        /// </summary>
        internal AbsoluteYZPlane()
            : base(AbsoluteYZPlaneIdentifier)
        {
            // Hidden from the start; the raw setter avoids raising the usual property-change
            // handling during construction.
            SetIsVisibleRaw(false);
        }

        /// <summary>
        /// Instancie un nouveau <c>AbsoluteYZPlane</c> par lecture depuis <paramref name="inReader"/>.
        /// </summary>
        private AbsoluteYZPlane(IReader inReader)
            : base(inReader)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Crée la géométrie du plan.
        /// </summary>
        protected override BoundedPlane? MakeGeometry()
        {
            // The static instance is reused; Extent does not influence the returned geometry.
            return Oyz;
        }

        #endregion Methods

        #region IEquatable Members

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Anything that is not a YZ plane becomes null through the cast and compares unequal.
            return Equals(obj as AbsoluteYZPlane);
        }

        /// <summary>
        /// Retourne <c>true</c> si l'object peut être édité.
        /// </summary>
        public override bool CanEdit()
        {
            // The YZ axis plane is a fixed reference and is never editable.
            return false;
        }

        /// <summary>
        /// Retourne <c>true</c> si l'object peut être supprimé.
        /// </summary>
        public override bool CanDelete()
        {
            // Never deletable, so this axis plane stays in the document.
            return false;
        }

        #endregion IEquatable Members

        #region Macros Members

        /// <summary>
        /// Obtient l'objet <see cref="IMacroAction"/> associé.
        /// </summary>
        public override IMacroAction GetMacroAction()
        {
            // No macro action exists for an axis plane; asking for one always throws.
            throw new InvalidOperationException();
        }

        #endregion Macros Members

        #region Equality Members

        /// <summary>
        /// Indique si cet objet est identique à l'instance spécifiée.
        /// </summary>
        /// <param name="inOther">L'instance à comparer à cet objet.</param>
        /// <returns>
        /// <c>true</c> si <paramref name="inOther"/> et cet objet sont identiques ;
        /// sinon <c>false</c>.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            // A plane of another type, even with the same extent, is never similar.
            AbsoluteYZPlane planeProvider = inOther as AbsoluteYZPlane;
            if (planeProvider == null)
            {
                return false;
            }

            return base.IsSimilar(planeProvider);
        }

        /// <summary>
        /// Indique si cet objet est identique à l'instance spécifiée.
        /// </summary>
        /// <param name="other">L'instance à comparer à cet objet.</param>
        /// <returns>
        /// <c>true</c> si <paramref name="other"/> et cet objet sont identiques ;
        /// sinon <c>false</c>.
        /// </returns>
        public bool Equals(AbsoluteYZPlane other)
        {
            // Rejecting null here keeps the base comparison from dereferencing it.
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Indique si cet objet est copie conforme de l'instance spécifiée.
        /// </summary>
        /// <param name="inOther">L'instance à comparer à cet objet.</param>
        /// <returns>
        /// <c>true</c> si <paramref name="inOther"/> et cet objet sont identiques ;
        /// sinon <c>false</c>.
        /// </returns>
        public override bool Equalise(object inOther)
        {
            // Other types are refused before any field is copied, so nothing changes.
            AbsoluteYZPlane planeProvider = inOther as AbsoluteYZPlane;
            if (planeProvider == null)
            {
                return false;
            }
            return base.Equalise(inOther);
        }
        #endregion Equality Members

        #region Class Member

        /// <summary>
        /// Obtient le nom de la classe.
        /// </summary>
        public static string LocalizedClassName
        {
            get { return Properties.Resources.AbsoluteYZPlane; }
        }

        /// <summary>
        /// Obtient l'élement translaté.
        /// </summary>
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        /// <inheritdoc />
        public override string GetDescription()
        {
            return LocalizedClassName;
        }

        /// <inheritdoc />
        public override string GetTitle()
        {
            return LocalizedClassName;
        }

        /// <inheritdoc />
        public override string GetTreeText()
        {
            return LocalizedClassName;
        }

        #endregion Class Member

        #region IKnownObject Memebrs

        /// <summary>
        /// Preserved for trimming since only the KnownType attribute refers to it, by name.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Returns every registered known type so the serializer can resolve any of them.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        /// <summary>
        /// Retourne le <see cref="System.Guid"/> associé au type.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Obtient la méthode de recupération de l'instanciateur de type.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Registry instantiator; produces a hidden plane with the fixed YZ identifier.
            return () => new AbsoluteYZPlane();
        }

        /// <summary>
        /// Obtient la méthode de recupération de l'instanciateur de type.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate? GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Loading instantiator; the extent and inherited state are read by the base
            // constructors.
            return (reader) => new AbsoluteYZPlane(reader);
        }

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(AbsoluteYZPlane) };
        }

        #endregion IKnownObject Memebrs

        #region Clone/Copy

        /// <summary>
        /// Clone l'objet.
        /// </summary>
        public override object Clone()
        {
            // Always null: an axis plane is not cloned.
            return null;
        }

        /// <summary>
        /// Copie l'objet.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            // Always null whatever the copying infos; callers must handle the missing copy.
            return null;
        }
        #endregion Clone/Copy

        #region Replace Members

        /// <inheritdoc />
        /// <returns>
        /// <c>true</c> si les valeurs d etous les champs remplaçables ont bien été remplacées ;
        /// sinon <c>false</c>.
        /// </returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Replacement only from another YZ plane; anything else returns false without change.
            AbsoluteYZPlane planeProvider = inOther as AbsoluteYZPlane;
            if (planeProvider == null)
            {
                return false;
            }
            return base.Replace(planeProvider, inInfos);
        }
        #endregion Replace Members

    }
}
