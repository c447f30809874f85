/*
 * Small helpers for the migration form. They turn {display, value} string pairs into a two-column
 * key/value DataTable, create a folder only when it is absent, and write a UTF-8 text file that
 * reports 0 or 9 instead of throwing. They also map .NET type names to the one-letter S/N/T codes.
 */
using System;
using System.Data;
using System.IO;
using System.Text;

namespace InsMigrationV3
{
    public class Utility
    {
        //{ 표시값, 값 } 배열을 key/value DataTable로 변환
        public DataTable ArrayToDataTable(string[][] _data)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("key");
            dt.Columns.Add("value");

            foreach (string[] pair in _data)
            {
                // Each pair needs at least two items: item 0 goes to key and item 1 to value.
                // Extra items are dropped, and a shorter array throws IndexOutOfRangeException.
                dt.Rows.Add(pair[0], pair[1]);
            }

            return dt;
        }

        //폴더가 없으면 생성
        public void makeFd(string _path)
        {
            if (!Directory.Exists(_path))
            {
                Directory.CreateDirectory(_path);
            }
        }

        //텍스트 파일 생성 (정상 0, 오류 9)
        public int makeFileText(string _text, string _path, string _fileName)
        {
            try
            {
                // Overwrites any file of that name. A missing folder also ends in 9, so makeFd is
                // the step that makes the path exist.
                File.WriteAllText(Path.Combine(_path, _fileName), _text, Encoding.UTF8);
                return 0;
            }
            catch (Exception)
            {
                return 9;
            }
        }

        //.NET 컬럼타입 구분 (S:문자, N:숫자, T:일자, 그 외 "")
        public string GetDatatype_MSToMS(string _typeName)
        {
            // Matches Type.Name exactly and case-sensitively. For example typeof(int).Name "Int32"
            // gives N, while "Object" or "Byte[]" gives an empty string.
            switch (_typeName)
            {
                case "String":
                case "Char":
                case "Guid":
                case "Boolean":
                case "TimeSpan":
                    return "S";
                case "Byte":
                case "Int16":
                case "Int32":
                case "Int64":
                case "Decimal":
                case "Double":
                case "Single":
                    return "N";
                case "DateTime":
                    return "T";
                default:
                    return "";
            }
        }
    }
}
