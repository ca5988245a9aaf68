/*
 * Reads a JSON stream into an IReadable object graph. The constructor wraps the stream in a
 * JsonParser, creates a ReferenceableStore and three 64-char buffers. Read parses the whole input
 * first, then builds the result through ReadReadable.
 */
using System;
using System.IO;
using System.Threading;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Core.Types;
using Any = System.Object;

namespace GalriVo.Base.RW.Serializers
{
	public sealed partial class JsonReader : IReader
	{
		private readonly JsonParser parser;
		/// <summary>
		/// Fixes the length of all three char arrays allocated in the constructor.
		/// </summary>
		private const int bufferSize = 64;
		private ReferenceableStore store;
		private readonly char[] buffer;
		private readonly char[] lineChars;
		private readonly char[] valueChars;
		
		public JsonReader(Stream inStream)
		{
			parser = new JsonParser(inStream);
			store = new ReferenceableStore();
			buffer = new char[bufferSize];
			lineChars = new char[bufferSize];
			valueChars = new char[bufferSize];
		}

		#region Properties

		public SemVersion FileVersion { get; private set; }

		public bool OnlyHeader { get; private set; }

		#endregion

		public TReadable Read<TReadable>(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) where TReadable : class, IReadable
		{
			// Parsing must finish before ReadReadable runs.
			parser.Parse();
			return ReadReadable<TReadable>(null);
		}
	}
}
