/*
 * Reads XML text either from a Resources text asset by name or from a given TextAsset, and returns
 * what XMLParser.Parse builds from it.
 */
using UnityEngine;
using System;

public class XMLFileReader : MonoBehaviour
{
	public XMLFileReader ()
	{
	}
	
	/// <summary>
	/// A missing resource gives a null string to the parser.
	/// </summary>
	public XMLNode GetXMLFromFile(string _fileName)
	{
		string fileContent = LoadFile(_fileName);
		return XMLParser.Parse(fileContent);
	}
	
	public XMLNode GetXMLFromTextAsset(TextAsset _asset)
	{
		string fileContent = _asset.text;
		return XMLParser.Parse( fileContent );
	}
	
    private string LoadFile(string _fileName)
	{
        TextAsset asset = (TextAsset)Resources.Load(_fileName);
		if(asset == null)
		{
			MonoBehaviour.print( "warning, asset not found: " + _fileName );
			// A missing asset prints a warning and yields null instead of throwing.
			return null;
		}
		return asset.text;
	}
	
}
