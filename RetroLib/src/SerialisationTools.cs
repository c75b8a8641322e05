/*
 * Saves an object graph to a file and reads it back with BinaryFormatter, closing the stream even
 * when serialization fails. Saving overwrites the file. Fields marked NonSerialized, such as
 * DocLab's cluster lists, come back null.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace RetroLib
{
    public class SerialisationTools
    {
        //fonctions generales 
        static public void Serialisation(string nomDuFichier, object o)
        {
            FileStream fs = new FileStream(nomDuFichier, FileMode.Create);
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fs, o);
            }
            finally
            {
                fs.Close();
            }
        }


        static public object Deserialisation(string nomDuFichier)
        {
            // FileMode.Open throws when the file does not exist.
            FileStream fs = new FileStream(nomDuFichier, FileMode.Open);
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                return (bf.Deserialize(fs));
            }
            finally
            {
                fs.Close();
            }
        }
    }

}
