/*
 * Colours an IColorable from IFC styling. The binder is asked for the IfcStyledItem parents of the
 * given id, and only those whose Item is this same object are kept. ApplyStyles walks style
 * assignments, then presentation styles, surface styles and shading elements. Each shading that
 * has a surface colour sets the colour, so the last one applied wins.
 */
using GalriVo.Base.Geometry;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Ifc.Extensions
{
    /// <summary>
    /// IfcUtilities providing general usefull methods.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Set color on GalriVo.Base.Geometry.IColorable from all IfcStyledItem matching inId that are related to it.
        /// </summary>
        /// <param name="inColorable"> inColorable to apply color on</param>
        /// <param name="inId"> id of the IfcStyledItem to search for</param>
        /// <param name="inBinder"> binder for express geometry</param>
        public static void SetColorFromStyledItem(this IColorable inColorable, int inId, IBinder inBinder)
        {
            foreach (IfcStyledItem<object> item in inBinder.GetParentItems<IfcStyledItem<object>>(inId))
            {
                // The comparison is made against the colorable itself, so a styled item pointing
                // at another object is skipped.
                if (item.Item == inColorable)
                {
                    // break ends the whole search at the first matching item with no styles, even
                    // if later parents would match.
                    if (item.IfcStyles == null)
                        break;
                    ApplyStyles(inColorable, item.IfcStyles);
                }
            }
        }

        /// <summary>
        /// Returns true when at least one colour was set. SetColorFromStyledItem does not use this
        /// result.
        /// </summary>
        private static bool ApplyStyles(IColorable inColorable, List<IfcStyleAssignment> inStyles)
        {
            bool hasNotDefaultColor = false;
            for (int i = 0; i < inStyles.Count; i++)
            {
                IfcStyleAssignment ifcStyleAssignment = inStyles[i];
                if (ifcStyleAssignment == null)
                    continue;
                foreach (IfcPresentationStyleSelect ifcPresentationStyleSelect in ifcStyleAssignment.PresentationStyles)
                {
                    if (ifcPresentationStyleSelect == null)
                        continue;
                    if (ifcPresentationStyleSelect is IfcSurfaceStyle surfaceStyle)
                    {
                        // Styles that only colour the negative side are skipped; POSITIVE and BOTH
                        // sides are applied.
                        if (surfaceStyle.Side == IfcSurfaceSide.NEGATIVE)
                            continue;
                        // A surface style without an element list contributes nothing.
                        if (surfaceStyle.Styles != null)
                        {
                            for (int j = 0; j < surfaceStyle.Styles.Count; j++)
                            {
                                IfcSurfaceStyleElementSelect styleElement = surfaceStyle.Styles[j];
                                if (styleElement == null)
                                    continue;
                                // Only shading elements give a colour; other surface style
                                // elements are passed over.
                                if (styleElement is IfcSurfaceStyleShading<Color> surfaceStyleShading)
                                {
                                    if (surfaceStyleShading.SurfaceColour != null)
                                    {
                                        Color color = new Color(surfaceStyleShading.SurfaceColour);
                                        // Alpha comes from the inverse of transparency. A
                                        // transparency of 0.25 gives 1 - 0.25 = 0.75, which
                                        // DoubleToByte converts. A missing transparency gives 255,
                                        // which is opaque.
                                        color.A = surfaceStyleShading.Transparency != null ? Color.DoubleToByte(1 - surfaceStyleShading.Transparency.Value) : (byte)255;
                                        // Each matching shading overwrites the colour set before
                                        // it.
                                        inColorable.SetColorRaw(color);
                                        hasNotDefaultColor = true;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            // Stays false when no style had a shading element with a surface colour, and the
            // colorable is left unchanged.
            return hasNotDefaultColor;
        }
    }
}
