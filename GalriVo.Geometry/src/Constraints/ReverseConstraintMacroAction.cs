using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// Classe représentant l'action d'inversion de contrainte.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ReverseConstraintMacroAction : SceneObjectIdentifierMacroAction<Constraint>, IEquatable<ReverseConstraintMacroAction>
    {
        /// <summary>
        /// Booléen indiquant la valeur de reverse.
        /// </summary>
        private bool isReversed;

        #region Properties

        /// <summary>
        /// Indique la valeur de reverse.
        /// </summary>
        [DataMember]
        public bool IsReversed
        {
            get { return isReversed; }
            set { isReversed = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initialise la classe <see cref="ReverseConstraintMacroAction"/>.
        /// </summary>
        public ReverseConstraintMacroAction()
        {
            isReversed = false;
        }

        /// <summary>
        /// Initialise la classe <see cref="ReverseConstraintMacroAction"/>.
        /// </summary>
        /// <param name="inConstraint">La contrainte.</param>
        /// <param name="inIsReversed">Valeur de IsReversed</param>
        public ReverseConstraintMacroAction(Constraint inConstraint, bool inIsReversed)
            : base(inConstraint)
        {
            isReversed = inIsReversed;
        }

        /// <summary>
        /// Initialise la classe <see cref="ReverseConstraintMacroAction"/> via <see cref="IReader"/>
        /// </summary>
        /// <param name="inReader">Le reader.</param>
        private ReverseConstraintMacroAction(IReader inReader)
            : base(inReader)
        {
            // Serialized field order matters: the base reads its fields first, then IsReversed is
            // read from the same stream, matching the order WriteRaw writes them.
            isReversed = inReader.ReadBool("IsReversed");
        }

        /// <summary>
        /// Initialise la classe <see cref="ReverseConstraintMacroAction"/> par recopie d'une autre instance.
        /// </summary>
        /// <param name="inReverseConstrainteMacroAction">L'instance à copier.</param>
        public ReverseConstraintMacroAction(ReverseConstraintMacroAction inReverseConstrainteMacroAction) : this(inReverseConstrainteMacroAction, null)
        {
        }

        /// <summary>
        /// Initialise la classe <see cref="ReverseConstraintMacroAction"/> par recopie d'une autre instance.
        /// </summary>
        /// <param name="inReverseConstrainteMacroAction">L'instance à copier.</param>
        /// <param name="inInfos">Les informations de recopie.</param>
        public ReverseConstraintMacroAction(ReverseConstraintMacroAction inReverseConstrainteMacroAction, CopyingInfos inInfos)
            : base(inReverseConstrainteMacroAction, inInfos)
        {
            // Only the flag is copied here; the referenced constraint and any remapping driven by
            // inInfos are handled by the base copy constructor.
            isReversed = inReverseConstrainteMacroAction.isReversed;
        }

        #endregion Constructors

        #region Object overrides

        /// <summary>
        /// Test d'égalité avec un autre élément (obtenu par introspection).
        /// </summary>
        /// <param name="obj">L'élément avec lequel tester l'égalité.</param>
        /// <returns>Le résultat du test d'égalité.</returns>
        public override bool Equals(object obj)
        {
            // A null or differently typed argument becomes null through the cast and so compares
            // unequal.
            return Equals(obj as ReverseConstraintMacroAction);
        }

        /// <summary>
        /// Calcule le code de hachage pour cet élément.
        /// </summary>
        /// <returns>Le code de hachage calculé pour cet élément.</returns>
        public override int GetHashCode()
        {
            // The hash ignores isReversed, so two actions that differ only by the flag can share a
            // hash code; that is allowed because equal objects still hash the same.
            return base.GetHashCode();
        }

        #endregion Object overrides

        /// <summary>
        /// Retourne le <see cref="IEnumerable{T}"/> de <see cref="IEditable"/> référencés par cet élément.
        /// </summary>
        /// <returns>Le <see cref="IEnumerable{T}"/> de <see cref="IEditable"/> référencés.</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Adds no references of its own: the flag is a plain value, so only the base's
            // referenced items are exposed.
            foreach (var item in base.GetReferencedItems())
                yield return item;
        }

        /// <summary>
        /// Liste des types connus par cette action.
        /// </summary>
        /// <returns>Les types connus.</returns>
        [Base.Attributes.Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Hands DataContract serialization every type registered in the factory, so derived or
            // referenced objects can be resolved by type when loading.
            return Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region Equatable implementation

        /// <summary>
        /// Test l'égalité avec un autre <see cref="ReverseConstraintMacroAction"/>.
        /// </summary>
        /// <param name="other">L'autre <see cref="ReverseConstraintMacroAction"/> à tester.</param>
        /// <returns><value>true</value> si l'élement est égal; <value>false</value> sinon.</returns>
        public bool Equals(ReverseConstraintMacroAction other)
        {
            if (other == null)
            {
                return false;
            }

            // The flag is compared before the base state, so a mismatch returns early without the
            // base comparison.
            if (isReversed != other.isReversed)
                return false;

            return base.Equals(other);
        }

        #endregion Equatable implementation

        #region IKnownObject implementation

        /// <summary>
        /// Guid de cette classe.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("39666A07-0ACF-40F2-AFB3-8F08408A9ED5");

        /// <summary>
        /// Retourne l'identifiant (le Guid) du type(classe).
        /// </summary>
        /// <returns>Le Guid.</returns>
        public override Guid GetTypeIdentifier()
        {
            // This Guid identifies the type in saved data; changing it stops existing files from
            // mapping back to this class.
            return TypeIdentifier;
        }

        /// <summary>
        /// Retourne le delegate d'instanciation pour cet objet.
        /// </summary>
        /// <returns>Le délégate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () =>
            {
                return new ReverseConstraintMacroAction();
            };
        }

        /// <summary>
        /// Retourne le delegate d'instanciation avec <see cref="IReader"/> pour cet objet.
        /// </summary>
        /// <returns>Le délégate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) =>
            {
                return new ReverseConstraintMacroAction(reader);
            };
        }
        /// <summary>
        /// Retourne les types "connus" par cet objet - généralement son propre type mais peut également être les types de son parent, ...
        /// </summary>
        /// <returns>Les type connus.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] {
                                GetType()
                                };
        }

        /// <summary>
        /// Clonage de l'objet par retour d'un <see cref="Object"/> correctement typé.
        /// </summary>
        /// <returns>Un <see cref="Object"/> recopiant cet élément.</returns>
        public override object Clone()
        {
            return new ReverseConstraintMacroAction(this);
        }

        /// <summary>
        /// Recopie de l'objet par retour d'un <see cref="Object"/> correctement typé.
        /// </summary>
        /// <param name="inInfos">Les informations de recopie.</param>
        /// <returns>Un <see cref="Object"/> recopiant cet élément.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new ReverseConstraintMacroAction(this, inInfos);
        }

        /// <summary>
        /// Ecris l'objet via <see cref="IWriter"/> et retourne la taille "écrite".
        /// </summary>
        /// <param name="inWriter">Le writer.</param>
        /// <returns>La longueur écrite.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // Must mirror ReadRaw and the reader constructor: same key and position after the base
            // fields, or loading reads the wrong value.
            size += inWriter.WriteBool("IsReversed", IsReversed);
            return size;
        }

        /// <summary>
        /// Lis l'objet via <see cref="IReader"/>.
        /// </summary>
        /// <param name="inReader">Le reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Reads in the same order WriteRaw writes, after the base fields.
            isReversed = inReader.ReadBool("IsReversed");
        }

        #endregion IKnownObject implementation
    }
}
