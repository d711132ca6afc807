/*
 * Reads and writes objects as XML with XmlSerializer. LoadFromXML reads from a stream the caller
 * keeps, or from a file given relative to the game's content folder (read through TitleContainer;
 * '\' separators are accepted), giving null when that file is not there. SaveToXML writes to a
 * stream the caller keeps.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public static class XMLHelper
    {
        public static object LoadFromXML(Type in_Type, Stream in_Stream)
        {
            XmlSerializer serializer = new XmlSerializer(in_Type);
            return serializer.Deserialize(in_Stream);
        }

        public static object LoadFromXML(Type in_Type, string in_Path, Game in_Game)
        {
            Stream stream;
            try
            {
                stream = TitleContainer.OpenStream(Path.Combine(in_Game.Content.RootDirectory, in_Path));
            }
            catch (FileNotFoundException)
            {
                return null;
            }
            using (stream)
            {
                return LoadFromXML(in_Type, stream);
            }
        }

        public static void SaveToXML(object in_Object, Stream in_Stream)
        {
            XmlSerializer serializer = new XmlSerializer(in_Object.GetType());
            serializer.Serialize(in_Stream, in_Object);
        }
    }
}
