using GalriVo.Base.Geometry.Meshes;
using GalriVo.Core.Types;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Writers;
using System;
using System.Threading;

namespace GalriVo.Geometry.Meshes.Makers
{
   /// <summary>
   /// Builds triangulated meshes from geometry and writes them through an IMeshFWriter.
   /// </summary>
   public interface IMeshMaker
   {
      bool IsTolerancesManaged { get; }

      /// <summary>
      /// Le mesh est créé aux deux cotés. Cela signifie que les coordonnées sont améliorés/dupliqués.
      /// 
      /// Les coordonnées ne sont pas plus ameliorées/dupliquée automatiquement.
      /// Il faut placer l'indice à <see cref="IReadableMeshBase.FacesTwoSidesLimitIndex"/>.
      /// </summary>
      bool TwoSides { get; set; }

      MeshBrowser[] GetBrowsers();

      /// <summary>
      /// Honours the cancellation token and reports progress; returns false when tessellation does
      /// not complete.
      /// </summary>
      bool Tesselate( IMeshFWriter inWriter, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress );
   }
}
