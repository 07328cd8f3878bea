/*
 * Caches a type's instance fields, public and non-public, by name so their values and types can be
 * looked up by string. ReflectionCacheEntry must run first. The three lookups read the map it
 * builds and return null for an unknown name.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReflectionDict
{
    const BindingFlags FieldBindingFlags = BindingFlags.GetField
                                            | BindingFlags.SetField
                                            | BindingFlags.Instance
                                            | BindingFlags.NonPublic
                                            | BindingFlags.Public;
   
   
    public IDictionary<string, FieldInfo> mFieldMap{get;private set;}   
   

    public void ReflectionCacheEntry(System.Type t)
    {
        FieldInfo[] fieldInfo = t.GetFields(FieldBindingFlags);
        IDictionary<string, FieldInfo> infoMap = new Dictionary<string, FieldInfo>(fieldInfo.Length);
        for (int i = 0; i < fieldInfo.Length; ++i) {
            FieldInfo Info = fieldInfo[i];
            string key;
            key = Info.Name;
            // Auto-property backing fields are named like "<Name>k__BackingField"; for
            // "<mFieldMap>k__BackingField" the '>' is at index 10, so the key becomes "mFieldMap".
            if (key[0] == '<') {
                int count;
                if ((count = key.IndexOf('>')) > 1) {
                    key = key.Substring(1, count - 1);
                }
            }
            // Indexer assignment lets a later field with the same key replace an earlier one
            // instead of throwing.
            infoMap[key] = Info;
        }
        mFieldMap = infoMap;
        
    }
   
    public object getDataFromAttriName(string attriName,object mObj)
    {
        if (mObj != null && mFieldMap.ContainsKey(attriName))
        {
            FieldInfo fi = mFieldMap[attriName];
            object data =  fi.GetValue(mObj);
            return data;
        }
        // Also returned when mObj is null, which callers cannot tell apart from a null field
        // value.
        return null;
    }
    
    public Type getTypeFromAttriName(string attriName)
    {
        if (mFieldMap.ContainsKey(attriName))
        {
            FieldInfo fi = mFieldMap[attriName];
        
            return fi.FieldType;
        }
    
        return null;
    }
    
    public FieldInfo getFieldInfoFromAttriName(string attriName)
    {
        if (mFieldMap.ContainsKey(attriName))
        {
            FieldInfo fi = mFieldMap[attriName];        
            return fi;
        }    
        return null;
    }
    
}
