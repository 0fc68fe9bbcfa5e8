/*
 * Stores an Entity tree in PlayerPrefs under one key, as Base64 text of gzip-compressed UTF-8 XML.
 * The constructor reads the key and parses it with LoadProgress. SaveProgress runs the same chain
 * in reverse, writing through Entity.ToXmlString. Exceptions on either path are logged, not
 * thrown.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.IO.Compression;

[System.Serializable]
public class PlayerProgress
{
	private string prefId;
	private Entity root;
	
	public PlayerProgress(string key)
	{
		this.prefId = key;
		this.root = this.LoadProgress(PlayerPrefs.GetString(key));
	}
	
	private string SaveProgress()
	{
		MemoryStream stream = null;
		GZipStream display = null;
		StreamWriter buffer = null;
		try
		{
			stream = new MemoryStream(2048);
			display = new GZipStream(stream, CompressionMode.Compress);
			buffer = new StreamWriter(display, Encoding.UTF8);
			this.root.ToXmlString(buffer);
			// Closing the writer flushes it and closes the gzip stream, which writes the gzip
			// footer before ToArray copies the bytes; ToArray still works on the closed
			// MemoryStream.
			buffer.Close();
			PlayerPrefs.SetString(this.prefId, Convert.ToBase64String(stream.ToArray()));
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}
		finally
		{
			// Disposing the outermost stream disposes the ones it wraps, so only the first
			// non-null stream in the chain needs disposing.
			if(buffer != null) buffer.Dispose();
			else if(display != null) display.Dispose();
			else if(stream != null) stream.Dispose();
		}
		return null;
	}
	
	private Entity LoadProgress(string data)
	{
		MemoryStream buf = null;
		GZipStream dis = null;
		XmlReader rdr = null;
		try
		{
			var bin = Convert.FromBase64String(data);
			buf = new MemoryStream(bin);
			dis = new GZipStream(buf, CompressionMode.Decompress);
			rdr = XmlReader.Create(dis);
			Entity root = null;
			// auxilary
			Entity current = null;
			// Each element start creates a node under the current one and descends to it; an end
			// element climbs back to the parent.
			while(rdr.Read())
			{
				switch(rdr.NodeType)
				{
					case XmlNodeType.Element:
					{
						var id = rdr.GetAttribute("id");
						if(id == null) id = rdr.Name;
						// Until an element with id "root" is met, root is null, so nodes created
						// before it become their own roots.
						current = new Entity(rdr.Name, id, current, root);
						// Only the element whose id, or name when id is absent, is "root" becomes
						// the returned tree.
						if(id == "root") root = current;
						// load attributes; the id is the entity's own, and ToXmlString writes it again
						for(var n = 0; n < rdr.AttributeCount; n++)
						{
							rdr.MoveToAttribute(n);
							if(rdr.Name != "id") current.SetAttribute(rdr.Name, rdr.Value);
						}
					}
					break;
					
					case XmlNodeType.EndElement:
					{
						current = current.parent;
					}
					break;
				}
			}
			return root;
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}
		finally
		{
			if(rdr != null) rdr.Close();
			else if(dis != null) dis.Dispose();
			else if(buf != null) buf.Dispose();
		}
		
		return null;
	}
}
