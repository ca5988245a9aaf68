/*
 * Reads the stream line by line, filling reader-wide lists of positions, normals and texture
 * coordinates and, per object, groups of faces keyed by material. An "mtllib" statement parses
 * each named library at once through the same statement parser, so libraries share all of this
 * state. Only after the whole stream is read does the constructor hand each object that has faces
 * to the mapper. The mapper is taken from the store before parsing starts. Face indices are
 * resolved while reading, against the elements read so far.
 */
using GalriVo.Core.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace GalriVo.RW.WavefrontObj
{
    /// <summary>
    /// Parses a Wavefront OBJ file (v, vt, vn, f, o, g, usemtl, mtllib) and the MTL libraries it
    /// names (newmtl, Kd, Ns); an MTL file read on its own gives its
    /// materials and no object. Polygons are split into triangle fans. Each object is handed to the
    /// mapper of WavefrontObjMapperStore with one index per distinct position/texture/normal corner.
    /// </summary>
    public sealed class WavefrontObjReader
    {
        #region Nested types

        /// <summary>An object ("o" or "g") and its faces, grouped by material.</summary>
        private sealed class ObjObject
        {
            /// <summary>
            /// Stays null for an unnamed object; MapObject then asks the mapper for a name.
            /// </summary>
            public string? name;
            /// <summary>
            /// One face group per material, in order of first use; MapObject emits triangles group
            /// by group, so triangle order can differ from file order.
            /// </summary>
            public readonly List<MaterialInfoWithFaces> materials = new List<MaterialInfoWithFaces>();
            /// <summary>
            /// The group the next face joins; usemtl resets it to null so the next face looks its
            /// group up again.
            /// </summary>
            public MaterialInfoWithFaces? current;
            /// <summary>
            /// Zero means BeginObject renames this object instead of adding one, and the
            /// constructor skips it when mapping.
            /// </summary>
            public int FacesCount;
        }

        #endregion

        #region Fields

        private readonly IWavefrontObjMapper mapper;
        private readonly IAssetArchiveHandler? assetHandler;
        /// <summary>
        /// Shared by all objects, because OBJ indices address the whole file and not the current
        /// object.
        /// </summary>
        private readonly List<float[]> positions = new List<float[]>();
        private readonly List<float[]> normals = new List<float[]>();
        private readonly List<float[]> textureCoordinates = new List<float[]>();
        private readonly List<ObjObject> objects = new List<ObjObject>();
        /// <summary>
        /// Ordinal lookup; a repeated newmtl name replaces the entry here, while both instances
        /// stay in the materials list.
        /// </summary>
        private readonly Dictionary<string, WavefrontMTLInfo> materialsByName = new Dictionary<string, WavefrontMTLInfo>(StringComparer.Ordinal);
        private readonly List<WavefrontMTLInfo> materials = new List<WavefrontMTLInfo>();
        /// <summary>
        /// Target of Kd and Ns; while it is null those statements are ignored.
        /// </summary>
        private WavefrontMTLInfo? currentMaterial;
        /// <summary>
        /// Set by usemtl and kept across objects; null selects the implicit material.
        /// </summary>
        private string? currentMaterialName;

        #endregion

        #region Constructors

        /// <summary>
        /// Reads the whole stream. Material libraries are looked for beside the file when the
        /// stream is a file.
        /// </summary>
        public WavefrontObjReader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue>? inProgress)
            : this(inStream
                  , inStream is FileStream fileStream ? new DirectoryAssetArchiveHandler(Path.GetDirectoryName(Path.GetFullPath(fileStream.Name)) ?? string.Empty) : null
                  , inCancellationToken
                  , inProgress)
        {
        }

        /// <summary>
        /// Reads the whole stream, taking the material libraries it names from inAssetHandler
        /// (none when null).
        /// </summary>
        public WavefrontObjReader(Stream inStream, IAssetArchiveHandler? inAssetHandler, CancellationToken inCancellationToken, IProgress<ProgressValue>? inProgress)
        {
            mapper = WavefrontObjMapperStore.Current.GetMapper();
            assetHandler = inAssetHandler;
            File = new WavefrontObjFile();

            // leaveOpen is true, so the caller's stream stays open; a byte order mark, when
            // present, overrides UTF-8.
            using (var reader = new StreamReader(inStream, System.Text.Encoding.UTF8, true, 4096, true))
            {
                Parse(reader, true, inCancellationToken, inProgress);
            }

            // Cancellation is checked once more before mapping; mapping itself never checks it.
            inCancellationToken.ThrowIfCancellationRequested();
            for (var i = 0; i < objects.Count; i++)
            {
                // Objects that only gave a name get no call at all, so the mapper never receives
                // an empty object.
                if (objects[i].FacesCount > 0)
                    MapObject(objects[i]);
            }
        }

        #endregion

        #region Properties

        /// <summary>The file read, holding what the mapper made.</summary>
        public WavefrontObjFile File { get; }

        /// <summary>The materials read from the MTL libraries, in reading order.</summary>
        public IReadOnlyList<WavefrontMTLInfo> Materials => materials;

        #endregion

        #region Parsing

        private void Parse(StreamReader inReader, bool inIsObj, CancellationToken inCancellationToken, IProgress<ProgressValue>? inProgress)
        {
            var stream = inReader.BaseStream;
            // A stream that cannot seek gives length 0, which turns progress reporting off.
            long length = stream.CanSeek ? stream.Length : 0;
            int lastPercent = 0;
            int lineNumber = 0;
            string? line;

            while ((line = inReader.ReadLine()) != null)
            {
                lineNumber++;
                // True when lineNumber is a multiple of 1024. Continuation lines also advance
                // lineNumber, so a check can be skipped, for example when the count jumps from
                // 1023 to 1025.
                if ((lineNumber & 1023) == 0)
                {
                    inCancellationToken.ThrowIfCancellationRequested();
                    if (inIsObj && inProgress != null && length > 0)
                    {
                        // Example: position 5,000,000 of 20,000,000 gives 25. StreamReader reads
                        // ahead in blocks, so the position runs a little ahead of the current
                        // line.
                        int percent = (int)(100L * stream.Position / length);
                        // Only increases are reported, so a percent value is never sent twice.
                        if (percent > lastPercent)
                        {
                            lastPercent = percent;
                            // Only the OBJ pass reports; library passes have inIsObj false and no
                            // progress.
                            inProgress.Report(new ProgressValue(percent));
                        }
                    }
                }

                // Lines ending with a backslash continue on the next one.
                while (line.EndsWith("\\", StringComparison.Ordinal))
                {
                    var next = inReader.ReadLine();
                    lineNumber++;
                    line = line.Substring(0, line.Length - 1) + " " + (next ?? string.Empty);
                    // At end of file a trailing backslash joins with nothing, and the loop stops.
                    if (next == null)
                        break;
                }

                // A '#' anywhere cuts the rest of the line, names included.
                int comment = line.IndexOf('#');
                if (comment >= 0)
                    line = line.Substring(0, comment);

                var tokens = line.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length == 0)
                    continue;

                try
                {
                    // Only FormatException is wrapped. The line number counts from the start of
                    // the stream being parsed, which for a library is the library file.
                    ParseStatement(tokens, line);
                }
                catch (FormatException e)
                {
                    throw new InvalidDataException($"Invalid OBJ/MTL statement at line {lineNumber}: '{line.Trim()}'. {e.Message}", e);
                }
            }
        }

        private void ParseStatement(string[] inTokens, string inLine)
        {
            // Keywords are matched case-sensitively; unknown ones fall through silently.
            switch (inTokens[0])
            {
                case "v":
                    // Tokens after the third coordinate are ignored.
                    positions.Add(new[] { ParseFloat(inTokens, 1), ParseFloat(inTokens, 2), ParseFloat(inTokens, 3) });
                    break;
                case "vn":
                    normals.Add(new[] { ParseFloat(inTokens, 1), ParseFloat(inTokens, 2), ParseFloat(inTokens, 3) });
                    break;
                case "vt":
                    // A "vt" with only u gets v = 0.
                    textureCoordinates.Add(new[] { ParseFloat(inTokens, 1), inTokens.Length > 2 ? ParseFloat(inTokens, 2) : 0f });
                    break;
                case "f":
                    AddFace(inTokens);
                    break;
                case "o":
                case "g":
                    // RestOf keeps inner spaces, so "g left arm" names the object "left arm".
                    BeginObject(inTokens.Length > 1 ? RestOf(inLine, inTokens[0]) : null);
                    break;
                case "usemtl":
                    currentMaterialName = inTokens.Length > 1 ? RestOf(inLine, inTokens[0]) : null;
                    // Clearing the group makes the next face call FindMaterialFaces with the new
                    // name.
                    if (objects.Count > 0)
                        objects[objects.Count - 1].current = null;
                    break;
                case "mtllib":
                    // Each token is a separate library name, loaded in place. Material lookup
                    // happens at a group's first face, so a library named later does not change
                    // groups already made.
                    for (var i = 1; i < inTokens.Length; i++)
                        LoadMaterialLibrary(inTokens[i]);
                    break;
                case "newmtl":
                    // A "newmtl" without a name gives a material named with the empty string.
                    currentMaterial = new WavefrontMTLInfo { name = inTokens.Length > 1 ? RestOf(inLine, inTokens[0]) : string.Empty };
                    materials.Add(currentMaterial);
                    materialsByName[currentMaterial.name] = currentMaterial;
                    break;
                case "Kd":
                    if (currentMaterial != null) currentMaterial.diffuse = ParseColor(inTokens);
                    break;
                case "Ns":
                    if (currentMaterial != null) currentMaterial.shininess = ParseFloat(inTokens, 1);
                    break;
                // Other statements (s, l, p, curves, Ka, Ks, d, Tr, illum, maps) carry nothing a mesh needs.
            }
        }

        private void BeginObject(string? inName)
        {
            var last = objects.Count > 0 ? objects[objects.Count - 1] : null;
            // "o Name" followed by "g Name" (or a name before any face) names the same object.
            if (last != null && last.FacesCount == 0)
            {
                // Overwrites even with null: "o Body" then a bare "g" leaves the object unnamed.
                last.name = inName;
                return;
            }

            // The current material name carries over into the new object.
            objects.Add(new ObjObject { name = inName });
        }

        private void AddFace(string[] inTokens)
        {
            // inTokens holds the keyword too, so fewer than four tokens means fewer than three
            // corners.
            if (inTokens.Length < 4)
                throw new FormatException("A face needs at least three corners.");

            // Faces before any "o" or "g" go into an unnamed object.
            if (objects.Count == 0)
                objects.Add(new ObjObject());

            var obj = objects[objects.Count - 1];
            if (obj.current == null)
            {
                obj.current = FindMaterialFaces(obj);
            }

            // The corner count is the token count minus the keyword.
            var face = new Face(inTokens.Length - 1);
            for (var i = 1; i < inTokens.Length; i++)
            {
                // Corner forms are "p", "p/t", "p//n" and "p/t/n"; "1//3" splits into "1", "" and
                // "3", so its texture index becomes -1.
                var parts = inTokens[i].Split('/');
                // The index is resolved against the positions read so far; for example, -1 is the
                // latest one before this face.
                face.positions[i - 1] = ResolveIndex(parts[0], positions.Count, "position");
                face.textureCoordinates[i - 1] = parts.Length > 1 && parts[1].Length > 0 ? ResolveIndex(parts[1], textureCoordinates.Count, "texture coordinate") : -1;
                face.normals[i - 1] = parts.Length > 2 && parts[2].Length > 0 ? ResolveIndex(parts[2], normals.Count, "normal") : -1;
            }

            obj.current.faces.Add(face);
            // A fan of n corners gives n-2 triangles of three indices each; a quad adds 6.
            obj.current.nbrIndices += 3 * (face.Count - 2);
            obj.FacesCount++;
        }

        private MaterialInfoWithFaces FindMaterialFaces(ObjObject inObject)
        {
            WavefrontMTLInfo? mtl = null;
            // With no usemtl seen, mtl stays null and the implicit material is used.
            if (currentMaterialName != null && !materialsByName.TryGetValue(currentMaterialName, out mtl))
            {
                // A material no library defines: keep its name, with default colours.
                mtl = new WavefrontMTLInfo { name = currentMaterialName };
                // Registering the placeholder lets later faces with the same name reuse this
                // instance. It is not added to materials, so Materials leaves it out.
                materialsByName[currentMaterialName] = mtl;
            }

            foreach (var m in inObject.materials)
            {
                // The implicit group is found by its name, all others by instance.
                if (mtl == null ? m.mtl.name == "[ implicit material ]" : ReferenceEquals(m.mtl, mtl))
                    return m;
            }

            var result = mtl == null ? MaterialInfoWithFaces.CreateImplicitMaterialWithFaces() : new MaterialInfoWithFaces(mtl);
            inObject.materials.Add(result);
            return result;
        }

        private void LoadMaterialLibrary(string inName)
        {
            // With no handler, libraries are skipped and faces keep default colours.
            if (assetHandler == null)
                return;

            Stream stream;
            try
            {
                stream = assetHandler.Load(inName);
            }
            catch (AssetException)
            {
                // A missing library leaves the faces with default colours.
                return;
            }

            // The library's newmtl statements move currentMaterial. Restoring it keeps later Kd or
            // Ns lines in the outer file pointing at the material that was current before.
            var saved = currentMaterial;
            using (stream)
            using (var reader = new StreamReader(stream))
            {
                // A library is parsed with no cancellation and no progress.
                Parse(reader, false, CancellationToken.None, null);
            }
            currentMaterial = saved;
        }

        /// <summary>
        /// OBJ indices are 1-based; negative ones count back from the last element read.
        /// </summary>
        private static int ResolveIndex(string inText, int inCount, string inWhat)
        {
            int index = int.Parse(inText, NumberStyles.Integer, CultureInfo.InvariantCulture);
            // Example with 10 elements: 3 gives 2, -1 gives 9, while 0 and 11 fail the range
            // check.
            int result = index > 0 ? index - 1 : inCount + index;
            if (index == 0 || result < 0 || result >= inCount)
                throw new FormatException($"The {inWhat} index {index} is out of range (1..{inCount}).");
            return result;
        }

        private static float ParseFloat(string[] inTokens, int inIndex)
        {
            if (inIndex >= inTokens.Length)
                throw new FormatException("Missing value.");
            // The invariant culture means '.' is the decimal separator; exponents are accepted.
            return float.Parse(inTokens[inIndex], NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static float[] ParseColor(string[] inTokens)
        {
            float r = ParseFloat(inTokens, 1);
            // "Kd r" alone gives a grey.
            float g = inTokens.Length > 3 ? ParseFloat(inTokens, 2) : r;
            float b = inTokens.Length > 3 ? ParseFloat(inTokens, 3) : r;
            return new[] { r, g, b };
        }

        private static string RestOf(string inLine, string inKeyword)
        {
            // The keyword is the first token, so its first occurrence ends it: "  o  Body part "
            // gives "Body part".
            int start = inLine.IndexOf(inKeyword, StringComparison.Ordinal) + inKeyword.Length;
            return inLine.Substring(start).Trim();
        }

        /// <summary>
        /// ReadLine has already removed line breaks, so only spaces and tabs separate tokens.
        /// </summary>
        private static readonly char[] Separators = { ' ', '\t' };

        #endregion

        #region Mapping

        /// <summary>
        /// Gives one object to the mapper: each distinct (position, texture, normal) corner
        /// becomes one vertex.
        /// </summary>
        private void MapObject(ObjObject inObject)
        {
            // Keyed by the full triple, so one position used with two different normals becomes
            // two vertices. Sharing is per object only.
            var vertexIds = new Dictionary<(int, int, int), int>();
            var corners = new List<(int, int, int)>();
            var triangles = new List<int>();
            // Both flags start true and are cleared by any vertex without that attribute, so
            // normals or texture coordinates are sent only when every vertex has them.
            bool hasNormals = true;
            bool hasTextures = true;

            foreach (var material in inObject.materials)
            {
                foreach (var face in material.faces)
                {
                    var ids = new int[face.Count];
                    for (var i = 0; i < face.Count; i++)
                    {
                        var key = (face.positions[i], face.textureCoordinates[i], face.normals[i]);
                        if (!vertexIds.TryGetValue(key, out int id))
                        {
                            id = corners.Count;
                            vertexIds.Add(key, id);
                            corners.Add(key);
                            hasTextures &= key.Item2 >= 0;
                            hasNormals &= key.Item3 >= 0;
                        }
                        ids[i] = id;
                    }

                    // Corners a, b, c and d become the triangles (a, b, c) and (a, c, d).
                    for (var i = 1; i < face.Count - 1; i++)
                    {
                        triangles.Add(ids[0]);
                        triangles.Add(ids[i]);
                        triangles.Add(ids[i + 1]);
                    }
                }
            }

            // The mapper gets no material data, only geometry.
            mapper.AddObject(File, inObject.name ?? mapper.GetObjectName());

            // Each Grow call is given the exact count before its Set calls, in the order the
            // interface states.
            mapper.GrowPositions(File, corners.Count);
            foreach (var corner in corners)
            {
                // Every position index was range-checked while parsing, so it is valid here.
                var p = positions[corner.Item1];
                mapper.SetPosition(File, p[0], p[1], p[2]);
            }

            if (hasNormals)
            {
                mapper.GrowNormals(File, corners.Count);
                foreach (var corner in corners)
                {
                    var n = normals[corner.Item3];
                    mapper.SetNormal(File, n[0], n[1], n[2]);
                }
            }

            if (hasTextures)
            {
                mapper.GrowTextureCoordinates(File, corners.Count);
                foreach (var corner in corners)
                {
                    var t = textureCoordinates[corner.Item2];
                    mapper.SetTextureCoordinates(File, t[0], t[1]);
                }
            }

            mapper.GrowTriangleIndices(File, triangles.Count);
            // triangles always holds a multiple of three indices, so i + 2 stays in range.
            for (var i = 0; i < triangles.Count; i += 3)
                mapper.SetTriangleIndices(File, triangles[i], triangles[i + 1], triangles[i + 2]);
        }

        #endregion
    }
}
