using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriVo.Geometry.Meshes.Browsers {

    /// <summary>
    /// La classe <see cref="MeshBrowser"/> décrit une structure de navigation dans un maillage de type <see cref="IMesh"/>.
    /// Elle offre un ensemble de fonctionnalités basiques permettant de relier les trianles à une face donnée.
    /// </summary>
    public sealed class MeshBrowser : IWritable, IKnownObject, IReadable {

        /// <summary>
        /// Recherche une face à l'aide d'un identifiant de triangle
        /// </summary>
        private Dictionary<int, int> faceIndexByTriangleIndex;

        /// <summary>
        /// Identifie l'ensemble des triangles associés à une face
        /// </summary>
        private Dictionary<int, int[]> triangleIndicesByFaceIndex;

        /// <summary>
        /// Guid de <see cref="MeshBrowser"/>
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("E333044C-1379-404E-B2CF-C5E728C10E90");

        /// <summary>
        /// Construit une nouvelle instance de <see cref="MeshBrowser"/>
        /// </summary>
        public MeshBrowser() {
            faceIndexByTriangleIndex = new Dictionary<int, int>();
            triangleIndicesByFaceIndex = new Dictionary<int, int[]>();
        }

        private MeshBrowser(IReader inReader) {
            int count = inReader.ReadInt("Count");
            faceIndexByTriangleIndex = new Dictionary<int, int>(count);
            count = inReader.ReadInt("Count");
            triangleIndicesByFaceIndex = new Dictionary<int, int[]>(count);
            for (int i = 0; i < count; i++) {
                int key = inReader.ReadInt("Key");
                int[] value = inReader.ReadIntArray("Value");
                triangleIndicesByFaceIndex.Add(key, value);
                if (value != null) {
                    for (int j = 0; j < value.Length; j++) {
                        faceIndexByTriangleIndex.Add(value[j], key);
                    }
                }
            }
        }

        /// <summary>
        /// Ajouter les indices des triangles liés à une face donnée.
        /// </summary>
        public void AddTriangles(int inFaceIndex, int[] inTriangleIndixes) {
            for (int i = 0; i < inTriangleIndixes.Length; i++) {
                faceIndexByTriangleIndex.Add(inTriangleIndixes[i], inFaceIndex);
            }
            triangleIndicesByFaceIndex.Add(inFaceIndex, inTriangleIndixes);
        }

        /// <summary>
        /// Ajouter d'un triangle lié à une faceindice donnée.
        /// </summary>
        public void AddTriangle(int inFaceIndex, int inTriangleIndix) {
            if (!faceIndexByTriangleIndex.ContainsKey(inTriangleIndix)) {
                faceIndexByTriangleIndex.Add(inTriangleIndix, inFaceIndex);
            }
            if (triangleIndicesByFaceIndex.TryGetValue(inFaceIndex, out int[] triangleIndices)) {
                if (triangleIndices.Contains(inTriangleIndix)) return;
            }
            if (triangleIndices == null) {
                triangleIndices = new int[1] { inTriangleIndix };
                triangleIndicesByFaceIndex.Add(inFaceIndex, triangleIndices);
            }
            else {
                int[] newTriangles = new int[triangleIndices.Length + 1];
                triangleIndices.CopyTo(newTriangles, 0);
                newTriangles[newTriangles.Length - 1] = inTriangleIndix;
                triangleIndicesByFaceIndex[inFaceIndex] = newTriangles;
            }
        }

        /// <summary>
        /// Renvoie l'indice de la face associée à l'indice du triangle passé en paramètrre.
        /// </summary>
        public bool TryGetFaceIndex(int inTriangleIndex, out int outFaceIndex) {
            return faceIndexByTriangleIndex.TryGetValue(inTriangleIndex, out outFaceIndex);
        }

        /// <summary>
        /// Renvoie le tableau des indices des triangles associés à la face correspondant à l'indice du triangle passé en paramètrre.
        /// </summary>
        public bool TryGetFaceTrianglesIndices(int inTriangleIndex, out int[] outTriangleIndices) {
            outTriangleIndices = null;
            if (!faceIndexByTriangleIndex.TryGetValue(inTriangleIndex, out int faceIndex)) return false;
            if (!triangleIndicesByFaceIndex.TryGetValue(faceIndex, out outTriangleIndices)) return false;
            return true;
        }

        /// <summary>
        /// Renvoie le tableau des indices des triangles associés à l'indice de face donné.
        /// </summary>
        public bool TryGetFaceTrianglesIndicesByFaceIndex(int inFaceIndex, out int[] outTriangleIndices) {
            return triangleIndicesByFaceIndex.TryGetValue(inFaceIndex, out outTriangleIndices);
        }

        /// <summary>
        /// Remplace l'indice d'une face par un autre.
        /// </summary>
        /// <returns><see langword="true"/> en cas de succès.</returns>
        public bool ReplaceFaceIndex(int inIndexToReplace, int inNewIndex) {
            if (!triangleIndicesByFaceIndex.TryGetValue(inIndexToReplace, out int[] vals)) return false;
            if (!triangleIndicesByFaceIndex.Remove(inIndexToReplace)) return false;
            triangleIndicesByFaceIndex.Add(inNewIndex, vals);
            var newFaces = new Dictionary<int, int>(faceIndexByTriangleIndex.Count);
            foreach (var item in faceIndexByTriangleIndex) {
                if (item.Value == inIndexToReplace) {
                    newFaces.Add(item.Key, inNewIndex);
                }
                else {
                    newFaces.Add(item.Key, item.Value);
                }
            }
            faceIndexByTriangleIndex = newFaces;
            return true;
        }

        /// <summary>
        /// Rendu bi fasciale
        /// </summary>
        public void MakeTwoSideRendering(int inOriginalTriangleIndicesCount) {
            int indexToAdd = inOriginalTriangleIndicesCount / 3;
            int indexFaceToAdd = inOriginalTriangleIndicesCount / 3;
            var newFaceIndexByTriangleIndex = new Dictionary<int, int>(faceIndexByTriangleIndex);
            foreach (var item in faceIndexByTriangleIndex) {
                newFaceIndexByTriangleIndex.Add(item.Key + indexFaceToAdd, -item.Value - 1);
            }
            var newTriangleIndicesByFaceIndex = new Dictionary<int, int[]>(triangleIndicesByFaceIndex);
            foreach (var item in triangleIndicesByFaceIndex) {
                int[] orign = item.Value;
                int[] newArray = new int[orign.Length];
                for (int i = 0; i < orign.Length; i++) {
                    newArray[i] = orign[i] + indexToAdd;
                }
                newTriangleIndicesByFaceIndex.Add(-item.Key - 1, newArray);
            }
            faceIndexByTriangleIndex = newFaceIndexByTriangleIndex;
            triangleIndicesByFaceIndex = newTriangleIndicesByFaceIndex;
        }

        public Guid GetTypeIdentifier() {
            return TypeIdentifier;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
            return () => new MeshBrowser();
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
            return (reader) => new MeshBrowser(reader);
        }

        public Type[] GetKnownTypes() {
            return new Type[] { typeof(MeshBrowser) };
        }

        public long Write(IWriter inWriter) {
            long position = inWriter.WriteInt("Count", faceIndexByTriangleIndex.Count);
            position += inWriter.WriteInt("Count", triangleIndicesByFaceIndex.Count);
            foreach (var item in triangleIndicesByFaceIndex) {
                position += inWriter.WriteInt("Key", item.Key);
                position += inWriter.WriteInts("Value", item.Value);
            }
            return position;
        }

        public void Read(IReader inReader) {
            int count = inReader.ReadInt("Count");
            faceIndexByTriangleIndex = new Dictionary<int, int>(count);
            count = inReader.ReadInt("Count");
            triangleIndicesByFaceIndex = new Dictionary<int, int[]>(count);
            for (int i = 0; i < count; i++) {
                int key = inReader.ReadInt("Key");
                int[] value = inReader.ReadIntArray("Value");
                triangleIndicesByFaceIndex.Add(key, value);
                if (value != null) {
                    for (int j = 0; j < value.Length; j++) {
                        faceIndexByTriangleIndex.Add(value[j], key);
                    }
                }
            }
        }

        public void AfterRead(IReader inReader) {
        }
    }
}
