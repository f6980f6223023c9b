/*
 * Reflection record for one parsed column; Info is read as a field or a property according to
 * IsField.
 */
using System;
using System.Reflection;

//ParseData用：一列对应的字段或属性
struct PropertyMetadata
{
    public MemberInfo Info;     //FieldInfo或PropertyInfo
    public bool IsField;
    public Type Type;           //字段或属性的类型
}
