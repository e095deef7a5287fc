/*
 * Hashtable-based XML node that resolves '>'-separated paths. A name segment looks up a key. After
 * a key holding an XMLNodeList, the next segment is read as a list index.
 */
using System;
using UnityEngine;
using System.Collections;

public class XMLNode : Hashtable
{
	public XMLNode ()
	{
	}
	
	public XMLNodeList GetNodeList(string path)
	{
		return GetObject(path) as XMLNodeList;
	}
	
	public XMLNode GetNode(string path)
	{
		return GetObject(path) as XMLNode;
	}
	
	public string GetValue(string path)
	{
		return GetObject(path) as string;
	}
	
	private object GetObject(string path)
	{
		XMLNode node = this;
        XMLNodeList list = null;
		bool bList = false;
        object returnVal = null;

		String[] target = path.Split('>');
		for(int i = 0; i < target.Length; i++)
		{
			if (bList)
			{
                // A non-numeric segment makes int.Parse throw, as does an index beyond the list.
                returnVal = node = list[int.Parse(target[i])] as XMLNode;
				bList = false;
			}
			else
			{
                returnVal = node[target[i]];
				
				if (returnVal is XMLNodeList)
				{
					list = returnVal as XMLNodeList;
					bList = true;
				}
				else
				{
                    // A missing key or plain value before the last segment ends the walk early and
                    // returns it, null for a missing key.
                    if(i != target.Length-1)
                    {
                        string wantedPath = string.Empty;
                        for(int j =0; j <= i; j++)
                        {
                            wantedPath = wantedPath + ">" + target[j];
                        }

                        Debug.Log("xml path search truncated. Wanted: " + path + " got: " + wantedPath);
                    }
					return returnVal;
				}
			}
		}
		
		// A path ending on a list key returns the list; one ending on an index returns that node.
		if (bList)
		{
			return list;
		}
		return node;
	}
}
