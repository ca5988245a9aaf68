using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Planes
{
    /// <summary>
    /// Classe du plan LOx Loy.
    /// </summary>
    [DebuggerDisplay("AbsoluteXYPlane")]
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class AbsoluteXYPlane : ConstructionPlane, IEquatable<AbsoluteXYPlane>
    {
        #region Fields

        /// <summary>
        /// Guid de la classe.
        /// </summary>
        public static readonly Guid AbsoluteXYPlaneIdentifier = new Guid(0x66884683, 0x050A, 0x45BB, 0xB0, 0x8A, 0xE7, 0x86, 0x8E, 0x7A, 0xA4, 0x7A);

        /// <summary>
        /// Type identifier, distinct from the instance identifier above; it is what
        /// GetTypeIdentifier reports, so changing it changes how saved objects of this type are
        /// recognised.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0x2E35BE89, 0x4D47, 0x44AD, 0xB3, 0x0D, 0xCB, 0xE6, 0x1C, 0xCF, 0x35, 0x6E);

        /// <summary>
        /// One shared geometry for every instance: the Oxy plane bounded to 0..0.5 on both in-plane
        /// axes. MakeGeometry never returns null here, so HasPlane is always true for this class.
        /// </summary>
        private static readonly BoundedPlane Oxy = new BoundedPlane(Plane.Oxy, new Range2D(0d, 0.5d, 0d, 0.5d));

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Every instance made here carries the same fixed identifier, so all XY reference planes
        /// share one identity; the constructor is internal so only this assembly, or the registered
        /// instantiator, creates them.
        /// </summary>
        internal AbsoluteXYPlane()
            : base(AbsoluteXYPlaneIdentifier)
        {
            // Reference planes start hidden; the raw setter is used so that construction does not
            // go through the normal property-change path.
            SetIsVisibleRaw(false);
        }

        /// <summary>
        /// Instancie un nouveau <c>AbsoluteXYPlane</c> par lecture depuis <paramref name="inReader"/>.
        /// </summary>
        private AbsoluteXYPlane(IReader inReader)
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
            // The cached static bounded plane is returned, not a new one, so the geometry is
            // identical for all instances and the Extent field plays no part in it.
            return Oxy;
        }

        #endregion Methods

        #region IEquatable Members

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Non-XY objects become null through the cast and so compare unequal.
            return Equals(obj as AbsoluteXYPlane);
        }

        /// <summary>
        /// Retourne <c>true</c> si l'object peut être édité.
        /// </summary>
        public override bool CanEdit()
        {
            // Axis planes are fixed references of the document and are never editable.
            return false;
        }

        /// <summary>
        /// Retourne <c>true</c> si l'object peut être supprimé.
        /// </summary>
        public override bool CanDelete()
        {
            // Never deletable, so the document always keeps its three axis planes.
            return false;
        }

        #endregion IEquatable Members

        #region Macros Members

        /// <summary>
        /// Obtient l'objet <see cref="IMacroAction"/> associé.
        /// </summary>
        public override IMacroAction GetMacroAction()
        {
            // Axis planes have no macro action; any caller asking for one gets an exception and
            // must handle that case itself.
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
            // Only another XY plane can be similar; the base comparison then checks extent and the
            // inherited state.
            AbsoluteXYPlane planeProvider = inOther as AbsoluteXYPlane;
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
        public bool Equals(AbsoluteXYPlane other)
        {
            // Null is handled here so that the base comparison never receives null.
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
            // Equalising from any other plane type changes nothing and reports no change.
            AbsoluteXYPlane planeProvider = inOther as AbsoluteXYPlane;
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
            get { return Properties.Resources.AbsoluteXYPlane; }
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
        /// Kept through trimming because it is reached only by name from the KnownType attribute on
        /// this class.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Every type registered in the known-object factory is offered to the data contract
            // serializer, not just this one.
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
            // Parameterless instantiator for the type registry; it yields a hidden plane carrying
            // the fixed identifier.
            return () => new AbsoluteXYPlane();
        }

        /// <summary>
        /// Obtient la méthode de recupération de l'instanciateur de type.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate? GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Instantiator used when loading: the base reader constructor restores the extent and
            // the inherited state.
            return (reader) => new AbsoluteXYPlane(reader);
        }

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(AbsoluteXYPlane) };
        }

        #endregion IKnownObject Memebrs

        #region Clone/Copy

        /// <summary>
        /// Clone l'objet.
        /// </summary>
        public override object Clone()
        {
            // Cloning always yields null; callers must expect no copy of an axis plane.
            return null;
        }

        /// <summary>
        /// Copie l'objet.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            // Copying likewise always yields null, whatever the copying infos contain.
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
            // Replacement is accepted only from another XY plane; otherwise nothing is replaced
            // and false is returned.
            AbsoluteXYPlane planeProvider = inOther as AbsoluteXYPlane;
            if (planeProvider == null)
            {
                return false;
            }
            return base.Replace(planeProvider, inInfos);
        }
        #endregion Replace Members

    }
}
