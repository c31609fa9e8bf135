/*
 * Holds an ordered collection of block sequences that can be fetched or replaced by name, and
 * saves or loads the whole list as XML through XmlSerializer. The file-path overloads of Save and
 * Load only open a stream and hand it to the TextWriter and TextReader overloads, which do the
 * serializing.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    public class BlockSequenceList : Collection<BlockSequence>
    {
        public BlockSequenceList()
        {
        }

        /// <summary>
        /// Single throws when no sequence, or more than one, has the name, so names must be unique
        /// for lookup; the setter overwrites the matching item in place.
        /// </summary>
        public BlockSequence this[string name]
        {
            get
            {
                var x =
                    from s in this
                    where s.Name == name
                    select s;
                return x.Single();
            }
            set
            {
                var x =
                    from s in this
                    where s.Name == name
                    select s;
                this[IndexOf(x.Single())] = value;
            }
        }

        public void Save(string fileName)
        {
            // Passing false overwrites an existing file rather than appending to it.
            using (TextWriter tw = new StreamWriter(fileName, false))
            {
                Save(tw);
                tw.Close();
            }
        }

        public void Save(TextWriter writer)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(BlockSequenceList));
            serializer.Serialize(writer, this);
        }

        public static BlockSequenceList Load(string fileName)
        {
            using (TextReader tr = new StreamReader(fileName))
            {
                return Load(tr);
            }
        }

        static void serializer_UnknownElement(object sender, XmlElementEventArgs e)
        {
            var help = e.ExpectedElements;
        }

        public static BlockSequenceList Load(TextReader reader)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(BlockSequenceList));
            // The handler only reads the expected element names, so XML elements with no matching
            // member are passed over.
            deserializer.UnknownElement += new XmlElementEventHandler(
                                        delegate(object sender, XmlElementEventArgs e)
                                        {
                                            var help = e.ExpectedElements;
                                        });
            var result = deserializer.Deserialize(reader) as BlockSequenceList;
            // Closes the reader it was given, so callers cannot reuse it afterwards.
            reader.Close();
            return result;
        }
    }
}
