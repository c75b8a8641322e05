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
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(fs, o);
            fs.Close();
        }


        static public object Deserialisation(string nomDuFichier)
        {
            FileStream fs = new FileStream(nomDuFichier, FileMode.Open);
            BinaryFormatter bf = new BinaryFormatter();
            object o = bf.Deserialize(fs);
            fs.Close();
            return (o);
        }
    }

}
