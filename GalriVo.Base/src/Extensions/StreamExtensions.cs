/*
 * Converts between strings and streams, drains a stream into a byte array and counts the text
 * lines in a stream. Each method works from the stream's current position. Only CountLines rewinds
 * afterwards, and only when the stream can seek. FromStream disposes the stream it reads.
 */
using System;
using System.IO;
using System.Text;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Extensions Class for Stream and serialization
    /// </summary>
    public static class StreamExtensions
    {
        /// <summary>
        /// CountLines reads in chunks of 1 MiB and allocates one buffer of this size per call.
        /// </summary>
        private const int BufferSize = 1024 * 1024;

        private const char CR = '\r';
        private const char LF = '\n';
        /// <summary>
        /// In CountLines, NULL means both "no line ending chosen yet" and "no character read". A
        /// real NUL character in the data therefore matches those states.
        /// </summary>
        private const char NULL = (char)0;

        /// <summary>
        /// The bytes are UTF-8 with no byte order mark, and the returned MemoryStream starts at
        /// position zero. A null string throws.
        /// </summary>
        public static Stream ToStream(this string inString)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(inString));
        }

        /// <summary>
        /// Reading starts at the stream's current position. Disposing the StreamReader also
        /// disposes inStream, so the caller cannot use the stream after this returns.
        /// </summary>
        public static string FromStream(this Stream inStream)
        {
            using (StreamReader sr = new StreamReader(inStream))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Copies from the current position to the end. The stream is not rewound before or after.
        /// </summary>
        public static byte[] ReadFully(this Stream inStream)
        {
            MemoryStream memStream = new MemoryStream();
            inStream.CopyTo(memStream);
            return memStream.ToArray();
        }

        /// <summary>
        /// Grows the buffer by doubling and trims it to the bytes actually read. A length below 1
        /// falls back to 32 KiB. Example: with length 4 and a 6-byte stream, reads fill 4 bytes and
        /// a probe byte is read. The buffer doubles to 8 with the probe at index 4, and the last
        /// byte lands at index 5. Read then returns 0, and a 6-byte copy is returned.
        /// </summary>
        public static byte[] ReadFully(this Stream inStream, int inInitialLength)
        {

            int currentLength = inInitialLength;

            if (currentLength < 1)
            {
                currentLength = 1024 * 32;
            }

            byte[] buffer = new byte[currentLength];
            int numberRead = 0;

            int numberOfByteRead;
            while ((numberOfByteRead = inStream.Read(buffer, numberRead, buffer.Length - numberRead)) > 0)
            {
                numberRead += numberOfByteRead;

                if (numberRead != buffer.Length)
                {
                    continue;
                }

                // When the buffer is exactly full, one byte is probed before doubling. If the
                // stream has ended, the full buffer is returned as it is, with no doubling and no
                // trimming copy.
                int nextByte = inStream.ReadByte();

                if (nextByte == -1)
                {
                    return buffer;
                }

                byte[] newBuffer = new byte[buffer.Length * 2];
                Array.Copy(buffer, newBuffer, buffer.Length);
                newBuffer[numberRead] = (byte)nextByte;
                buffer = newBuffer;
                numberRead++;

            }

            byte[] fixedSizeBuffer = new byte[numberRead];
            Array.Copy(buffer, fixedSizeBuffer, numberRead);
            return fixedSizeBuffer;
        }

        /// <summary>
        /// The first CR or LF seen becomes the only terminator counted for the rest of the stream.
        /// In CRLF text each CR counts and the LF is ignored. Example: "a\r\nb" counts the CR for
        /// 1, then the trailing 'b' adds 1 for 2. An empty stream gives 0.
        /// </summary>
        public static long CountLines(this Stream inStream, Encoding inEncoding = null)
        {
            // number of lines found
            long count = 0;

            var buffer = new byte[BufferSize];
            int read;

            char lineEnd = NULL;
            char ch = NULL;

            // With no encoding, ASCII or UTF-8, bytes are scanned directly, because CR and LF are
            // single bytes equal to their character codes there. Any other encoding is decoded
            // chunk by chunk first.
            if (inEncoding == null || inEncoding.Equals(Encoding.ASCII) || inEncoding.Equals(Encoding.UTF8))
            {
                while ((read = inStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < read; i++)
                    {
                        ch = (char)buffer[i];

                        if (lineEnd != NULL)
                        {
                            if (ch == lineEnd)
                            {
                                count++;
                            }
                        }
                        else if (ch == LF || ch == CR)
                        {
                            lineEnd = ch;
                            count++;
                        }
                    }
                }
            }
            else
            {
                char[] chars = new char[buffer.Length];

                while ((read = inStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    var nbCharRead = inEncoding.GetChars(buffer, 0, read, chars, 0);

                    for (int i = 0; i < nbCharRead; i++)
                    {
                        ch = chars[i];

                        if (lineEnd != NULL)
                        {
                            if (ch == lineEnd)
                            {
                                count++;
                            }
                        }
                        else if (ch == LF || ch == CR)
                        {
                            lineEnd = ch;
                            count++;
                        }
                    }
                }
            }

            // ch holds the last character processed. If it is not a line ending, the final
            // unterminated line is counted too. "a\nb\n" stays at 2, and "a\nb" also ends at 2.
            switch (ch)
            {
                case CR:
                case LF:
                    break;
                default:
                    if (ch != NULL)
                    {
                        count++;
                    }
                    break;
            }

            // Reset to Beginning
            if (inStream.CanSeek)
            {
                // Streams that cannot seek are left at their end.
                inStream.Seek(0, SeekOrigin.Begin);
            }


            return count;
        }
    }
}
