/*
 * Extension helpers used while reading STEP data into GalriVo objects.
 * ConnectRepresentationsWithoutTransformation links the assemblies of two shape representations
 * joined without a transformation, under a shared lock, and records the receiving assembly in the
 * file's items. SetColorFromStyledItem looks up the styled items that reference a colourable
 * object and lets ApplyStyles walk their nested presentation styles to find a surface colour and a
 * transparency. Overriding styled items are searched first, and plain styled items are searched
 * only when none of the overriding ones yields a colour.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.Geometry.Assemblies;
using GalriVo.Base.Geometry;

namespace GalriVo.RW.Geometry.Step.Extensions;

/// <summary>
/// Classe d'extension pour les éléments STEP.
/// </summary>
public static class Utilities
{
    #region Classe statique

    /// <summary>
    /// Static lock shared by every call of ConnectRepresentationsWithoutTransformation, so this
    /// method never changes assemblies from two threads at once.
    /// </summary>
    private static readonly object ThreadLock = new object();

    #endregion Classe statique

    #region Extensions ShapeRepresentation

    /// <summary>
    /// Connecte les représentations de forme dans le cadre d'une relation n'ayant pas de transformation.
    /// </summary>
    /// <param name="inItem">Relation de représentation.</param>
    /// <param name="inFile">Fichier de mapping.</param>
    public static void ConnectRepresentationsWithoutTransformation(this IRepresentationRelationship inItem, ExpressFile inFile)
    {
        // Relationships that carry a transformation are skipped entirely.
        if (inItem.HaveTransformation())
            return;
        // The lookups and the AddAssemblyRaw and Items.Add calls all run inside the lock, so
        // concurrent relationships cannot interleave their changes.
        lock (ThreadLock)
        {
            ShapeRepresentation sr1 = inItem.GetRep1<ShapeRepresentation>();
            ShapeRepresentation sr2 = inItem.GetRep2<ShapeRepresentation>();
            AssembliesAssembly? @base = sr1?.AssembliesAssembly;

            // First case: the second representation has a source assembly, which is added under
            // the first one's AssembliesAssembly. If the first has none, the method ends without
            // trying the other cases.
            if (sr2 != null && sr2.TryGetSourceAssembly(out IAssembly _sourceAssembly1))
            {
                if (@base == null)
                    return;
                @base.AddAssemblyRaw(_sourceAssembly1);
                // The receiving assembly, not the one added to it, is what gets recorded in the
                // file items.
                inFile.Items.Add(@base);
                return;
            }
            // Second case, the reverse of the first: the first representation's source assembly is
            // added under the second one's AssembliesAssembly.
            if (sr1 != null && sr2 != null && sr1.TryGetSourceAssembly(out IAssembly _sourceAssembly2))
            {
                @base = sr2.AssembliesAssembly;
                @base.AddAssemblyRaw(_sourceAssembly2);
                inFile.Items.Add(@base);
                return;
            }
            // Last case: both sides have assemblies and the second one holds at least one child,
            // so the whole second assembly is nested under the first. An empty second assembly is
            // not linked.
            if (@base != null && sr2 != null && sr2.TryGetAssembly(out AssembliesAssembly inAssembly) && 
                inAssembly != null && inAssembly.AssembliesCount > 0)
            {
                @base.AddAssemblyRaw(inAssembly);
                inFile.Items.Add(@base);
            }
        }
    }
    #endregion Extensions ShapeRepresentation

    #region Extensions ColorRGB - ICliquable

    /// <summary>
    /// Extensions couleur - suface.
    /// </summary>
    /// <param name="inColorable">Actor RenderingHybridShape.</param>
    /// <param name="inId">Id de step.</param>
    /// <param name="inBinder">Mapper Geometry.</param>
    public static void SetColorFromStyledItem(this IColorable inColorable, int inId, IBinder inBinder) 
    {
        // Becomes true once an overriding styled item has applied a colour, and it then stops the
        // lookup of plain styled items.
        bool addOrigin = false;
        
        // Items returned by GetParentItems for inId are checked, and only those whose Item is this
        // very object, compared by reference, apply their styles.
        foreach (OverRidingStyledItem<object, PresentationStyleAssignment> item in inBinder.GetParentItems<OverRidingStyledItem<object, PresentationStyleAssignment>>(inId))
        {
                if (item.Item == inColorable)
                {
                    // A matching item without styles ends the whole loop, so later overriding
                    // items are not examined.
                    if (item.Styles == null)
                        break;
                    addOrigin |= ApplyStyles(inColorable, item.Styles);
                }
        }
                
        // An overriding colour takes precedence, because the plain styled items below would
        // otherwise overwrite it.
        if (addOrigin)
            return;

        // Without an overriding colour, plain styled items are applied the same way, and their
        // result is ignored since nothing follows.
        foreach (StyledItem<object, PresentationStyleAssignment> item in inBinder.GetParentItems<StyledItem<object, PresentationStyleAssignment>>(inId))
        {
            if (item.Item == inColorable)
            {
                if (item.Styles == null)
                    break;
                ApplyStyles(inColorable, item.Styles);
            }
        }
    }
        
    /// <summary>
    /// Walks through the assignments, their style selects, the surface side styles and their
    /// elements. It keeps the last fill colour or surface rendering colour it sees and the last
    /// transparency. It returns true only when a colour was found and applied; a transparency alone
    /// changes nothing.
    /// </summary>
    private static bool ApplyStyles(IColorable inColorable, List<PresentationStyleAssignment> inStyles) 
    {
        Color? color = null;
        double? transparency = default;

        for (int i = 0; i < inStyles.Count; i++)
        {
            PresentationStyleAssignment item = inStyles[i];
            if (item != null && item.Styles != null)
            {
                for (int j = 0; j < item.Styles.Count; j++)
                {
                    PresentationStyleSelect sel = item.Styles[j];
                    if (sel != null)
                    {
                        SurfaceStyleUsage? cur = sel as SurfaceStyleUsage;
                        // Only surface styles for the positive side or for both sides count;
                        // styles bound to the negative side are skipped.
                        if (cur != null && cur.Side != SurfaceSide.Negative && cur.Style != null)
                        {
                            SurfaceSideStyle? curStyle = cur.Style as SurfaceSideStyle;
                            if (curStyle != null && curStyle.Styles != null)
                            {
                                for (int k = 0; k < curStyle.Styles.Count; k++)
                                {
                                    SurfaceStyleElementSelect? curElem = curStyle.Styles[k];
                                    if (curElem != null)
                                    {
                                        SurfaceStyleFillArea? fa = curElem as SurfaceStyleFillArea;
                                        if (fa != null)
                                        {
                                            // A fill area without fill styles moves on to the next
                                            // element.
                                            if (fa.FillArea == null || fa.FillArea.FillStyles == null)
                                                continue;
                                            for (int l = 0; l < fa.FillArea.FillStyles.Count; l++)
                                            {
                                                FillStyleSelect? curFillSel = fa.FillArea.FillStyles[l];
                                                if (curFillSel != null)
                                                {
                                                    FillAreaStyleColour? curCol = curFillSel as FillAreaStyleColour;
                                                    if (curCol != null)
                                                    {
                                                        IColour? curRGB = curCol.FillColour;
                                                        // A colour without a value leaves any earlier colour
                                                        // in place, while each valid one replaces it, so the
                                                        // last valid colour wins.
                                                        if (curRGB != null && curRGB.HasColourValue())
                                                            color = new Color(curRGB.GetRed(), curRGB.GetGreen(), curRGB.GetBlue());
                                                    } 
                                                } 
                                            }
                                        }
                                        SurfaceStyleRendering? rendering = curElem as SurfaceStyleRendering;
                                        if (rendering != null)
                                        {
                                            IColour? curRGB = rendering.SurfaceColour;
                                            if (curRGB != null && curRGB.HasColourValue())
                                                color = new Color(curRGB.GetRed(), curRGB.GetGreen(), curRGB.GetBlue());
                                            // Rendering styles with properties may also carry a
                                            // transparency, taken from their
                                            // SurfaceStyleTransparent entries.
                                            SurfaceStyleRenderingWithProperties? withProp = rendering as SurfaceStyleRenderingWithProperties;
                                            if (withProp != null && withProp.Properties != null)
                                            {
                                                for (int l = 0; l < withProp.Properties.Count; l++)
                                                {
                                                    RenderingPropertiesSelect? curPropSel = withProp.Properties[l];
                                                    if (curPropSel != null)
                                                    {
                                                        SurfaceStyleTransparent? curTrans = curPropSel as SurfaceStyleTransparent;
                                                        if (curTrans != null)
                                                            transparency = curTrans.Transparency;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        } 
                    } 
                }
            }
        }

        bool modified = false;

        if (color != null)
        {
            if (transparency.HasValue)
                color.A = Color.DoubleToByte(1 - transparency.Value);
            inColorable.SetColorRaw(color);
            modified = true;
        }

        return modified;
    }

    #endregion Extensions ColorRGB - ICliquable
}
