/*
 * Turns comma-separated text lines into objects of a given type by reflection. The first line read
 * is a header whose names are matched against the type's public fields and properties. Each later
 * line becomes a new instance whose matching members GetValue parses from text. AddObjectMetadata
 * builds the member lookup once per type and caches it in a static dictionary shared by every
 * loader.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Cached reflection info for one type: a map from member name to PropertyMetadata, the element
/// type of a string indexer, and whether the type is a dictionary.
/// </summary>
struct ObjectMetadata
{
	private Type element_type;
	private bool is_dictionary;
	private IDictionary<string, PropertyMetadata> properties;
	
	public Type ElementType {
		get { return element_type; }
		set { element_type = value; }
	}
	
	public bool IsDictionary {
		get { return is_dictionary; }
		set { is_dictionary = value; }
	}
	
	public IDictionary<string, PropertyMetadata> Properties {
		get { return properties; }
		set { properties = value; }
	}
}

public class ParseData
{
    /// <summary>
    /// Filled lazily, one entry per type, and never cleared.
    /// </summary>
    private static IDictionary<Type, ObjectMetadata> object_metadata = new Dictionary<Type, ObjectMetadata>();

	/// <summary>
	/// Returns num instances built from the rows after values[startRow]. For example, startRow 0
	/// and num 3 read the header values[0] and data rows values[1] to values[3]. Fewer than
	/// startRow + num + 1 lines throws IndexOutOfRangeException.
	/// </summary>
	public static object[] ParseObjects(Type type, string[] values, int startRow, int num)
	{
		AddObjectMetadata(type); //添加（检索）Object 类型 中的 字段或者属性

		ObjectMetadata t_object_metadata = object_metadata[type]; //第三个参数 类型

		object[] obs = new object[num];

		string[] titles = values[startRow].Split(',');		//列名，即每列代表的数据名称 
		// Only the first Length - 1 columns are read, so the last header column is never used.
		// With header "ID,name,x", col is 2 and only ID and name are set. A data row with fewer
		// cells than col throws.
		int col = titles.Length - 1;	//列数
		
		for(int i = 0; i < num; i++){
			string[] vals = values[i + startRow + 1].Split(',');	//数值
			// Needs a public parameterless constructor; members with no column keep their initial
			// values, such as the empty lists created in field initialisers.
			obs[i] = Activator.CreateInstance(type); //创建了一个type类型(就是以参数名命名)的类型的对象

			for (int j = 0; j < col; j++)
            { //读取每个对象对应的列数（多列不用的 是为了支持策划可能增加不用的列）
				string key = titles[j];
				string vs = vals[j];

				// Header names that match no member are skipped. Matching is case-sensitive on the
				// exact text, so a name with stray spaces or a trailing '\r' does not match.
				if (t_object_metadata.Properties.ContainsKey(key))//此类型对前参数对应的类有没有这列的属性，没有则不读
				{
					PropertyMetadata prop_data = t_object_metadata.Properties[key];

					if (prop_data.IsField)
                       { ((FieldInfo)prop_data.Info).SetValue(obs[i], GetValue(vs, prop_data.Type));}
					else {
						PropertyInfo p_info = (PropertyInfo)prop_data.Info;

						// Read-only properties are skipped without error.
						if (p_info.CanWrite)
                            { p_info.SetValue(obs[i], GetValue(vs, prop_data.Type), null);}
					}
				}
			}
		}
		return obs;
	}

	#region 添加（检索）Object
    /// <summary>
    /// Builds the member map once per type; later calls return early.
    /// </summary>
    private static void AddObjectMetadata(Type type)
    { //检测传入的类型有没有这个对象 
		if (object_metadata.ContainsKey(type))
			return;
						
		ObjectMetadata data = new ObjectMetadata();//创建一个类型的对象
		
		if (type.GetInterface("System.Collections.IDictionary") != null)
			data.IsDictionary = true;
		
		data.Properties = new Dictionary<string, PropertyMetadata>();
        foreach (PropertyInfo p_info in type.GetProperties ())//尝试每一个属性
        {
			// Indexers are reflected under the name Item. They never become columns, and only a
			// one-parameter string indexer records its type.
			if (p_info.Name == "Item")//是不是一个可索引的成员属性
            { //可跳过
                ParameterInfo[] parameters = p_info.GetIndexParameters();

				if (parameters.Length != 1)
                        { continue;}
 
				if (parameters[0].ParameterType == typeof(string))
					data.ElementType = p_info.PropertyType;
			} 
            else {
                PropertyMetadata p_data = new PropertyMetadata();
				p_data.Info = p_info;
				p_data.Type = p_info.PropertyType;
                //添加类型属性
				data.Properties.Add(p_info.Name, p_data);
			}
		}		
        
        // Public fields, including inherited ones such as those of MissionBaseOriData, are mapped
        // too.
        foreach (FieldInfo f_info in type.GetFields())
        {//尝试字段，不接受方法
			PropertyMetadata p_data = new PropertyMetadata();
			p_data.Info = f_info;
			p_data.IsField = true;
			p_data.Type = f_info.FieldType;
            data.Properties.Add(f_info.Name, p_data);
        }

        // A type that is already present keeps its existing entry.
        try { object_metadata.Add(type, data); }
        catch (ArgumentException) { }
    }
	#endregion
 
	#region 转换
	/// <summary>
	/// Converts one cell to the member's type; any type other than the eight listed returns null.
	/// The parse calls throw FormatException on bad text, for example int.Parse("") for an empty
	/// int cell.
	/// </summary>
	private static object GetValue(string v, Type type)
    {
		if (typeof(string) == type)		{			return v;		}					
		if (typeof(int) == type)		{			return Int32.Parse(v);		}		
		if (typeof(float) == type)		{			return float.Parse(v);		}		
		if (typeof(bool) == type)		{			return bool.Parse(v);		}		
		if (typeof(double) == type)		{			return double.Parse(v);		}
		if (typeof(List<int>) == type)        {            return ParseIntList(v, type);        }
		if (typeof(List<float>) == type)	{	return ParseFloatList(v, type);	}
		if (typeof(List<string>) == type)	{	return ParseStringList(v, type);	}
		
		return null;
	}
	
	/// <summary>
	/// Splits on single spaces, so "3 5 8" gives [3, 5, 8]; an empty cell or a doubled space yields
	/// an empty piece, which int.Parse rejects.
	/// </summary>
	private static object ParseIntList(string str, Type type)
    {
		string[] data_strs = str.Split(' ');

        List<int> ints = new List<int>();
        for (int i = 0; i < data_strs.Length; i++)
        {
            ints.Add(int.Parse(data_strs[i]));
        }
        return ints;
	}
	/// <summary>
	/// Splits the same way as ParseIntList and parses each piece as a float.
	/// </summary>
	private static object ParseFloatList(string str, Type type)
	{
		string[] data_strs = str.Split(' ');
		
		List<float> data = new List<float>();
		for (int i = 0; i < data_strs.Length; i++) {
			data.Add(float.Parse(data_strs[i]));
		}
		return data;
	}
	/// <summary>
	/// Unlike the numeric lists, empty pieces are kept, so "" gives a one-element list holding an
	/// empty string.
	/// </summary>
	private static object ParseStringList(string str, Type type)
	{
		string[] data_strs = str.Split(' ');
		
		List<string> datas = new List<string>();
		for (int i = 0; i < data_strs.Length; i++) {
			datas.Add(data_strs[i]);
		}
		return datas;
	}
	#endregion 
}   
