/*
 * Checks the STEP and IFC side of GalriVo.RW's express reader on data files from the output's
 * Data/Step folder and on inline text. Files come in through the reader factory's GalriVo.RW
 * reader or through StepFile and IfcFile directly, and the tests assert header fields, entities,
 * meshed geometry and written text. Geometry tests first register the IFC and STEP item mappers in
 * the process-wide ItemMapperStore, then read, mesh or import into a scene, and empty the store in
 * a finally block. Write tests parse a short data section, turn it into text with
 * GetContentsAsString and usually parse that text again. The last tests check tokenizer id
 * numbering, and that broken or empty text raises ExpressReadException.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Tokens;
using GalriVo.RW.Geometry.Ifc.Extensions;
using GalriVo.RW.Geometry.Step.Extensions;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Ifc;
using GalriVo.RW.Ifc.Items;
using GalriVo.RW.Step;
using GalriVo.RW.Step.Items;
using Xunit;

namespace GalriVo.Tests;

/// <summary>
/// Reading ISO 10303-21 (STEP physical file) text through the express reader of GalriVo.RW.
/// </summary>
public class ExpressTests
{
    /// <summary>
    /// Data files are looked up beside the test assembly, so they have to be copied to the output
    /// folder under Data/Step.
    /// </summary>
    private static string DataPath(string inName) => Path.Combine(AppContext.BaseDirectory, "Data", "Step", inName);

    /// <summary>
    /// Prepended to every inline STEP data section; its FILE_NAME author list ('A','B') is what
    /// ReadsEachKindOfParameter reads back as the single Author string "AB".
    /// </summary>
    private const string Header =
        "ISO-10303-21;\nHEADER;\nFILE_DESCRIPTION(('test'),'2;1');\n" +
        "FILE_NAME('t.stp','2026-01-02T03:04:05',('A','B'),('Org'),'pp','sys','');\n" +
        "FILE_SCHEMA(('CONFIG_CONTROL_DESIGN'));\nENDSEC;\n";

    /// <summary>
    /// Takes the factory's first GalriVo.RW reader for the extension, on the types ProgramContext
    /// registers as Program.Main does. FileReaderFactory.ReadFile would also ask the
    /// licence service, which grants nothing in the tests, so the reader is called as ReadFile
    /// then does.
    /// </summary>
    private static IFile ReadThroughFactory(string inName)
    {
        // The stores are registered once, as Program.Main does (ProgramContext).
        // The CoreTech readers (priority 1) claim .step and .ifc too; these tests read through GalriVo.RW's own.
        var reader = new FileReaderFactory().GetAllFileReaders().First(r => r.GetType().Assembly == typeof(StepFile).Assembly && r.FileExtensions != null
            && r.FileExtensions.Any(e => e.Ext.Equals(Path.GetExtension(inName), StringComparison.OrdinalIgnoreCase)));
        // The stream is disposed only when the method returns, after TryReadFile has built the
        // file from it.
        using var stream = File.OpenRead(DataPath(inName));
        // No first argument, no cancellation and no progress are passed; First above throws
        // InvalidOperationException when no GalriVo.RW reader lists the extension, compared
        // without regard to case.
        return reader.TryReadFile(null, stream, CancellationToken.None, null);
    }

    [Fact]
    public void FileReaderFactoryReadsStepAndIfcFiles()
    {
        // block.step holds 15 CARTESIAN_POINT entities, so the count shows that the data section
        // was read and not only that the file type is right.
        var step = Assert.IsType<StepFile>(ReadThroughFactory("block.step"));
        Assert.Equal(15, step.GetItems<CartesianPoint>().Count());
        // wall.ifc must come back as an IfcFile with exactly one IfcProject.
        var ifc = Assert.IsType<IfcFile>(ReadThroughFactory("wall.ifc"));
        Assert.Single(ifc.GetItems<IfcProject>());
    }

    /// <summary>
    /// Registers the IFC and STEP geometry mappers of GalriVo.RW.Geometry as Program.Main does, reads the file
    /// through the factory's reader and meshes its one solid as the ReadFile job does; the mappers
    /// are cleared afterwards so the other tests read the plain STEP and IFC items.
    /// </summary>
    private static (ManifoldSolidBrep Solid, double Volume) ReadSolid(string inName)
    {
        // Both mapper sets are added, because the same helper reads .ifc and .step files.
        ItemMapperStore.Current.AddIfcMappers();
        ItemMapperStore.Current.AddStepMappers();
        try
        {
            var file = ReadThroughFactory(inName);
            // GetItems fills the set with the shapes the mappers built; exactly one of them must
            // be a ManifoldSolidBrep.
            file.GetItems(out HashSet<IShape> shapes);
            var solid = Assert.Single(shapes.OfType<ManifoldSolidBrep>());
            // The solid is meshed first, and must report success, before its statistics are asked
            // for; the returned volume comes from those statistics.
            Assert.True(solid.GetOrCreateRendering(new RenderingMeshFWriter(), new MeshMakerParameter(1e-4, 0.1)));
            Assert.True(solid.TryGetShapeStats(out var stats));
            return (solid, stats.Volume);
        }
        finally
        {
            // Runs even when an assertion above fails, so a failing test still leaves the store
            // empty.
            ItemMapperStore.Current.Clear();
        }
    }

    [Fact]
    public void IfcWallBecomesASolidWithTheWallsVolumeAndBox()
    {
        var (solid, volume) = ReadSolid("wall.ifc");
        var box = solid.GetRelativeBox();
        // The wall spans 4 x 0.2 x 3, so the expected volume is 4 * 0.2 * 3 = 2.4, checked to 6
        // decimal places; only ZMax is rounded to 9 places before comparing.
        Assert.Equal((0.0, 0.0, 0.0, 4.0, 0.2, 3.0), (box.XMin, box.YMin, box.ZMin, box.XMax, box.YMax, Math.Round(box.ZMax, 9)));
        Assert.Equal(2.4, volume, 6);
        // The wall's style colours its front (POSITIVE) side red.
        Assert.Equal((255, 0, 0, 255), (solid.Color.R, solid.Color.G, solid.Color.B, solid.Color.A));
    }

    [Fact]
    public void StepBlockBecomesASolidWithTheBlocksVolumeAndBox()
    {
        // The block is 10 x 20 x 30 mm; the file's length unit is the millimetre.
        var (solid, volume) = ReadSolid("block.step");
        var box = solid.GetRelativeBox();
        // Millimetres become metres: 10, 20 and 30 mm give the maxima 0.01, 0.02 and 0.03, and the
        // volume is 0.01 * 0.02 * 0.03 = 6e-6 cubic metres, compared within 1e-12.
        Assert.Equal((0.0, 0.0, 0.0, 0.01, 0.02, 0.03), (box.XMin, box.YMin, box.ZMin, Math.Round(box.XMax, 9), Math.Round(box.YMax, 9), Math.Round(box.ZMax, 9)));
        Assert.Equal(6e-6, volume, 1e-12);
    }

    /// <summary>
    /// As the ReadFile job: the file read with the program's mappers is imported into a scene document; gives its
    /// one solid, meshed, and the imported assembly's frame, made from the file's coordinate system, after checking
    /// that it has three orthogonal unit axes.
    /// </summary>
    private static async Task<(ManifoldSolidBrep Solid, Frame Frame)> ImportOneSolidAsync(string inName)
    {
        ItemMapperStore.Current.AddIfcMappers();
        ItemMapperStore.Current.AddStepMappers();
        try
        {
            // ImportAsync returns the scene document and the mesh parameters it chose, and those
            // parameters mesh the solid below.
            var (document, meshParameters) = await ReadFileSteps.ImportAsync(ReadThroughFactory(inName), inName, 0.001);
            var solid = Assert.IsType<ManifoldSolidBrep>(Assert.Single(document.Scene.ShapeList));
            Assert.True(solid.GetOrCreateRendering(new RenderingMeshFWriter(), meshParameters));
            // Walks up from the solid to the first ImportedFileAssembly, which holds the frame; if
            // none lies on the way, the walk reaches a null parent and throws.
            ISceneObject parent = solid.Parent;
            while (parent is not ImportedFileAssembly)
                parent = parent.Parent;
            var frame = ((ImportedFileAssembly)parent).Frame.Fr;
            // Vx * Vx is the dot product, so each axis must have a squared length of 1 after
            // rounding to 9 places; the next line requires the three pairwise dot products to be
            // 0.
            Assert.Equal((1.0, 1.0, 1.0), (Math.Round(frame.Vx * frame.Vx, 9), Math.Round(frame.Vy * frame.Vy, 9), Math.Round(frame.Vz * frame.Vz, 9)));
            Assert.Equal((0.0, 0.0, 0.0), (Math.Round(frame.Vx * frame.Vy, 9), Math.Round(frame.Vy * frame.Vz, 9), Math.Round(frame.Vz * frame.Vx, 9)));
            return (solid, frame);
        }
        finally
        {
            ItemMapperStore.Current.Clear();
        }
    }

    [Fact]
    public async Task StepBlockImportsIntoASceneAsItsOneSolid()
    {
        // The representation's solid lands in its shapes assembly once; its shell stays inside it.
        var (solid, frame) = await ImportOneSolidAsync("block.step");
        // The solid's direct parent is the shapes assembly, and it carries the representation
        // item's name.
        Assert.Equal("Block", solid.Parent.UserName);
        // The STEP reader's default system (X up, even front, left-handed) gives a right-handed frame.
        Assert.Equal(1.0, Math.Round((frame.Vx ^ frame.Vy) * frame.Vz, 9));
        // The block's 10, 20 and 30 mm stand on three different axes of the scene.
        var box = solid.GetAbsoluteBox();
        // The spans are sorted before comparing, so the test holds whichever scene axis each of
        // the block's edges lands on.
        Assert.Equal(new[] { 0.01, 0.02, 0.03 }, new[] { box.XSpan, box.YSpan, box.ZSpan }.Select(d => Math.Round(d, 9)).OrderBy(d => d));
    }

    [Fact]
    public async Task IfcWallImportsIntoASceneInAFrameOfThreeAxes()
    {
        var (solid, _) = await ImportOneSolidAsync("wall.ifc");
        var box = solid.GetAbsoluteBox();
        // The wall's spans 0.2, 3 and 4 from its relative box must reappear, one on each axis, in
        // any order.
        Assert.Equal(new[] { 0.2, 3.0, 4.0 }, new[] { box.XSpan, box.YSpan, box.ZSpan }.Select(d => Math.Round(d, 9)).OrderBy(d => d));
    }

    [Fact]
    public void ReadsBlockStepFileIntoItsEntities()
    {
        StepFile file;
        using (var stream = File.OpenRead(DataPath("block.step")))
        {
            // Load reads everything it needs inside the using block, so the file stays usable
            // after the stream is closed.
            file = StepFile.Load(stream);
        }

        // Name, author and description come from the header of block.step, and its schema list
        // must include AUTOMOTIVE_DESIGN.
        Assert.Equal("block.step", file.Name);
        Assert.Equal("Test", file.Author);
        Assert.Equal("A block 10 x 20 x 30 mm as a manifold solid B-rep", file.Description);
        Assert.Equal(new DateTime(2026, 12, 13, 10, 0, 0), file.Timestamp);
        Assert.Contains(SchemaTypes.AutomotiveDesign, file.Schemas);

        // 8 vertices and 6 plane origins, plus the placement of the representation.
        var points = file.GetItems<CartesianPoint>().ToList();
        Assert.Equal(15, points.Count);
        // The far corner (10, 20, 30) is still in file units, because the parsed entities are not
        // converted.
        Assert.Contains(points, p => p.X == 10.0 && p.Y == 20.0 && p.Z == 30.0);
        // Faces are matched by the start of their type name, so they are counted whatever concrete
        // type the reader built for them.
        Assert.Equal(6, file.Items.Count(i => i.GetType().Name.StartsWith("AdvancedFace", StringComparison.Ordinal)));
        var solid = file.Items.Single(i => i.GetType().Name.StartsWith("ManifoldSolidBrep", StringComparison.Ordinal));
        Assert.Equal("Block", ((RepresentationItem)solid).Name);

        // The complex instance (LENGTH_UNIT() NAMED_UNIT(*) SI_UNIT(.MILLI.,.METRE.)) is one item.
        var metre = Assert.Single(file.GetItems<NamedUnit>().Select(u => u.Context).OfType<SiUnit>(), u => u.Name == SiUnitName.Metre);
        // Of all the named units, only the SiUnit named Metre is kept, and Assert.Single requires
        // exactly one; the prefix Milli makes it the millimetre.
        Assert.Equal(SiPrefix.Milli, metre.Prefix);
    }

    [Fact]
    public void ReadsIfcWallFileIntoItsEntities()
    {
        IfcFile file;
        using (var stream = File.OpenRead(DataPath("wall.ifc")))
        {
            // IfcFile.Load takes a null argument, no cancellation and a null progress besides the
            // stream.
            file = IfcFile.Load(stream, null, CancellationToken.None, null);
        }

        Assert.Contains(SchemaTypes.Ifc2X3, file.Schemas);
        var project = Assert.Single(file.GetItems<IfcProject>());
        Assert.Equal("Project", project.Name);
        // The closed shell is found by its full generic type, so the reader must build it with
        // these face, bound and loop types.
        var shell = Assert.Single(file.Items.OfType<IfcClosedShell<IfcFace<IfcFaceBound<IfcLoop>>>>());
        Assert.Equal(6, shell.CfsFaces.Count);
        // The length unit must be the SI metre with the MILLI prefix.
        Assert.Contains(file.GetItems<IfcSIUnit>(), u => u.Name == IfcSIUnitName.METRE && u.Prefix == IfcSIPrefix.MILLI);
    }

    [Fact]
    public void ReadsIfcOwnerHistoryWithItsApplicationAndEnumerations()
    {
        // #5 refers to #3 and #4, which refer to #1 and #2, so the assertions below check that
        // references are resolved through several levels.
        var file = IfcFile.Parse(
            "ISO-10303-21;\nHEADER;\nFILE_DESCRIPTION((''),'2;1');\nFILE_NAME('','',(''),(''),'','','');\n" +
            "FILE_SCHEMA(('IFC4'));\nENDSEC;\nDATA;\n" +
            "#1=IFCPERSON($,'Doe','John',$,$,$,$,$);\n" +
            "#2=IFCORGANIZATION($,'Org',$,$,$);\n" +
            "#3=IFCPERSONANDORGANIZATION(#1,#2,$);\n" +
            "#4=IFCAPPLICATION(#2,'1.0','Modeller','MOD');\n" +
            "#5=IFCOWNERHISTORY(#3,#4,.READWRITE.,.ADDED.,$,$,$,1700000000);\n" +
            "ENDSEC;\nEND-ISO-10303-21;\n");

        Assert.Contains(SchemaTypes.Ifc4, file.Schemas);
        var history = Assert.Single(file.GetItems<IfcOwnerHistory>());
        Assert.Equal(IfcStateEnum.READWRITE, history.State);
        Assert.Equal(IfcChangeActionEnum.ADDED, history.ChangeAction);
        // The $ in the fifth parameter leaves LastModifiedDate null, while the last parameter is
        // kept as the integer 1700000000.
        Assert.Null(history.LastModifiedDate);
        Assert.Equal(1700000000, history.CreationDate);
        Assert.Equal("Modeller", history.OwningApplication.ApplicationFullName);
        // Reached through two references: the application #4, then its developer #2.
        Assert.Equal("Org", history.OwningApplication.ApplicationDeveloper.Name);
        Assert.Equal("Doe", history.OwningUser.ThePerson.FamilyName);
    }

    [Fact]
    public void ReadsEachKindOfParameter()
    {
        // One instance for each kind of parameter: a comment between instances, a string with a
        // doubled apostrophe, a list of strings, unset $ values, an integer and an exponent in a
        // real list, and a complex instance with a * parameter.
        var file = StepFile.Parse(Header +
            "DATA;\n" +
            "/* a comment between instances */\n" +
            "#10=PERSON('id','O''Neil','Ann',('M','N'),$,$);\n" +
            "#20=CARTESIAN_POINT('p',(1,-2.5,3.E1));\n" +
            "#30=(NAMED_UNIT(*)PLANE_ANGLE_UNIT()SI_UNIT($,.RADIAN.));\n" +
            "ENDSEC;\nEND-ISO-10303-21;\n");

        var person = Assert.Single(file.GetItems<Person>());
        // The text 'O''Neil' reads with the doubled apostrophe as a single one.
        Assert.Equal("O'Neil", person.LastName);
        Assert.Equal(new[] { "M", "N" }, person.MiddleNames);
        // A $ gives null, not an empty list.
        Assert.Null(person.PrefixTitles);

        // An integer is read where a real is expected.
        var point = Assert.Single(file.GetItems<CartesianPoint>());
        // 3.E1 is read as 3 times 10, which is 30.
        Assert.Equal((1.0, -2.5, 30.0), (point.X, point.Y, point.Z));

        var unit = Assert.IsType<SiUnit>(Assert.Single(file.GetItems<NamedUnit>()).Context);
        Assert.Equal(SiUnitName.Radian, unit.Name);
        // A $ for the prefix leaves it null, so this unit is the plain radian.
        Assert.Null(unit.Prefix);
        // The header's author list ('A','B') reads as one string with nothing between its parts.
        Assert.Equal("AB", file.Author);
    }

    [Fact]
    public void ReadsAStringEndingWithADoubledApostrophe()
    {
        var file = StepFile.Parse(Header +
            "DATA;\n#10=PERSON('id','O''','Ann',$,$,$);\nENDSEC;\nEND-ISO-10303-21;\n");

        // The '' right before the closing quote must read as an apostrophe and must not end the
        // string early: 'O''' gives O'.
        Assert.Equal("O'", Assert.Single(file.GetItems<Person>()).LastName);
    }

    [Fact]
    public void WrittenStepTextReadsBackToTheSameEntities()
    {
        var file = StepFile.Parse(Header +
            "DATA;\n" +
            "#10=PERSON('id','O''Neil','Ann',('M','N'),$,$);\n" +
            "#20=CARTESIAN_POINT('p',(1.,-2.5,30.));\n" +
            "ENDSEC;\nEND-ISO-10303-21;\n");

        // The text is written and parsed again in memory; the header and the values of both
        // entities must survive.
        var text = file.GetContentsAsString();
        var again = StepFile.Parse(text);

        Assert.Equal(file.Name, again.Name);
        Assert.Equal(file.Description, again.Description);
        var person = Assert.Single(again.GetItems<Person>());
        Assert.Equal("O'Neil", person.LastName);
        var point = Assert.Single(again.GetItems<CartesianPoint>());
        Assert.Equal((1.0, -2.5, 30.0), (point.X, point.Y, point.Z));
    }

    [Fact]
    public void WrittenStepTextKeepsTwoValuePointsAndDirections()
    {
        var file = StepFile.Parse(Header +
            "DATA;\n#1=CARTESIAN_POINT('p',(1.,2.));\n#2=DIRECTION('d',(0.,1.));\n#3=DIRECTION('z',(0.,0.,1.));\n" +
            "ENDSEC;\nEND-ISO-10303-21;\n");

        var text = file.GetContentsAsString();

        // Written reals gain a digit after the point (1. becomes 1.0), and each list keeps its own
        // length, two values or three.
        Assert.Contains("CARTESIAN_POINT('p',(1.0,2.0));", text);
        Assert.Contains("DIRECTION('d',(0.0,1.0));", text);
        Assert.Contains("DIRECTION('z',(0.0,0.0,1.0));", text);
    }

    /// <summary>
    /// Header shared by the IFC write tests: schema IFC2X3 and empty strings elsewhere.
    /// </summary>
    private const string IfcHeader =
        "ISO-10303-21;\nHEADER;\nFILE_DESCRIPTION((''),'2;1');\nFILE_NAME('','',(''),(''),'','','');\n" +
        "FILE_SCHEMA(('IFC2X3'));\nENDSEC;\n";

    [Fact]
    public void WrittenIfcTextKeepsTwoValuePointsAndDirections()
    {
        var file = IfcFile.Parse(IfcHeader +
            "DATA;\n#1=IFCCARTESIANPOINT((1.,2.));\n#2=IFCDIRECTION((0.,1.));\n#3=IFCDIRECTION((0.,0.,1.));\n" +
            "ENDSEC;\nEND-ISO-10303-21;\n");

        var text = file.GetContentsAsString();
        Assert.Contains("IFCCARTESIANPOINT((1.0,2.0));", text);
        Assert.Contains("IFCDIRECTION((0.0,1.0));", text);
        Assert.Contains("IFCDIRECTION((0.0,0.0,1.0));", text);

        // Reading the written text back checks that the two-value lists also parse again.
        var again = IfcFile.Parse(text);
        Assert.Equal(new[] { 1.0, 2.0 }, Assert.Single(again.GetItems<IfcCartesianPoint>()).Coordinates);
        // The two directions come back with 2 and 3 ratios, sorted so their order in the file does
        // not matter.
        Assert.Equal(new[] { 2, 3 }, again.GetItems<IfcDirection>().Select(d => d.DirectionRatios.Length).OrderBy(n => n));
    }

    [Fact]
    public void WrittenIfcTextKeepsATopLevelLocalPlacement()
    {
        // No store registers the local placement mapper; it is added here as a program would.
        ItemMapperStore.Current.AddMapper(ExpressFormat.Ifc, new GalriVo.RW.Ifc.ItemMappers.IfcLocalPlacementMapper<object, IfcAxis2Placement3D<IfcDirection, IfcCartesianPoint>>());
        try
        {
            // The $ for PlacementRelTo makes the placement top-level; the written text must keep
            // both the $ and the reference #2.
            var file = IfcFile.Parse(IfcHeader +
                "DATA;\n#1=IFCCARTESIANPOINT((0.,0.,0.));\n#2=IFCAXIS2PLACEMENT3D(#1,$,$);\n#3=IFCLOCALPLACEMENT($,#2);\n" +
                "ENDSEC;\nEND-ISO-10303-21;\n");

            var text = file.GetContentsAsString();
            Assert.Contains("IFCAXIS2PLACEMENT3D(#1,$,$);", text);
            Assert.Contains("IFCLOCALPLACEMENT($,#2);", text);

            // Read back, PlacementRelTo stays null and RelativePlacement is set.
            var placement = Assert.Single(IfcFile.Parse(text).GetItems<IfcLocalPlacement<object, IfcAxis2Placement3D<IfcDirection, IfcCartesianPoint>>>());
            Assert.Null(placement.PlacementRelTo);
            Assert.NotNull(placement.RelativePlacement);
        }
        finally
        {
            // Empties the store again, so the mapper added above does not reach other tests.
            ItemMapperStore.Current.Clear();
        }
    }

    [Fact]
    public void WrittenStepTextKeepsTheControlNetOfABSplineSurfaceAsOneList()
    {
        // A degree 1 by 1 surface whose 2 x 2 control net is given as a list of two rows, #1,#2
        // and #3,#4, used by the face #6.
        var file = StepFile.Parse(Header +
            "DATA;\n#1=CARTESIAN_POINT('',(0.,0.,0.));\n#2=CARTESIAN_POINT('',(0.,1.,0.));\n" +
            "#3=CARTESIAN_POINT('',(1.,0.,0.));\n#4=CARTESIAN_POINT('',(1.,1.,0.));\n" +
            "#5=B_SPLINE_SURFACE_WITH_KNOTS('s',1,1,((#1,#2),(#3,#4)),.PLANE_SURF.,.F.,.F.,.F.,(2,2),(2,2),(0.,1.),(0.,1.),.UNSPECIFIED.);\n" +
            "#6=FACE_SURFACE('f',(),#5,.T.);\nENDSEC;\nEND-ISO-10303-21;\n");

        // With inline references the face carries its surface in place; lines wrap between tokens.
        var text = file.GetContentsAsString(true).Replace(Environment.NewLine, string.Empty);
        // Each row of the net is written as its own nested list of inlined points, and both rows
        // sit inside one outer list.
        Assert.Contains("B_SPLINE_SURFACE_WITH_KNOTS('s',1,1,((CARTESIAN_POINT('',(0.0,0.0,0.0)),CARTESIAN_POINT('',(0.0,1.0,0.0))),"
            + "(CARTESIAN_POINT('',(1.0,0.0,0.0)),CARTESIAN_POINT('',(1.0,1.0,0.0)))),.PLANE_SURF.,.F.,.F.,.F.,", text);
    }

    [Fact]
    public void WrittenIfcTextKeepsAColourWithoutName()
    {
        var file = IfcFile.Parse(IfcHeader +
            "DATA;\n#1=IFCCOLOURRGB($,0.5,0.25,1.);\n" +
            "ENDSEC;\nEND-ISO-10303-21;\n");

        var text = file.GetContentsAsString();
        // The unset name is written back as $ and reads again as null, while 1. is written as 1.0.
        Assert.Contains("IFCCOLOURRGB($,0.5,0.25,1.0);", text);
        Assert.Null(Assert.Single(IfcFile.Parse(text).GetItems<IfcColourRgb>()).Name);
    }

    [Fact]
    public void TokenizerGivesEntityIdsInOrderOfFirstUse()
    {
        RootToken root;
        // The fragment has no header or DATA section; the tokenizer is given only the two
        // instances.
        using (var tokenizer = new Tokenizer(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("#7=A(#9,'x',.T.,*);#9=B();"))))
        {
            root = tokenizer.GetTokens(CancellationToken.None, null, false, out _);
        }

        var tokens = root.Enumerate().ToList();
        // Concatenating the tokens' ToString text gives the input back exactly.
        Assert.Equal("#7=A(#9,'x',.T.,*);#9=B();", string.Concat(tokens.Select(t => t.ToString())));
        var ids = tokens.OfType<IntEntityInstanceToken>().Select(t => (t.Id, t.ExpressId)).ToList();
        // Ids are numbered from 0 in order of first appearance: #7 gets 0, #9 gets 1 at its
        // reference inside #7, and it keeps 1 at its own definition.
        Assert.Equal(new[] { (0, 7), (1, 9), (1, 9) }, ids);
    }

    /// <summary>
    /// Three broken data sections: a closing parenthesis missing, a semicolon missing between two
    /// instances, and the END-ISO-10303-21 line missing.
    /// </summary>
    [Theory]
    [InlineData("DATA;\n#1=CARTESIAN_POINT('',(0.,0.,0.);\nENDSEC;\nEND-ISO-10303-21;\n")]
    [InlineData("DATA;\n#1=CARTESIAN_POINT('',(0.,0.,0.))\n#2=CARTESIAN_POINT('',(0.,0.,0.));\nENDSEC;\nEND-ISO-10303-21;\n")]
    [InlineData("DATA;\n#1=CARTESIAN_POINT('',(0.,0.,0.));\nENDSEC;\n")]
    public void SyntaxErrorGivesExpressReadException(string inData)
    {
        // Each case is appended to the valid Header, so the error lies only in the data section.
        Assert.Throws<ExpressReadException>(() => StepFile.Parse(Header + inData));
    }

    [Fact]
    public void EmptyTextGivesExpressReadException()
    {
        // Empty text must also end in ExpressReadException, not in some other exception type.
        Assert.Throws<ExpressReadException>(() => StepFile.Parse(string.Empty));
    }
}
