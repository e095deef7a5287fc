/*
 * ArrayList of XML nodes used as a stack; Pop on an empty list throws.
 */
using UnityEngine;
using System.Collections;

public class XMLNodeList: ArrayList
{
	public XMLNodeList ()
	{
	}
	
	public XMLNode Pop()
	{
		XMLNode returnValue = this[Count - 1] as XMLNode;
		RemoveAt(Count - 1);
		return returnValue;
	}
	
	public void Push(XMLNode node)
	{
		Add(node);
	}
}
