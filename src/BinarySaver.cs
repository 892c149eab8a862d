/*
 * Writes an object graph to a file with the .NET binary formatter and reads it back. Load returns
 * null when the file is absent. Serialization errors are logged and rethrown, and the stream is
 * closed through finally whether or not the call succeeds.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class BinarySaver
{
    public static void Save(object obj, string fileName)
    {
        // FileMode.Create replaces any existing file of the same name.
        Stream stream = new FileStream(fileName, FileMode.Create);
        BinaryFormatter bformatter = new BinaryFormatter();

        try
        {
            bformatter.Serialize(stream, obj);
        }
        catch (System.Runtime.Serialization.SerializationException ex)
        {
            Debug.Log("Failed to serialize. Reason: " + ex.Message);
            throw;
        }
        finally
        {
            stream.Close();
        }
    }

    public static object Load(string fileName)
    {
        // A missing file yields null rather than an exception, so callers must handle a null
        // result.
        if (!File.Exists(fileName))
            return null;

        Stream stream = new FileStream(fileName, FileMode.Open);
        object obj = null;

        try
        {
            BinaryFormatter bformatter = new BinaryFormatter();
            obj = bformatter.Deserialize(stream);
        }
        catch (System.Runtime.Serialization.SerializationException ex)
        {
            Debug.Log("Failed to deserialize. Reason: " + ex.Message);
            throw;
        }
        finally
        {
            stream.Close();
        }

        return obj;

    }
}
