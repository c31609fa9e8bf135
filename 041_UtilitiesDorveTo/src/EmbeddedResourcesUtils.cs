/*
 * Finds resources embedded in an assembly by turning a relative path into a manifest resource
 * name. It then returns the resource as a stream, reads it into a string, or copies it to a file.
 * The single-argument overloads default to the assembly of whatever code called them, and every
 * path ends in GetEmbeddedFile(string, Assembly).
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;

namespace Utilities.DorveTo
{
    public class EmbeddedResourcesUtils
    {
        public static Stream GetEmbeddedFile(string fileName)
        {
            // GetCallingAssembly here yields the assembly that called this overload, so the lookup
            // happens in the caller's assembly rather than in this library.
            return GetEmbeddedFile(fileName, Assembly.GetCallingAssembly());
        }

        /// <summary>
        /// Get embedded file stream from the specified assembly
        /// </summary>
        /// <param name="fileName">Name of the file to read. The file name should be relative to the root namespace (in [/]folder1/file1.txt format)</param>
        /// <param name="assembly">Assembly to browse for the resource</param>
        /// <returns>A stream of that resource</returns>
        public static Stream GetEmbeddedFile(string fileName, Assembly assembly)
        {
            string assemblyName = assembly.GetName().Name;
            // Slashes and backslashes become dots, so "Templates\a.txt" in assembly MyLib is looked up as
            // "MyLib.Templates.a.txt". This only matches when the project's default namespace
            // equals the assembly's simple name. GetManifestResourceStream returns null when
            // nothing matches, and the match is case-sensitive.
            fileName = fileName.TrimStart('/').Replace('\\', '.').Replace('/', '.');
            // The resource name contains the project namespace in it.
            return assembly.GetManifestResourceStream(assemblyName + "." + fileName);
        }

        /// <summary>
        /// Get content of embedded file from assemblies in the context
        /// </summary>
        /// <param name="fileName">Name of the file to read. The file name should be relative to the root namespace (in [/]folder1/file1.txt format)</param>
        /// <returns>String with the content of the file</returns>
        public static string GetEmbeddedFileContent(string fileName)
        {
            return GetEmbeddedFileContent(fileName, Assembly.GetCallingAssembly());
        }

        /// <summary>
        /// Get content of embedded file from specific assembly
        /// </summary>
        /// <param name="fileName">Name of the file to read. The file name should be relative to the root namespace (in [/]folder1/file1.txt format)</param>
        /// <param name="assembly">Assembly containing the file to read</param>
        /// <returns>String with the content of the file</returns>
        public static string GetEmbeddedFileContent(string fileName, Assembly assembly)
        {
            Stream stream = GetEmbeddedFile(fileName, assembly);
            if (stream == null)
                return null;

            // StreamReader detects a byte order mark and otherwise decodes the content as UTF-8.
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Extrats embedded resource from the assembly of the calling class and writes it to a local file
        /// </summary>
        /// <param name="embeddedFileName">TName of embedded file to be found</param>
        /// <param name="outputFileName">Name of file to write into</param>
        public static void WriteEmbeddedFile(string embeddedFileName, string outputFileName)
        {
            WriteEmbeddedFile(embeddedFileName, outputFileName, Assembly.GetCallingAssembly());
        }

        /// <summary>
        /// Extrats embedded resource from specified assembly and writes it to a local file
        /// </summary>
        /// <param name="embeddedFileName">TName of embedded file to be found</param>
        /// <param name="outputFileName">Name of file to write into</param>
        /// <param name="assembly">Assembly to search for embedded file</param>
        public static void WriteEmbeddedFile(string embeddedFileName, string outputFileName, Assembly assembly)
        {
            // A missing resource throws FileNotFoundException that carries the resource path
            // given.
            Stream stream = GetEmbeddedFile(embeddedFileName, assembly);
            if (stream == null)
                throw new FileNotFoundException(embeddedFileName);

            using(StreamReader reader = new StreamReader(stream))
            {
                // StreamWriter(path) creates or overwrites the file and writes UTF-8. Copying line
                // by line rewrites every line ending as Environment.NewLine and always ends the
                // file with one, so the output is re-encoded text rather than a byte copy.
                using (StreamWriter writer = new StreamWriter(outputFileName))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        writer.WriteLine(line);
                }                
            }
        }
    }
}
