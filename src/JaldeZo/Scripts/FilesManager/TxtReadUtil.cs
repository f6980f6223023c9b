/*
 * Loads a text asset from Resources and splits it on '\n', so any '\r' stays at the end of each
 * line.
 */
using UnityEngine;
 
public class TxtReadUtil
{
    public static string[] ReadFromFileInResources(string fileName)
    {
        string txt = Resources.Load(fileName).ToString();    //读取存于Resources目录中的txt文件
        string[] data_strs = txt.Split('\n');//分割
        return data_strs;
    }
}
