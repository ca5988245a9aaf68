/*
 * Logo placed on faces of an assembly, plus the two alignment enums used to anchor it. The logo
 * keeps face references, a 2D position, size and angle, texture metallic and smoothness values,
 * and an aspect ratio that can be preserved or recomputed; alignment-based calls such as
 * SetPosition and GetFrame each take one vertical and one horizontal alignment, and texture scale
 * and offset can be computed for a shape or set on it.
 */
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using System;
using System.Collections.Generic;
using GalriVo.Geometry.Providers;
using GalriVo.Base.Macros;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Shapes;
using GalriVo.Base.Parameters;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using GalriVo.Geometry.Parameters;
using GalriVo.Base.RW.Serializers;
using System.Runtime.Serialization;
using GalriVo.Geometry.Textures;
using GalriVo.Geometry.Macros;
using GalriVo.Base.Documents;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.Representations;
using GalriVo.Base.Types;
using GalriVo.Geometry;

namespace GalriVo.Geometry.Logos
{
    public interface ILogo : IAssembly
    {
        List<IFaceProviderReference> FaceReferences { get; set; }
        Single TextureMetallic { get; set; }
        Single TextureSmoothness { get; set; }
        Vector2D Position { get; set; }
        Vector2D Size { get; set; }
        Single Angle { get; set; }
        void SetAngle(Single inValue, Boolean inManageUndoRedo);
        void SetAngleRaw(Single inValue);
        Boolean PreserveAspect { get; set; }
        Double Ratio { get; set; }
        Boolean FaceIsReversed { get; }

        /// <summary>
        /// Takes the vertical alignment before the horizontal one, the opposite order to GetFrame;
        /// the two enum types differ, so a swapped call does not compile.
        /// </summary>
        void SetPosition(LogoVerticalAlignment inVerticalAlignment, LogoHorizontalAlignment inHorizontalAlignment, Boolean inSignificant);
        void ExpandWidth();
        void ExpandHeight();
        void ComputeRatio();
        void UpdateTexture();
        /// <summary>
        /// Returns Frame?, so a call can yield no frame; the overload below takes no alignment.
        /// </summary>
        Frame? GetFrame(LogoHorizontalAlignment inHorizontalAlignment, LogoVerticalAlignment inVerticalAlignment);
        Frame? GetFrame();
        /// <summary>
        /// Reports success through its Boolean and hands back scale, offset and pivot as VectorF2D,
        /// the same type IMaterial uses for its texture placement.
        /// </summary>
        Boolean ComputeTextureScaleAndOffset(IShape inShape, out VectorF2D outScale, out VectorF2D outOffset, out VectorF2D outPivot);
        Boolean SetTextureScaleAndOffset(IShape inShape, Boolean inManageUndoRedo);
    }

    /// <summary>
    /// Byte-sized and serialized through the data contract by member name, so renaming a member
    /// changes stored data; each value also names an image resource and a description key.
    /// </summary>
    [DataContract]
    public enum LogoVerticalAlignment : byte
    {
        [Base.Attributes.Resource("GalriVo.Base.Images.vertical.alignment.top", typeof(Base.Properties.Resources))]
        [LocalisableDescription("VerticalAlignment_Top", typeof(Base.Properties.Resources))]
        [EnumMember]
        Top = 0,

        [Base.Attributes.Resource("GalriVo.Base.Images.vertical.alignment.center", typeof(Base.Properties.Resources))]
        [LocalisableDescription("VerticalAlignment_Center", typeof(Base.Properties.Resources))]
        [EnumMember]
        Center = 1,

        [Base.Attributes.Resource("GalriVo.Base.Images.vertical.alignment.bottom", typeof(Base.Properties.Resources))]
        [LocalisableDescription("VerticalAlignment_Bottom", typeof(Base.Properties.Resources))]
        [EnumMember]
        Bottom = 2,
    }

    /// <summary>
    /// Same layout as the vertical enum: Left, Center and Right are 0, 1 and 2.
    /// </summary>
    [DataContract]
    public enum LogoHorizontalAlignment : byte
    {
        [Base.Attributes.Resource("GalriVo.Base.Images.horizontal.alignment.left", typeof(Base.Properties.Resources))]
        [LocalisableDescription("HorizontalAlignment_Left", typeof(Base.Properties.Resources))]
        [EnumMember]
        Left = 0,

        [Base.Attributes.Resource("GalriVo.Base.Images.horizontal.alignment.center", typeof(Base.Properties.Resources))]
        [LocalisableDescription("HorizontalAlignment_Center", typeof(Base.Properties.Resources))]
        [EnumMember]
        Center = 1,

        [Base.Attributes.Resource("GalriVo.Base.Images.horizontal.alignment.right", typeof(Base.Properties.Resources))]
        [LocalisableDescription("HorizontalAlignment_Right", typeof(Base.Properties.Resources))]
        [EnumMember]
        Right = 2,
    }
}
