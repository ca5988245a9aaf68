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
    public interface IPointsCloudPlyMapper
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
        /// 
        /// <param name="outR">
        /// Composante de couleur err du point.
        /// </param>
        /// 
        /// <param name="outG">
        /// Composante de couleur vert du point.
        /// </param>
        /// 
        /// <param name="outB">
        /// Composante de couleur bleu du point.
        /// </param>
        /// 
        /// <param name="outA">
        /// Composante de couleur alpha du point.
        /// </param>
        void GetPointCoordinates(PlyFile inPlyFile, int inPointIndex, out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA);

        /// <summary>
        /// Définie les options de lecture.
        /// </summary>
        /// 
        /// <param name="inOptions">
        /// Options de lecture du fichier.
        /// </param>
        void SetReadOptions(PlyFileReaderOptions inOptions);

        /// <summary>
        /// Same signature as in IMeshPlyMapper, so one public method can implement both interfaces.
        /// Keep the two declarations identical to preserve that. The unit is given apart from any
        /// PlyFile, and point coordinates reach SetPoint as plain floats.
        /// </summary>
        void SetLengthUnit(Length inUnit);

        /// <summary>
        /// Définie la taille globale du nuage de point à convertir.
        /// </summary>
        /// 
        /// <param name="inPlyFile">
        /// Objet fichier Ply.
        /// </param>
        /// 
        /// <param name="inPointsNumber">
        /// Nombre de point du nuage.
        /// </param>
        void SetSize(PlyFile inPlyFile, int inPointsNumber);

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
        /// 
        /// <param name="inR">
        /// Composantes de couleur rouge du point.
        /// </param>
        /// 
        /// <param name="inG">
        /// Composantes de couleur verte du point.
        /// </param>
        /// 
        /// <param name="inB">
        /// Composantes de couleur bleu du point.
        /// </param>
        /// 
        /// <param name="inA">
        /// Composantes de couleur alpha du point.
        /// </param>

        void SetPoint(PlyFile inPlyFile, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA);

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
