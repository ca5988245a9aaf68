using System;
using System.Threading;
using GalriVo.Core.Types;

namespace GalriVo.RW.Las
{
    /// <summary>
    /// Interface représentant un mapper permettant la conversion des fichiers
    /// LAS en Galrivo
    /// </summary>
    public interface ILasMapper
    {
        /// <summary>
        /// Définie les options d'écriture.
        /// </summary>
        /// 
        /// <param name="inOptions">
        /// options d'écriture du fichier
        /// </param>
        void SetWriteOptions(LasFileWriterOptions inOptions);

        /// <summary>
        /// Retourne le nombre de points d'un fichier Las.
        /// </summary>
        /// 
        /// <param name="inLasFile">
        /// Objet fichier Las.
        /// </param>
        /// 
        /// <returns>
        /// int nombre de points.
        /// </returns>
        int GetPointsNumber(LasFile inLasFile);

        /// <summary>
        /// Retourne les coordonnées et couleurs d'un point.
        /// </summary>
        /// 
        /// <param name="inLasFile">
        /// Objet fichier Las.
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
        void GetPointCoordinates(LasFile inLasFile, int inPointIndex, out float outX, out float outY, out float outZ, out byte outR, out byte outG, out byte outB, out byte outA);

        /// <summary>
        /// Définie les options de lecture.
        /// </summary>
        /// 
        /// <param name="inOptions">
        /// Options de lecture du fichier.
        /// </param>
        void SetReadOptions(LasFileReaderOptions inOptions);

        /// <summary>
        /// Définie le nombre de points d'un fichier Las.
        /// </summary>
        /// 
        /// <param name="inLasFile">
        /// Objet fichier Las.
        /// </param>
        /// 
        /// <param name="inPointsNumber">
        /// Nombre de point du fichier.
        /// </param>
        void SetPointsNumber(LasFile inLasFile, int inPointsNumber);

        /// <summary>
        /// Définie les coordonnées et couleurs d'un point.
        /// </summary>
        /// 
        /// <param name="inLasFile">
        /// Objet fichier Las.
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
        /// Composante de couleur err du point.
        /// </param>
        /// 
        /// <param name="inG">
        /// Composante de couleur vert du point.
        /// </param>
        /// 
        /// <param name="inB">
        /// Composante de couleur bleu du point.
        /// </param>
        /// 
        /// <param name="inA">
        /// Composante de couleur alpha du point.
        /// </param>

        void SetPoint(LasFile inLasFile, int inPointIndex, float inX, float inY, float inZ, byte inR, byte inG, byte inB, byte inA);

        /// <summary>
        /// Fonction appellée en fin de lecture du fichier Las.
        /// </summary>
        /// 
        /// <param name="inLasFile">
        /// Objet fichier Las.
        /// </param>
        /// 
        /// <param name="inProgress">
        /// Pourcentage de complétion de la lecture du fichier.
        /// </param>
        void EndRead(LasFile inLasFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

    }
}
