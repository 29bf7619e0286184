/*
 * Stores arbitrary serializable objects as Base64 text of BinaryFormatter output, either in
 * PlayerPrefs under a key (Save/Load) or as a returned string (Encode/Decode). All four methods
 * share one static formatter, so any change to its settings affects every call.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Runtime.Serialization;

public class PlayerPrefsSerializer 
{  
    public static BinaryFormatter bf = new BinaryFormatter();
    
    /// <summary>
    /// Assigning any value, true or false, replaces the formatter's surrogate selector with a new
    /// empty one.
    /// </summary>
    public static bool handleNonSerializable
    {
        set
        {
            bf.SurrogateSelector = new SurrogateSelector();            
        }
    }
    
    public static void Save(string prefKey, object serializableObject) {
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, serializableObject);
        string serialized = System.Convert.ToBase64String(ms.ToArray()); 
        PlayerPrefs.SetString (prefKey, serialized);  
    }    

    /// <summary>
    /// A missing key yields default(T), so Load&lt;bool&gt; on an unset key returns false and Load
    /// of a reference type returns null.
    /// </summary>
    public static T Load<T>(string prefKey) {
        if (!PlayerPrefs.HasKey(prefKey)) {
            return default(T);
        }
        String serialized = PlayerPrefs.GetString (prefKey);       
        MemoryStream inputStream = new MemoryStream(System.Convert.FromBase64String(serialized));
        // The cast throws if the stored object is not a T.
        T deSerializedObject = (T)bf.Deserialize(inputStream);
        return deSerializedObject;
    }
    
    public static String Encode(object serializableObject) {
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, serializableObject);
        String serialized = System.Convert.ToBase64String(ms.ToArray());
        return serialized;
    }
    
    /// <summary>
    /// Input must be Base64 produced by Encode or Save; other text makes FromBase64String throw a
    /// FormatException.
    /// </summary>
    public static T Decode<T>(String serialized) {
        MemoryStream inputStream = new MemoryStream(System.Convert.FromBase64String(serialized));
        T deSerializedObject = (T)bf.Deserialize(inputStream);
        return deSerializedObject;
    }
}
