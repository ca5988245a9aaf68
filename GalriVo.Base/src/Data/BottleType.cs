using System.Runtime.Serialization;

using GalriVo.Core.Attributes;

using GalriVo.Base.Attributes;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="BottleType"/> enum represent a type of bottle, with a capacity.
  /// </summary>
  [DataContract]
  public enum BottleType
  {
    /// <summary>
    /// Mignonette bottle with a capacity of 5 cl.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Mignonette", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(0.05)]
    Mignonette = 0,
    /// <summary>
    /// Demi Bouteille bottle with a capacity of 37,5 cl.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_DemiBouteille", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(0.375)]
    DemiBouteille = 1,
    /// <summary>
    /// Fillette bottle with a capacity of 37,5 cl.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Fillette", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(0.375)]
    Fillette = 2,
    /// <summary>
    /// Pot bottle with a capacity of 46 cl.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Pot", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(0.460)]
    Pot = 3,
    /// <summary>
    /// Desiree bottle with a capacity of 50 cl.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Desiree", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(0.5)]
    Desiree = 4,
    /// <summary>
    /// Clavelin bottle with a capacity of 62 cl.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Clavelin", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(0.62)]
    Clavelin = 5,
    /// <summary>
    /// Bouteille bottle with a capacity of 75 cl.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Bouteille", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(0.75)]
    Bouteille = 6,
    /// <summary>
    /// Namuroise bottle with a capacity of 80 cl.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Namuroise", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(0.8)]
    Namuroise = 7,
    /// <summary>
    /// Grosse Panse bottle with a capacity of 1,28 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_GrossePanse", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(1.28)]
    GrossePanse = 8,
    /// <summary>
    /// Magnum bottle with a capacity of 1,5 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Magnum", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(1.5)]
    Magnum = 9,
    /// <summary>
    /// Jeroboam bottle with a capacity of 3 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Jeroboam", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(3.0)]
    Jeroboam = 10,
    /// <summary>
    /// Rehoboam bottle with a capacity of 4,5 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Rehoboam", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(4.5)]
    Rehoboam = 11,
    /// <summary>
    /// Mathusalem bottle with a capacity of 6 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Mathusalem", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(6.0)]
    Mathusalem = 12,
    /// <summary>
    /// Salmanazar bottle with a capacity of 9 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Salmanazar", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(9.0)]
    Salmanazar = 13,
    /// <summary>
    /// Dame Jeanne bottle with a capacity of 10 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_DameJeanne", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(10)]
    DameJeanne = 14,
    /// <summary>
    /// Balthazar bottle with a capacity of 12 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Balthazar", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(12)]
    Balthazar = 15,
    /// <summary>
    /// Nabuchodonosor bottle with a capacity of 15 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Nabuchodonosor", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(15)]
    Nabuchodonosor = 16,
    /// <summary>
    /// Salomon bottle with a capacity of 18 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Salomon", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(18)]
    Salomon = 17,
    /// <summary>
    /// Souverain bottle with a capacity of 26,25 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Souverain", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(26.25)]
    Souverain = 18,
    /// <summary>
    /// Primat bottle with a capacity of 27 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Primat", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(27)]
    Primat = 19,
    /// <summary>
    /// Melchizedec bottle with a capacity of 30 l.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("BottleType_Melchizedec", typeof(Properties.Resources))]
    [Resource("GalriVo.Base.Images.bottle", typeof(Properties.Resources))]
    [Capacity(30)]
    Melchizedec = 20,
  }
}
