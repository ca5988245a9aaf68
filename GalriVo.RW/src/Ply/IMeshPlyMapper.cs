using System;
using System.Threading;
using GalriVo.Base.Parameters.Units;
using GalriVo.Core.Types;

namespace GalriVo.RW.Ply
{
    /// <summary>
    /// Interface représentant un mapper permettant la conversion des fichiers PLY
    /// en GalriVo
    /// </summary>
    public interface IMeshPlyMapper
    {
        /// <summary>
        /// Définie les options d'écriture.
        /// </summary>
        /// 
        /// <param name="inOptions">
        /// options d'écriture du fichier
        /// </param>
        void SetWriteOptions(PlyFileWriterOptions inOptions);

        /// <summary>
        /// Retourne le nombre de points d'un fichier Ply.
        /// </summary>
        /// 
        /// <param name="inPlyFile">
        /// Objet fichier Ply.
        /// </param>
        /// 
        /// <returns>
        /// int nombre de points.
        /// </returns>
        int GetPointsNumber(PlyFile inPlyFile);

        /// <summary>
        /// Retourne les coordonnées et couleurs d'un point.
        /// </summary>
        /// 
        /// <param name="inPlyFile">
        /// Objet fichier Ply.
        /// </param>
        /// 
        /// <param name="inPointIndex">
        /// index du point qui doit être lu.
        /// </param>
        /// 
        /// <param name="outX">
        /// Coordonnée x du point.
        /// </param>
        /// 
        /// <param name="outY">
        /// Coordonnée y du point.
        /// </param>
        /// 
        /// <param name="outZ">
        /// Coordonnée z du point.
        /// </param>
        void GetPointCoordinates(PlyFile inPlyFile, int inPointIndex, out float outX, out float outY, out float outZ);

        /// <summary>
        /// Définie les options de lecture.
        /// </summary>
        /// 
        /// <param name="inOptions">
        /// Options de lecture du fichier.
        /// </param>
        void SetReadOptions(PlyFileReaderOptions inOptions);

        /// <summary>
        /// Takes no PlyFile, so the unit is set independently of any file, and SetPoint passes
        /// plain floats with no unit of their own. IPointsCloudPlyMapper declares the same
        /// signature, so one public method in a class implementing both interfaces satisfies both.
        /// Changing the signature in only one interface ends that sharing.
        /// </summary>
        void SetLengthUnit(Length inUnit);

        /// <summary>
        /// Définie la taille globale du maillage à convertir.
        /// </summary>
        /// 
        /// <param name="inPlyFile">
        /// Objet fichier Ply.
        /// </param>
        /// 
        /// <param name="inPointsNumber">
        /// Nombre de point du maillage.
        /// </param>
        /// 
        /// <param name="inFacesNumber">
        /// Nombre de surface du maillage.
        /// </param>
        /// 
        /// <param name="inEdgesNumber">
        /// Nombre de segment du maillage.
        /// </param>
        void SetSizes(PlyFile inPlyFile, int inPointsNumber, int inFacesNumber, int inEdgesNumber);

        /// <summary>
        /// Définie les coordonnées du point.
        /// </summary>
        /// 
        /// <param name="inPlyFile">
        /// Objet fichier Ply.
        /// </param>
        /// 
        /// <param name="inPointIndex">
        /// index du point qui doit être lu.
        /// </param>
        /// 
        /// <param name="inX">
        /// Coordonnée x du point.
        /// </param>
        /// 
        /// <param name="inY">
        /// Coordonnée y du point.
        /// </param>
        /// 
        /// <param name="inZ">
        /// Coordonnée z du point.
        /// </param>
        void SetPoint(PlyFile inPlyFile, int inPointIndex, float inX, float inY, float inZ);

        /// <summary>
        /// Lit les indices d'une surface triangulaire.
        /// </summary>
        /// 
        /// <param name="inPlyFile">
        /// Objet fichier Ply.
        /// </param>
        /// 
        /// <param name="inFaceIndex">
        /// Index de la surface.
        /// </param>
        /// 
        /// <param name="inLength">
        /// Longueur du tableau d'indices.
        /// </param>
        /// 
        /// <param name="inIndices">
        /// Index des points composant la surface.
        /// </param>
        void SetFace(PlyFile inPlyFile, int inFaceIndex, int inLength, int[] inIndices);

        /// <summary>
        /// Lit les indices d'une surface triangulaire.
        /// </summary>
        /// 
        /// <param name="inPlyFile">
        /// Objet fichier Ply.
        /// </param>
        /// 
        /// <param name="inFaceIndex">
        /// Index de la surface.
        /// </param>
        /// 
        /// <param name="inLength">
        /// Longueur du tableau d'indices.
        /// </param>
        /// 
        /// <param name="inIndices">
        /// Index des points composant la surface.
        /// </param>
        /// 
        /// <param name="inR">
        /// Composantes de couleur rouge de la surface.
        /// </param>
        /// 
        /// <param name="inG">
        /// Composantes de couleur verte de la surface.
        /// </param>
        /// 
        /// <param name="inB">
        /// Composantes de couleur bleu de la surface.
        /// </param>
        /// 
        /// <param name="inA">
        /// Composantes de couleur alpha de la surface.
        /// </param>
        void SetFace(PlyFile inPlyFile, int inFaceIndex, int inLength, int[] inIndices, byte inR, byte inG, byte inB, byte inA);

        /// <summary>
        /// Lit les indices d'une arrête.
        /// </summary>
        /// 
        /// <param name="inPlyFile">
        /// Objet fichier Ply.
        /// </param>
        /// 
        /// <param name="inEdgeIndex">
        /// Index de l'arrête.
        /// </param>
        /// 
        /// <param name="inStartIndex">
        /// Index d'un point appartenant à l'arrête.
        /// </param>
        /// 
        /// <param name="inEndIndex">
        /// Index du second point appartenant à l'arrête.
        /// </param>
        void SetEdge(PlyFile inPlyFile, int inEdgeIndex, int inStartIndex, int inEndIndex);

        /// <summary>
        /// Lit les indices d'une arrête.
        /// </summary>
        /// 
        /// <param name="inPlyFile">
        /// Objet fichier Ply.
        /// </param>
        /// 
        /// <param name="inEdgeIndex">
        /// Index de l'arrête.
        /// </param>
        /// 
        /// <param name="inStartIndex">
        /// Index d'un point appartenant à l'arrête.
        /// </param>
        /// 
        /// <param name="inEndIndex">
        /// Index du second point appartenant à l'arrête.
        /// </param>
        /// 
        /// <param name="inR">
        /// Composantes de couleur rouge de l'arrête.
        /// </param>
        /// 
        /// <param name="inG">
        /// Composantes de couleur verte de l'arrête.
        /// </param>
        /// 
        /// <param name="inB">
        /// Composantes de couleur bleu de l'arrête.
        /// </param>
        /// 
        /// <param name="inA">
        /// Composantes de couleur alpha de l'arrête.
        /// </param>
        void SetEdge(PlyFile inPlyFile, int inEdgeIndex, int inStartIndex, int inEndIndex, byte inR, byte inG, byte inB, byte inA);

        /// <summary>
        /// Fonction appellée en fin de lecture du fichier Ply.
        /// </summary>
        /// 
        /// <param name="inPlyFile">
        /// Objet fichier Ply.
        /// </param>
        /// 
        /// <param name="inProgress">
        /// Pourcentage de complétion de la lecture du fichier.
        /// </param>
        void EndRead(PlyFile inPlyFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

    }
}
