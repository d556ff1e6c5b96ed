/*
 * Loads an XML text asset from Resources and returns the children of the document's second
 * top-level node, or null when the asset is missing.
 */
using UnityEngine;
using System.Xml;

public class XmlReader
{
	private static void loadXMLFromAssest(string fileName)
	{
		XmlDocument doc = new XmlDocument ();
		
		TextAsset resourceFile = Resources.Load<TextAsset>(fileName);
		
		doc.LoadXml (resourceFile.text);
	}

	public static XmlNodeList loadXmlData(string fileName)
	{
		Debug.Log (fileName);
		XmlDocument doc = new XmlDocument ();

		TextAsset resourceFile = Resources.Load<TextAsset> (fileName);
		
		if(resourceFile != null)
		{
			doc.LoadXml (resourceFile.text);

			return doc.ChildNodes.Item (1).ChildNodes;
		}

		return null;
	}
}
