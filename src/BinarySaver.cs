using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class BinarySaver
{
	
    /// <summary>
    /// FileMode.Create truncates any existing file first, so a failed serialization leaves it
    /// damaged. The error is logged, then rethrown unchanged.
    /// </summary>
    public static void Save(object obj, string fileName)
	{
		
        // a FileStream is needed to read or write a file
        FileStream fileStream = new FileStream(fileName, FileMode.Create); // create the file
        BinaryFormatter binaryFormatter = new BinaryFormatter();
		
		try{
			binaryFormatter.Serialize(fileStream, obj);
		}
		catch(SerializationException e) { //a serialization error occurred
			
			Debug.Log("Failed to serialize. Reason: " + e.Message);
			throw;
		}
		finally{
			fileStream.Close(); //close the filestream
		}
    }

    /// <summary>
    /// Returns null both for a missing file and for a stored null. Only serialization errors are
    /// logged; IO failures propagate unlogged.
    /// </summary>
    public static object Load(string fileName)
	{
        if (File.Exists(fileName))
		{
            // a FileStream is needed to read or write a file
            FileStream fileStream = new FileStream(fileName, FileMode.Open); // open the file
            object obj = null;
			
			try{
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				obj = binaryFormatter.Deserialize(fileStream);
			}
			catch(SerializationException e) { //a deserialization error occurred
				Debug.Log("Failed to deserialize. Reason: " + e.Message);
				throw;
			}
			finally {
				fileStream.Close();
			}

			return obj;
        }
        return null;
    }
}
