/*
 * Holds one editable record made of text fields, two timestamps, a wine-type value and two integer
 * identifiers, and supports data-contract serialization, comparison, synchronization and cloning.
 * Each property setter hands the old value, the new value, a store-and-notify callback and the
 * property name to SetValue, so every change made through a property takes that one path and
 * raises OnPropertyChanged inside the callback. Equals tests the fields one by one, in declaration
 * order, before deferring to the base class. Equalise applies the same per-field tests to pull
 * differing values from another instance through the setters. Clone and the copy constructor copy
 * fields directly, without notifications, and the known-object members supply a fixed type
 * identifier and a factory for blank instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// The KnownType attribute names the static GetKnownType method below. The data contract
    /// serializer calls that method to learn which extra types it may meet while writing or reading
    /// this object.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class AocData : ObjectInEditable, IEquatable<AocData>
    {
        /// <summary>
        /// GetTypeIdentifier returns this value unchanged for every instance, so it identifies the
        /// class rather than any single object.
        /// </summary>
        static private readonly Guid TypeIdentifier = new Guid("8D713A2B-515C-4D6A-A635-C0F903F0DAAC");

        /// <summary>
        /// Backing fields for the properties below. Only the constructors write them directly;
        /// Equalise and outside callers go through the property setters.
        /// </summary>
        private string produit;
        private DateTime produitVersion;
        private string fiche;
        private DateTime maj;
        private string motsCles;
        private string statutFr;
        private string statutCe;
        private string appellation;
        private WineTypes wines;
        private string denomination;
        private string description;
        private string situation;
        private int situationIdGeo;
        private int situationIdZone;
        private string communes;
        private string carteSituation;
        private string carteMilieu;
        private string descriptionMilieu;
        private string modeProduction;
        private string modeElaboration;
        private string conditionnementEtiquetage;
        private string historique;
        private string liensAuTerroir;
        private string chiffresCles;
        private string preuveOrigine;
        private string exigencesNationales;
        private string organismeDefenseGestion;
        private string organismeControle;
        private string liens;
        private string siteInao;


        #region Public Properties


        /// <summary>
        /// With EmitDefaultValue false, the serializer leaves this member out when it is null, and
        /// a missing member reads back as null. A null value therefore round-trips without being
        /// written. The same holds for every other string property in this class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Produit
        {
            get { return produit; }
            set
            {
                // SetValue receives the current value, the proposed value, a callback that stores
                // the value and raises OnPropertyChanged, and the property name. The field changes
                // only if SetValue invokes the callback. A direct write to the field elsewhere
                // therefore skips both the notification and whatever SetValue does. Every property
                // in this class follows this shape.
                this.SetValue<string>(
                    produit, value
                    ,
                    v =>
                    {
                        produit = v;
                        OnPropertyChanged("Produit");
                    }, "Produit");
            }
        }

        /// <summary>
        /// Unlike the string members, this one has no EmitDefaultValue setting, so the timestamp is
        /// always written, even when it holds DateTime's default value. Maj below is treated the
        /// same way.
        /// </summary>
        [DataMember]
        public DateTime ProduitVersion
        {
            get { return produitVersion; }
            set
            {
                this.SetValue<DateTime>(
                    produitVersion, value
                    ,
                    v =>
                    {
                        produitVersion = v;
                        OnPropertyChanged("ProduitVersion");
                    }, "ProduitVersion");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Fiche
        {
            get { return fiche; }
            set
            {
                this.SetValue<string>(
                    fiche, value
                    ,
                    v =>
                    {
                        fiche = v;
                        OnPropertyChanged("Fiche");
                    }, "Fiche");
            }
        }

        [DataMember]
        public DateTime Maj
        {
            get { return maj; }
            set
            {
                this.SetValue<DateTime>(
                    maj, value
                    ,
                    v =>
                    {
                        maj = v;
                        OnPropertyChanged("Maj");
                    }, "Maj");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string MotsCles
        {
            get { return motsCles; }
            set
            {
                this.SetValue<string>(
                    motsCles, value
                    ,
                    v =>
                    {
                        motsCles = v;
                        OnPropertyChanged("MotsCles");
                    }, "MotsCles");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string StatutFr
        {
            get { return statutFr; }
            set
            {
                this.SetValue<string>(
                    statutFr, value
                    ,
                    v =>
                    {
                        statutFr = v;
                        OnPropertyChanged("StatutFr");
                    }, "StatutFr");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string StatutCe
        {
            get { return statutCe; }
            set
            {
                this.SetValue<string>(
                    statutCe, value
                    ,
                    v =>
                    {
                        statutCe = v;
                        OnPropertyChanged("StatutCe");
                    }, "StatutCe");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Appellation
        {
            get { return appellation; }
            set
            {
                this.SetValue<string>(
                    appellation, value
                    ,
                    v =>
                    {
                        appellation = v;
                        OnPropertyChanged("Appellation");
                    }, "Appellation");
            }
        }

        /// <summary>
        /// The serializer omits this member when the enum holds its underlying zero value.
        /// DefaultValue only records WineTypes.None for component-model tools and does not affect
        /// what is written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(WineTypes.None)]
        public WineTypes Wines
        {
            get { return wines; }
            set
            {
                this.SetValue<WineTypes>(
                    wines, value
                    ,
                    v =>
                    {
                        wines = v;
                        OnPropertyChanged("Wines");
                    }, "Wines");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Denomination
        {
            get { return denomination; }
            set
            {
                this.SetValue<string>(
                    denomination, value
                    ,
                    v =>
                    {
                        denomination = v;
                        OnPropertyChanged("Denomination");
                    }, "Denomination");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Description
        {
            get { return description; }
            set
            {
                this.SetValue<string>(
                    description, value
                    ,
                    v =>
                    {
                        description = v;
                        OnPropertyChanged("Description");
                    }, "Description");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Situation
        {
            get { return situation; }
            set
            {
                this.SetValue<string>(
                    situation, value
                    ,
                    v =>
                    {
                        situation = v;
                        OnPropertyChanged("Situation");
                    }, "Situation");
            }
        }

        /// <summary>
        /// EmitDefaultValue compares against the int default 0, not against the -1 given in
        /// DefaultValue. A stored 0 is therefore left out and reads back as 0, while -1 is written
        /// like any other number. The constructors start this field at 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(-1)]
        public int SituationIdGeo
        {
            get { return situationIdGeo; }
            set
            {
                this.SetValue<int>(
                    situationIdGeo, value
                    ,
                    v =>
                    {
                        situationIdGeo = v;
                        OnPropertyChanged("SituationIdGeo");
                    }, "SituationIdGeo");
            }
        }
        /// <summary>
        /// Follows the same serialization rule as SituationIdGeo: 0 is omitted and -1 is written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(-1)]
        public int SituationIdZone
        {
            get { return situationIdZone; }
            set
            {
                this.SetValue<int>(
                    situationIdZone, value
                    ,
                    v =>
                    {
                        situationIdZone = v;
                        OnPropertyChanged("SituationIdZone");
                    }, "SituationIdZone");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Communes
        {
            get { return communes; }
            set
            {
                this.SetValue<string>(
                    communes, value
                    ,
                    v =>
                    {
                        communes = v;
                        OnPropertyChanged("Communes");
                    }, "Communes");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string CarteSituation
        {
            get { return carteSituation; }
            set
            {
                this.SetValue<string>(
                    carteSituation, value
                    ,
                    v =>
                    {
                        carteSituation = v;
                        OnPropertyChanged("CarteSituation");
                    }, "CarteSituation");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string CarteMilieu
        {
            get { return carteMilieu; }
            set
            {
                this.SetValue<string>(
                    carteMilieu, value
                    ,
                    v =>
                    {
                        carteMilieu = v;
                        OnPropertyChanged("CarteMilieu");
                    }, "CarteMilieu");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string DescriptionMilieu
        {
            get { return descriptionMilieu; }
            set
            {
                this.SetValue<string>(
                    descriptionMilieu, value
                    ,
                    v =>
                    {
                        descriptionMilieu = v;
                        OnPropertyChanged("DescriptionMilieu");
                    }, "DescriptionMilieu");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string ModeProduction
        {
            get { return modeProduction; }
            set
            {
                this.SetValue<string>(
                    modeProduction, value
                    ,
                    v =>
                    {
                        modeProduction = v;
                        OnPropertyChanged("ModeProduction");
                    }, "ModeProduction");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string ModeElaboration
        {
            get { return modeElaboration; }
            set
            {
                this.SetValue<string>(
                    modeElaboration, value
                    ,
                    v =>
                    {
                        modeElaboration = v;
                        OnPropertyChanged("ModeElaboration");
                    }, "ModeElaboration");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string ConditionnementEtiquetage
        {
            get { return conditionnementEtiquetage; }
            set
            {
                this.SetValue<string>(
                    conditionnementEtiquetage, value
                    ,
                    v =>
                    {
                        conditionnementEtiquetage = v;
                        OnPropertyChanged("ConditionnementEtiquetage");
                    }, "ConditionnementEtiquetage");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Historique
        {
            get { return historique; }
            set
            {
                this.SetValue<string>(
                    historique, value
                    ,
                    v =>
                    {
                        historique = v;
                        OnPropertyChanged("Historique");
                    }, "Historique");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string LiensAuTerroir
        {
            get { return liensAuTerroir; }
            set
            {
                this.SetValue<string>(
                    liensAuTerroir, value
                    ,
                    v =>
                    {
                        liensAuTerroir = v;
                        OnPropertyChanged("LiensAuTerroir");
                    }, "LiensAuTerroir");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string ChiffresCles
        {
            get { return chiffresCles; }
            set
            {
                this.SetValue<string>(
                    chiffresCles, value
                    ,
                    v =>
                    {
                        chiffresCles = v;
                        OnPropertyChanged("ChiffresCles");
                    }, "ChiffresCles");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string PreuveOrigine
        {
            get { return preuveOrigine; }
            set
            {
                this.SetValue<string>(
                    preuveOrigine, value
                    ,
                    v =>
                    {
                        preuveOrigine = v;
                        OnPropertyChanged("PreuveOrigine");
                    }, "PreuveOrigine");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string ExigencesNationales
        {
            get { return exigencesNationales; }
            set
            {
                this.SetValue<string>(
                    exigencesNationales, value
                    ,
                    v =>
                    {
                        exigencesNationales = v;
                        OnPropertyChanged("ExigencesNationales");
                    }, "ExigencesNationales");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string OrganismeDefenseGestion
        {
            get { return organismeDefenseGestion; }
            set
            {
                this.SetValue<string>(
                    organismeDefenseGestion, value
                    ,
                    v =>
                    {
                        organismeDefenseGestion = v;
                        OnPropertyChanged("OrganismeDefenseGestion");
                    }, "OrganismeDefenseGestion");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string OrganismeControle
        {
            get { return organismeControle; }
            set
            {
                this.SetValue<string>(
                    organismeControle, value
                    ,
                    v =>
                    {
                        organismeControle = v;
                        OnPropertyChanged("OrganismeControle");
                    }, "OrganismeControle");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Liens
        {
            get { return liens; }
            set
            {
                this.SetValue<string>(
                    liens, value
                    ,
                    v =>
                    {
                        liens = v;
                        OnPropertyChanged("Liens");
                    }, "Liens");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string SiteInao
        {
            get { return siteInao; }
            set
            {
                this.SetValue<string>(
                    siteInao, value
                    ,
                    v =>
                    {
                        siteInao = v;
                        OnPropertyChanged("SiteInao");
                    }, "SiteInao");
            }
        }

        #endregion

        /// <summary>
        /// The data contract serializer does not run constructors when it reads an object. A
        /// deserialized instance therefore never gets these starting values, and any omitted member
        /// keeps its CLR default: null, 0 or DateTime's default.
        /// </summary>
        public AocData()
        {
            produit = null;
            // Both timestamps start at the current UTC time. Two instances created a moment apart
            // therefore start with different values, and they compare equal only if EqualsWithTol
            // accepts the gap.
            produitVersion = DateTime.UtcNow;
            fiche = null;
            maj = DateTime.UtcNow;
            motsCles = null;
            statutFr = null;
            statutCe = null;
            appellation = null;
            wines = WineTypes.None;
            denomination = null;
            description = null;
            situation = null;
            // The identifiers start at 0, not at the -1 named by DefaultValue on their properties.
            situationIdGeo = 0;
            situationIdZone = 0;
            communes = null;
            carteSituation = null;
            carteMilieu = null;
            descriptionMilieu = null;
            modeProduction = null;
            modeElaboration = null;
            conditionnementEtiquetage = null;
            historique = null;
            liensAuTerroir = null;
            chiffresCles = null;
            preuveOrigine = null;
            exigencesNationales = null;
            organismeDefenseGestion = null;
            organismeControle = null;
            liens = null;
            siteInao = null;
        }

        /// <summary>
        /// Passes the owning editable to the base constructor and otherwise gives the same starting
        /// values as the parameterless constructor, including fresh UTC timestamps.
        /// </summary>
        public AocData(IEditable inEditable)
            : base(inEditable)
        {
            produit = null;
            produitVersion = DateTime.UtcNow;
            fiche = null;
            maj = DateTime.UtcNow;
            motsCles = null;
            statutFr = null;
            statutCe = null;
            appellation = null;
            wines = WineTypes.None;
            denomination = null;
            description = null;
            situation = null;
            situationIdGeo = 0;
            situationIdZone = 0;
            communes = null;
            carteSituation = null;
            carteMilieu = null;
            descriptionMilieu = null;
            modeProduction = null;
            modeElaboration = null;
            conditionnementEtiquetage = null;
            historique = null;
            liensAuTerroir = null;
            chiffresCles = null;
            preuveOrigine = null;
            exigencesNationales = null;
            organismeDefenseGestion = null;
            organismeControle = null;
            liens = null;
            siteInao = null;
        }

        /// <summary>
        /// Copies every field straight from the source, bypassing the setters, so no SetValue call
        /// or change notification happens. The timestamps are copied, not reset to now. The base
        /// constructor copies the base state. inAocData must not be null, because its fields are
        /// read directly.
        /// </summary>
        public AocData(AocData inAocData)
            : base(inAocData)
        {
            produit = inAocData.produit;
            produitVersion = inAocData.produitVersion;
            fiche = inAocData.fiche;
            maj = inAocData.maj;
            motsCles = inAocData.motsCles;
            statutFr = inAocData.statutFr;
            statutCe = inAocData.statutCe;
            appellation = inAocData.appellation;
            wines = inAocData.wines;
            denomination = inAocData.denomination;
            description = inAocData.description;
            situation = inAocData.situation;
            situationIdGeo = inAocData.situationIdGeo;
            situationIdZone = inAocData.situationIdZone;
            communes = inAocData.communes;
            carteSituation = inAocData.carteSituation;
            carteMilieu = inAocData.carteMilieu;
            descriptionMilieu = inAocData.descriptionMilieu;
            modeProduction = inAocData.modeProduction;
            modeElaboration = inAocData.modeElaboration;
            conditionnementEtiquetage = inAocData.conditionnementEtiquetage;
            historique = inAocData.historique;
            liensAuTerroir = inAocData.liensAuTerroir;
            chiffresCles = inAocData.chiffresCles;
            preuveOrigine = inAocData.preuveOrigine;
            exigencesNationales = inAocData.exigencesNationales;
            organismeDefenseGestion = inAocData.organismeDefenseGestion;
            organismeControle = inAocData.organismeControle;
            liens = inAocData.liens;
            siteInao = inAocData.siteInao;
        }

        /// <summary>
        /// Returns the appellation alone, so the result is null while that field is unset.
        /// </summary>
        public override string ToString()
        {
            return appellation;
        }

        /// <summary>
        /// The as-cast yields null for null or for any other type, and Equals(AocData) returns
        /// false for null.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as AocData);
        }

        /// <summary>
        /// The hash comes from object identity and reads no fields. It therefore stays the same
        /// while the properties are edited, and a clone gets its own hash.
        /// </summary>
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// No code calls this directly; the serializer reaches it through the KnownType attribute.
        /// It reads ApplicationContext.Current and its KnownObjectFactory when called, so both must
        /// be set before any serialization or deserialization of this type.
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IEquatable<AocData> Members

        /// <summary>
        /// Stops at the first field that differs, so the cost depends on how early a mismatch
        /// appears. For example, two records that differ only in Communes pass fifteen checks and
        /// return false at the communes test.
        /// </summary>
        public bool Equals(AocData other)
        {
            if (other == null)
                return false;

            // String fields are compared with the current thread's culture, so the outcome can
            // change with that culture. Two nulls are equal, but null and an empty string are not.
            if (!string.Equals(produit, other.produit, StringComparison.CurrentCulture))
                return false;
            // Timestamps go through EqualsWithTol instead of ==, so values within its tolerance
            // count as equal. The enum and the two identifiers must match exactly.
            if (!produitVersion.EqualsWithTol(other.produitVersion))
                return false;
            if (!string.Equals(fiche, other.fiche, StringComparison.CurrentCulture))
                return false;
            if (!maj.EqualsWithTol(other.maj))
                return false;
            if (!string.Equals(motsCles, other.motsCles, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(statutFr, other.statutFr, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(statutCe, other.statutCe, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(appellation, other.appellation, StringComparison.CurrentCulture))
                return false;
            if (wines != other.wines)
                return false;
            if (!string.Equals(denomination, other.denomination, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(description, other.description, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(situation, other.situation, StringComparison.CurrentCulture))
                return false;
            if (situationIdGeo != other.situationIdGeo)
                return false;
            if (situationIdZone != other.situationIdZone)
                return false;
            if (!string.Equals(communes, other.communes, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(carteSituation, other.carteSituation, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(carteMilieu, other.carteMilieu, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(descriptionMilieu, other.descriptionMilieu, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(modeProduction, other.modeProduction, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(modeElaboration, other.modeElaboration, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(conditionnementEtiquetage, other.conditionnementEtiquetage, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(historique, other.historique, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(liensAuTerroir, other.liensAuTerroir, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(chiffresCles, other.chiffresCles, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(preuveOrigine, other.preuveOrigine, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(exigencesNationales, other.exigencesNationales, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(organismeDefenseGestion, other.organismeDefenseGestion, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(organismeControle, other.organismeControle, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(liens, other.liens, StringComparison.CurrentCulture))
                return false;
            if (!string.Equals(siteInao, other.siteInao, StringComparison.CurrentCulture))
                return false;

            // Reached only when every field declared here matches; the base class then rules on
            // its own state.
            return base.Equals(other);
        }

        #endregion

        /// <summary>
        /// Brings this instance in line with another AocData and reports whether anything changed.
        /// Returning false covers both "already equal" and "not an AocData at all", and nothing is
        /// modified in either case. Only the fields declared in this class are compared and copied.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            AocData other = inOther as AocData;
            if (other == null)
                return false;

            // Every field is checked even after a difference is found, so all differing fields are
            // copied in one pass, in declaration order. For example, if only SituationIdGeo
            // differs (0 here, 12 there), the SituationIdGeo setter is called with 12, differ
            // becomes true, and the method returns true. A second call then returns false.
            bool differ = false;
            if (!string.Equals(produit, other.produit, StringComparison.CurrentCulture))
            {
                // Assigns through the property rather than the field, so SetValue and the change
                // notification run once for each field that actually differs.
                this.Produit = other.produit;
                differ = true;
            }
            // A timestamp within EqualsWithTol's tolerance is not copied, so this instance keeps
            // its own slightly different value and no notification is raised for it.
            if (!produitVersion.EqualsWithTol(other.produitVersion))
            {
                this.ProduitVersion = other.produitVersion;
                differ = true;
            }
            if (!string.Equals(fiche, other.fiche, StringComparison.CurrentCulture))
            {
                this.Fiche = other.fiche;
                differ = true;
            }
            if (!maj.EqualsWithTol(other.maj))
            {
                this.Maj = other.maj;
                differ = true;
            }
            if (!string.Equals(motsCles, other.motsCles, StringComparison.CurrentCulture))
            {
                this.MotsCles = other.motsCles;
                differ = true;
            }
            if (!string.Equals(statutFr, other.statutFr, StringComparison.CurrentCulture))
            {
                this.StatutFr = other.statutFr;
                differ = true;
            }
            if (!string.Equals(statutCe, other.statutCe, StringComparison.CurrentCulture))
            {
                this.StatutCe = other.statutCe;
                differ = true;
            }
            if (!string.Equals(appellation, other.appellation, StringComparison.CurrentCulture))
            {
                this.Appellation = other.appellation;
                differ = true;
            }
            // The enum and the integer identifiers use plain inequality, so any difference at all
            // is copied.
            if (wines != other.wines)
            {
                this.Wines = other.wines;
                differ = true;
            }
            if (!string.Equals(denomination, other.denomination, StringComparison.CurrentCulture))
            {
                this.Denomination = other.denomination;
                differ = true;
            }
            if (!string.Equals(description, other.description, StringComparison.CurrentCulture))
            {
                this.Description = other.description;
                differ = true;
            }
            if (!string.Equals(situation, other.situation, StringComparison.CurrentCulture))
            {
                this.Situation = other.situation;
                differ = true;
            }
            if (situationIdGeo != other.situationIdGeo)
            {
                this.SituationIdGeo = other.situationIdGeo;
                differ = true;
            }
            if (situationIdZone != other.situationIdZone)
            {
                this.SituationIdZone = other.situationIdZone;
                differ = true;
            }
            if (!string.Equals(communes, other.communes, StringComparison.CurrentCulture))
            {
                this.Communes = other.communes;
                differ = true;
            }
            if (!string.Equals(carteSituation, other.carteSituation, StringComparison.CurrentCulture))
            {
                this.CarteSituation = other.carteSituation;
                differ = true;
            }
            if (!string.Equals(carteMilieu, other.carteMilieu, StringComparison.CurrentCulture))
            {
                this.CarteMilieu = other.carteMilieu;
                differ = true;
            }
            if (!string.Equals(descriptionMilieu, other.descriptionMilieu, StringComparison.CurrentCulture))
            {
                this.DescriptionMilieu = other.descriptionMilieu;
                differ = true;
            }
            if (!string.Equals(modeProduction, other.modeProduction, StringComparison.CurrentCulture))
            {
                this.ModeProduction = other.modeProduction;
                differ = true;
            }
            if (!string.Equals(modeElaboration, other.modeElaboration, StringComparison.CurrentCulture))
            {
                this.ModeElaboration = other.modeElaboration;
                differ = true;
            }
            if (!string.Equals(conditionnementEtiquetage, other.conditionnementEtiquetage, StringComparison.CurrentCulture))
            {
                this.ConditionnementEtiquetage = other.conditionnementEtiquetage;
                differ = true;
            }
            if (!string.Equals(historique, other.historique, StringComparison.CurrentCulture))
            {
                this.Historique = other.historique;
                differ = true;
            }
            if (!string.Equals(liensAuTerroir, other.liensAuTerroir, StringComparison.CurrentCulture))
            {
                this.LiensAuTerroir = other.liensAuTerroir;
                differ = true;
            }
            if (!string.Equals(chiffresCles, other.chiffresCles, StringComparison.CurrentCulture))
            {
                this.ChiffresCles = other.chiffresCles;
                differ = true;
            }
            if (!string.Equals(preuveOrigine, other.preuveOrigine, StringComparison.CurrentCulture))
            {
                this.PreuveOrigine = other.preuveOrigine;
                differ = true;
            }
            if (!string.Equals(exigencesNationales, other.exigencesNationales, StringComparison.CurrentCulture))
            {
                this.ExigencesNationales = other.exigencesNationales;
                differ = true;
            }
            if (!string.Equals(organismeDefenseGestion, other.organismeDefenseGestion, StringComparison.CurrentCulture))
            {
                this.OrganismeDefenseGestion = other.organismeDefenseGestion;
                differ = true;
            }
            if (!string.Equals(organismeControle, other.organismeControle, StringComparison.CurrentCulture))
            {
                this.OrganismeControle = other.organismeControle;
                differ = true;
            }
            if (!string.Equals(liens, other.liens, StringComparison.CurrentCulture))
            {
                this.Liens = other.liens;
                differ = true;
            }
            if (!string.Equals(siteInao, other.siteInao, StringComparison.CurrentCulture))
            {
                this.SiteInao = other.siteInao;
                differ = true;
            }

            // True exactly when at least one setter was called during this pass.
            return differ;
        }

        #region IKnownObject Members

        /// <summary>
        /// Gives the class-wide identifier. All instances return the same Guid.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// The factory builds a blank instance with the parameterless constructor, so its
        /// timestamps are taken when the delegate is invoked, not when the delegate is obtained.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new AocData();
        }

        /// <summary>
        /// Lists only this class, whereas GetKnownType hands the serializer every type the
        /// known-object factory returns.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(AocData) };
        }

        #endregion


        #region ICloneable Members

        /// <summary>
        /// Delegates to the copy constructor, so the clone holds the same field values and
        /// timestamps but raises no notifications while it is built.
        /// </summary>
        public override object Clone()
        {
            return new AocData(this);
        }

        #endregion
    }
}
