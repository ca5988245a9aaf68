/*
 * Holds a static descriptor of an external 3D file-format kit (name, description, website and
 * license text) and registers it with the current application context, which only happens once
 * InitializeContext is called; the field is initialized before that method can read it.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.RW.CoreTech.Readers;

namespace GalriVo.RW.CoreTech.Extensions
{
  public static class ApplicationContextExtensions
  {
    public static void InitializeContext()
    {
      ApplicationContext.Current.AddExternalComponent(CoreTechnologie_3D_Kernel_IO);
    }

    public static readonly ExternalComponentData CoreTechnologie_3D_Kernel_IO = new()
    {
      Name = "Core Technologie 3D_Kernel_IO",
      Description = "3D_Kernel_IO Software Development Kit (SDK) is an easy and fast way for software companies to embed Interfaces of 24 different CAD native and standard formats in their system.",
      Website = "https://coretechnologie.com/products/3d-kernel-io/",
      License = "The License\n\rCopyright (c) CT CoreTechnologie Group 2025"
    };
  }
}
