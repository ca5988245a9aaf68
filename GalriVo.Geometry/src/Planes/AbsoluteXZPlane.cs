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
    /// Classe du plan LOxz.
    /// </summary>
    [DebuggerDisplay("AbsoluteXZPlane")]
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class AbsoluteXZPlane : ConstructionPlane, IEquatable<AbsoluteXZPlane>
    {
        #region Fields

        /// <summary>
        /// Guid de la classe.
        /// </summary>
        public static readonly Guid AbsoluteXZPlaneIdentifier = new Guid(0x3C0973F3, 0xEB6A, 0x464A, 0xA2, 0x0C, 0xA0, 0xA2, 0x25, 0x4E, 0xB1, 0x4C);

        /// <summary>
        /// Type identifier, kept separate from the instance identifier; GetTypeIdentifier returns
        /// it so saved objects are mapped back to this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0xB0D74FC9, 0xA38E, 0x4AC2, 0xBA, 0x51, 0x35, 0x0E, 0xE5, 0x8E, 0x37, 0xB0);

        /// <summary>
        /// Shared geometry for every instance: the Oxz plane bounded to 0..0.5 on both in-plane
        /// axes, never null, so HasPlane is always true.
        /// </summary>
        private static readonly BoundedPlane Oxz = new BoundedPlane(Plane.Oxz, new Range2D(0d, 0.5d, 0d, 0.5d));

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Every instance takes the same fixed identifier, giving all XZ reference planes one
        /// identity; only this assembly and the instantiator create them.
        /// </summary>
        internal AbsoluteXZPlane()
            : base(AbsoluteXZPlaneIdentifier)
        {
            // Starts hidden; the raw setter bypasses the normal change notification during
            // construction.
            SetIsVisibleRaw(false);
        }

        /// <summary>
        /// Instancie un nouveau <c>AbsoluteXZPlane</c> par lecture depuis <paramref name="inReader"/>.
        /// </summary>
        private AbsoluteXZPlane(IReader inReader)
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
            // The same static object is always returned; Extent has no effect on it.
            return Oxz;
        }

        #endregion Methods

        #region IEquatable Members

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A non-XZ object casts to null and so is reported unequal.
            return Equals(obj as AbsoluteXZPlane);
        }

        /// <summary>
        /// Retourne <c>true</c> si l'object peut être édité.
        /// </summary>
        public override bool CanEdit()
        {
            // The XZ axis plane is never editable.
            return false;
        }

        /// <summary>
        /// Retourne <c>true</c> si l'object peut être supprimé.
        /// </summary>
        public override bool CanDelete()
        {
            // Never deletable, so the document keeps all three axis planes.
            return false;
        }

        #endregion IEquatable Members

        #region Macros Members

        /// <summary>
        /// Obtient l'objet <see cref="IMacroAction"/> associé.
        /// </summary>
        public override IMacroAction GetMacroAction()
        {
            // There is no macro action for an axis plane; callers get an exception.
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
            // Only an XZ plane qualifies; the base then compares extent and inherited state.
            AbsoluteXZPlane planeProvider = inOther as AbsoluteXZPlane;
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
        public bool Equals(AbsoluteXZPlane other)
        {
            // Null is turned away before the base comparison runs.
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
            // A mismatched type is rejected and reported as no change.
            AbsoluteXZPlane planeProvider = inOther as AbsoluteXZPlane;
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
            get { return Properties.Resources.AbsoluteXZPlane; }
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
        /// Preserved from trimming; it is referenced only by name through the KnownType attribute.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Every registered known type is handed to the serializer, not only this class.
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
            // Parameterless instantiator registered for this type; gives a hidden plane with the
            // fixed XZ identifier.
            return () => new AbsoluteXZPlane();
        }

        /// <summary>
        /// Obtient la méthode de recupération de l'instanciateur de type.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate? GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Used on load; the base reader constructors restore the extent and the rest.
            return (reader) => new AbsoluteXZPlane(reader);
        }

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(AbsoluteXZPlane) };
        }

        #endregion IKnownObject Memebrs

        #region Clone/Copy

        /// <summary>
        /// Clone l'objet.
        /// </summary>
        public override object? Clone()
        {
            // Always null; axis planes are not cloned. The return is declared nullable to say so.
            return null;
        }

        /// <summary>
        /// Copie l'objet.
        /// </summary>
        public override object? Copy(CopyingInfos inInfos)
        {
            // Always null regardless of the copying infos.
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
            // Replacement is accepted only from another XZ plane; otherwise false with no change.
            AbsoluteXZPlane planeProvider = inOther as AbsoluteXZPlane;
            if (planeProvider == null)
            {
                return false;
            }
            return base.Replace(planeProvider, inInfos);
        }
        #endregion Replace Members

    }
}
