using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;


public class XMLOp   {


	/// <summary>
	/// Serializes by runtime type and overwrites any file already at path.
	/// </summary>
	public static void Serialize(System.Object item, string path) {
		// Create a new stream to write to the file
		XmlSerializer serializer = new XmlSerializer(item.GetType() );
		StreamWriter wFileStream = new StreamWriter(path);
		serializer.Serialize(wFileStream.BaseStream, item);
		wFileStream.Close();
	}

}
