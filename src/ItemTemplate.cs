/*
 * Serializable description of an item kind: the id matched against saved and slot ids, its icon,
 * the animal target it serves, and its properties.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemTemplate {
	public int id;
	public Texture2D icon;
	public AnimalTargetType targetType;
	public Properties properties;
	
	public override string ToString() {
		return "ItemTemplate: id=" + id +
			" icon=" + icon + 
			" targetType=" + targetType +
			" properties=" + properties;
	}
}
