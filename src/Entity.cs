/*
 * Keeps a tree of named nodes with string attributes, where each node gets its parent and root in
 * its constructor and registers itself with that parent, so building nodes top-down assembles the
 * tree. Children are keyed by id, and attribute values are stored as text that the typed getters
 * parse back, giving defaults for absent names. ToXmlString writes a node and then its children
 * recursively, in dictionary order, as one XML document.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.IO.Compression;

[System.Serializable]
public class Entity
{
	private string _name;
	private string _id;
	private Entity _parent;
	private Entity _root;
	private Dictionary<string, string> _attributes;
	private Dictionary<string, Entity> _children;
	
	public Entity(string name, string id, Entity parent, Entity root)
	{
		_name = name;
		_id = id;
		_parent = parent;
		// A null root makes the node its own root, so a top-level node heads its tree and
		// descendants can be handed it.
		_root = root!=null ? root : this;
		// Registration happens during construction, so a sibling with an existing id makes
		// Dictionary.Add throw out of this constructor.
		if(_parent!=null) _parent.AddChild(this);
	}
	
	public virtual string           name   { get { return _name;   } }
	public virtual string           id     { get { return _id;     } }
	public virtual Entity           parent { get { return _parent; } }
	public virtual Entity           root   { get { return _root;   } }
	
	public virtual void SetAttribute(string name, string value)
	{
		if(_attributes == null) _attributes = new Dictionary<string, string>();
		// The indexer overwrites, so setting a name twice keeps the last value.
		_attributes[name] = value;
	}

	public virtual void SetAttribute(string name, int value)
	{
		SetAttribute(name, value.ToString());
	}

	public virtual void AddChild(Entity child)
	{
		if(_children == null) _children = new Dictionary<string, Entity>();
		_children.Add(child.id, child);
	}
	
	public virtual Entity GetChild(string id)
	{
		// The indexer throws KeyNotFoundException for an unknown id rather than returning null.
		return _children[id];
	}

	public virtual string GetString(string name)
	{
		var value = string.Empty;
		// TryGetValue sets its out argument to null on a miss, so an absent name yields null, not
		// the empty string set above.
		_attributes.TryGetValue(name, out value);
		return value;
	}
	
	public virtual bool GetBoolean(string name)
	{
		var value = false;
		var text = string.Empty;
		// bool.Parse accepts "True" or "false" in any letter case and throws FormatException for
		// anything else.
		if(_attributes.TryGetValue(name, out text))
			value = bool.Parse(text);
		return value;
	}
	
	public virtual float GetFloat(string name)
	{
		var value = 0f;
		var text = string.Empty;
		if(_attributes.TryGetValue(name, out text))
			value = float.Parse(text);
		return value;
	}
	
	public virtual int GetInteger(string name)
	{
		var value = 0;
		var text = string.Empty;
		if(_attributes.TryGetValue(name, out text))
			value = int.Parse(text);
		return value;
	}
	
	public virtual void ToXmlString(StreamWriter output)
	{
		// Only the outermost call, on a node without a parent, writes the XML declaration.
		if(_parent == null)
			output.Write(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>");
		
		output.Write(@"<");
		output.Write(_name);
			// The id is written only when it differs from the name; LoadProgress falls back to the
			// element name when id is absent, which restores the same id.
			if(_name != _id)
			{
				output.Write(@" id=""");
				output.Write(_id);
				output.Write(@"""");
			}
			if(_attributes != null) 
			{
				foreach(string key in _attributes.Keys)
				{
					output.Write(@" ");
					output.Write(key);
					output.Write(@"=""");
					// Values are escaped for XML, while names and keys are written as they are.
					output.Write(System.Security.SecurityElement.Escape(_attributes[key]));
					output.Write(@"""");
				}
			}
		// A node with no children closes itself, for example <item id="a" x="1" />.
		if(_children != null)
		{
			output.Write(@">");
			foreach(var child in _children.Keys)
				_children[child].ToXmlString(output);
			output.Write(@"</");
			output.Write(_name);
			output.Write(@">");
		}
		else output.Write(" />");
	}
}
