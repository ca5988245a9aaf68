/*
 * Builds an AssemblyOccurrence from a 3DXML Instance3D entry. It copies the name. It turns the
 * relative matrix into a transformation between two frames. It adds the occurrence under the
 * assembly that aggregates it and points the occurrence at the assembly it instances. Only
 * visibility is copied from the general attributes.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry;
using GalriVo.Geometry.Assemblies;
using GalriVo.RW.Catia3dXml;
using GalriVo.RW.Catia3dXml.ItemMappers;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Catia3dXml.Mappers
{
    internal class Instance3DMapper : Instance3DBaseMapper<AssemblyOccurrence, AssembliesAssembly, IAssembly>
    {
        protected override void SetName(AssemblyOccurrence inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <summary>
        /// The matrix is stored as a transformation from the fixed frame Frame.OXYZ to a frame
        /// built at Point.P0 and then moved by that matrix.
        /// </summary>
        protected override void SetRelativeMatrix(AssemblyOccurrence inItem, Matrix4x4 inRelativeMatrix)
        {
            Frame tFrame = new Frame(Point.P0);
            tFrame.Transform(inRelativeMatrix);
            ItemDefinedTransformation transform = new ItemDefinedTransformation();
            transform.SetTransformItem1Raw(new BasicFrameRef(Frame.OXYZ));
            transform.SetTransformItem2Raw(new BasicFrameRef(tFrame));

            // A new one-element list is set, so a later call replaces the transformation list
            // instead of adding to it.
            inItem.SetTransfoListRaw(new List<IRelationshipTransformation>() { transform });
        }

        protected override void SetIsAggregatedBy(AssemblyOccurrence inItem, AssembliesAssembly inIsAggregatedBy)
        {
            inIsAggregatedBy.AddAssemblyRaw(inItem);
        }

        protected override void SetIsInstanceOf(AssemblyOccurrence inItem, IAssembly inIsInstanceOf)
        {
            // The referenced assembly is flagged as ghost each time an occurrence takes it as
            // source, before it becomes that source.
            inIsInstanceOf.SetIsGhostRaw(true);
            inItem.SetSourceRaw(inIsInstanceOf);
        }

        protected override void SetGeneralAttributesTyped(AssemblyOccurrence inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable)
        {
            inItem.SetIsVisibleRaw(inVisible);
        }
    }
}
