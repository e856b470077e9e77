/*
 * Maps between SQL text, DataTable rows and objects by reflecting over a type's public fields. The
 * create and insert builders write one column or placeholder per field, GetParmas returns field
 * values in that same GetFields order, and GetResultValue copies one row back into a new instance
 * by matching column names to field names. An insert statement and its parameter arrays must be
 * built from the same type so each value lines up with its "?". The select builders read the table
 * name and key columns from a DNData instance.
 */
using System;
using System.Collections.Generic;
namespace Assets.database{
	public class QueryUtil{
		public QueryUtil(){
		}
		/// <summary>
		/// Returns false with a freshly constructed T when the table has no rows. Otherwise it
		/// fills fields one by one and returns false at the first field type it has no conversion
		/// for, leaving the fields before it already set.
		/// </summary>
		public static bool GetResultValue<T>(int rowIndex, DataTable data, out T rtnValue) where T : src.datas.DNData,new(){
			System.Type type = typeof(T);
			rtnValue = new T();
			if (data.Rows.Count == 0){
				return false;
			}
			// String and primitive T take the first column's value by a direct cast, not a
			// conversion.
			if (type == typeof(string)){
				rtnValue = (T)data.Rows[rowIndex][data.Columns[0]];
			}else if (type.IsPrimitive) {
				rtnValue = (T)data.Rows[rowIndex][data.Columns[0]];
			}else{
				// Each public field is read from the column of the same name, and Convert lets the
				// stored value differ in type, e.g. a long 5 becomes int 5.
				System.Reflection.FieldInfo[] fieldInfoList = type.GetFields();
				foreach (System.Reflection.FieldInfo fieldInfo in fieldInfoList){
					object value = data.Rows[rowIndex][fieldInfo.Name];
					if (fieldInfo.FieldType == typeof(byte)){
						fieldInfo.SetValue(rtnValue, Convert.ToByte(value));
					}else if (fieldInfo.FieldType == typeof(sbyte)){
						fieldInfo.SetValue(rtnValue, Convert.ToSByte(value));
					}else if (fieldInfo.FieldType == typeof(short)){
						fieldInfo.SetValue(rtnValue, Convert.ToInt16(value));
					}else if (fieldInfo.FieldType == typeof(int)){
						fieldInfo.SetValue(rtnValue, Convert.ToInt32(value));
					}else if (fieldInfo.FieldType == typeof(long)){
						fieldInfo.SetValue(rtnValue, Convert.ToInt64(value));
					}else if (fieldInfo.FieldType == typeof(string)){
						fieldInfo.SetValue(rtnValue, Convert.ToString(value));
					}else if (fieldInfo.FieldType == typeof(float)){
						fieldInfo.SetValue(rtnValue, Convert.ToSingle(value));
					}else if (fieldInfo.FieldType == typeof(double)){
						fieldInfo.SetValue(rtnValue, Convert.ToDouble(value));
					}else if (fieldInfo.FieldType == typeof(UInt16)){
						fieldInfo.SetValue(rtnValue, Convert.ToUInt16(value));
					}else if (fieldInfo.FieldType == typeof(UInt32)){
						fieldInfo.SetValue(rtnValue, Convert.ToUInt32(value));
					}else if (fieldInfo.FieldType == typeof(UInt64)){
						fieldInfo.SetValue(rtnValue, Convert.ToUInt64(value));
					}else if (fieldInfo.FieldType == typeof(DateTime)){
						// ParseExact throws unless the text has exactly this layout.
						fieldInfo.SetValue(rtnValue, DateTime.ParseExact(Convert.ToString(value), "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
					}else{
						return false;
					}
				}
			}
			return true;
		}
		
		public static string GetCreateTableQuery<T>(string tableName, string primaryKey) where T : class {
			System.Type type = typeof(T);
			// Strings become TEXT, floats REAL, byte and Int16 get their own type names, and every
			// other primitive gets INTEGER, all NOT NULL.
			string retq = "CREATE TABLE " + tableName + "(";
			System.Reflection.FieldInfo[] fieldInfoList = type.GetFields();
			foreach (System.Reflection.FieldInfo fieldInfo in fieldInfoList){
				if (fieldInfo.FieldType == typeof(string)){
					retq += fieldInfo.Name + " TEXT NOT NULL,";
				}else if (fieldInfo.FieldType == typeof(float)){
					retq += fieldInfo.Name + " REAL NOT NULL,";
				}else if (fieldInfo.FieldType.IsPrimitive){
					if (fieldInfo.FieldType == typeof(byte)){
						retq += fieldInfo.Name + " TINYINT NOT NULL,";
					}else if (fieldInfo.FieldType == typeof(Int16)){
						retq += fieldInfo.Name + " SAMLLINT NOT NULL,";
					}else{
						retq += fieldInfo.Name + " INTEGER NOT NULL,";
					}
				}else{
					// Any other field type, DateTime included, stops the build with an exception.
					throw new System.Exception("Unsupported Type Exception : " + fieldInfo.FieldType.Name);
				}
			}
			// The last column's trailing comma separates it from this clause, and primaryKey is
			// inserted as given. E.g. fields id:int, name:string with table "t" and key "id" give
			// "CREATE TABLE t(id INTEGER NOT NULL,name TEXT NOT NULL, PRIMARY KEY (id))".
			retq += " PRIMARY KEY (" + primaryKey + "))";
			return retq;
		}
		public static string GetInsertTableQuery<T>() where T : src.datas.DNData,new(){
			// The new instance is used only to read the table name.
			return GetInsertTableQuery<T>(new T().getTableName());
		}
		public static string GetInsertTableQuery<T>(string tableName) where T : class {
			System.Type type = typeof(T);
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
			sb.Append("INSERT INTO ").Append(tableName).Append("(");
			sb2.Append(") VALUES(");
			System.Reflection.FieldInfo[] fieldInfoList = type.GetFields();
			foreach (System.Reflection.FieldInfo fieldInfo in fieldInfoList){
				sb.Append(fieldInfo.Name).Append(",");
				sb2.Append("?,");
			}
			// Drops the trailing comma of each list, so fields id and name give "INSERT INTO
			// t(id,name) VALUES(?,?)".
			sb.Remove(sb.Length - 1, 1);
			sb2.Remove(sb2.Length - 1, 1);
			sb.Append(sb2).Append(")");
			return sb.ToString();
		}
		public static object[] GetParmas<T>(T obj) where T : class {
			// Fields come from typeof(T), not obj's runtime type, so extra fields declared on a
			// derived class are left out.
			System.Type type = typeof(T);
			System.Reflection.FieldInfo[] fieldInfoList = type.GetFields();
			object[] retv = new object[fieldInfoList.Length];
			for (int i = 0; i < fieldInfoList.Length; i++) {
				retv[i] = fieldInfoList[i].GetValue(obj);
			}
			return retv;
		}
		/// <summary>
		/// Builds one array per item, keeping list order; an empty list gives an empty result.
		/// </summary>
		public static List<object[]> GetParmas<T>(List<T> obj) where T : class {
			List<object[]> retq = new List<object[]>();
			for (int i = 0; i < obj.Count; i++) {
				retq.Add(GetParmas(obj[i]));
			}
			return retq;
		}
		public static string GetDSDataSelectQuery<T>(params object[] primaryKeys) where T : src.datas.DNData,new() {
			src.datas.DNData obj = new T();
			System.Text.StringBuilder retV = new System.Text.StringBuilder("SELECT * FROM ")
				.Append(obj.getTableName()).Append(" WHERE ");
			string[] pKeys = obj.getPrimaryKey();
			// Throws when no keys are declared or the argument count differs; keys a and b give
			// "SELECT * FROM t WHERE a=? AND b=? ".
			if (pKeys == null || pKeys.Length != primaryKeys.Length) {
				throw new System.Exception("파라메터 갯수와 PK 갯수가 다릅니다.");
			} else {
				retV.Append(pKeys[0]).Append("=? ");
				for (int i = 1; i < pKeys.Length; i++) {
					retV.Append("AND ").Append(pKeys[i]).Append("=? ");
				}
			}
			return retV.ToString();
		}
		/// <summary>
		/// Filters only on the first key column and writes the ids into the text, e.g. [3,7] gives
		/// "... WHERE id IN (3, 7)".
		/// </summary>
		public static string GetDSDataSelectQuery<T>(List<int> param) where T : src.datas.DNData, new() {
			src.datas.DNData obj = new T();
			System.Text.StringBuilder retV = new System.Text.StringBuilder("SELECT * FROM ")
				.Append(obj.getTableName()).Append(" WHERE ");
			retV.Append(obj.getPrimaryKey()[0]).Append(" IN (");
			for(int i=0;i<param.Count;i++) {
				retV.Append(param[i]);
				if (i < param.Count - 1) {
					retV.Append(", ");
				}
			}
			retV.Append(")");
			return retV.ToString();
		}
		/// <summary>
		/// Returns false with 0 on an empty table; otherwise it casts the first column of row
		/// rowIndex to int.
		/// </summary>
		public static bool GetResultValueInt(int rowIndex, DataTable data, out int rtnValue){
			rtnValue = 0;
			if (data.Rows.Count == 0){
				return false;
			}
			rtnValue = (int)data.Rows[rowIndex][data.Columns[0]];
			return true;
		}
	}
}
