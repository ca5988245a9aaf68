using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
  /// <summary>
  /// Bit flags that can be combined; SINGLE is 0, so it means no flag is set.
  /// </summary>
  [Flags]
  internal enum CT_ATTRIB_PROPERTIES_ENUM
  {
    CT_ATTRIB_PROP_SINGLE = 0,//         0           /**< Attribut single.*/
    CT_ATTRIB_PROP_MULTIPLE = 1, //             1  /**< Attribut multiple.*/
    CT_ATTRIB_PROP_SIZE_DEPENDANT = 2,     //     2  /**< Attribut dependant de la taille.*/
    CT_ATTRIB_PROP_POSITION_DEPENDANT = 4, //     4  /**< Attribut dependant de la position.*/
    CT_ATTRIB_PROP_ORIENTATION_DEPENDANT = 8,//  8  /**< Attribut dependant de l'orientation.*/
    /// <summary>
    /// Keeps an attribute when its value is null instead of removing it.
    /// </summary>
    CT_ATTRIB_PROP_DONOTDELETE_IF_NULL = 16, //   16 /**< Attribut non supprime quand la valeur est nulle.*/
  }
}
