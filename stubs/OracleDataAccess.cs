// 代用品：Oracle.DataAccess.Client（ODP.NET）のうち、このプログラムが呼ぶ所だけ。
// ここには Oracle サーバーが無いため、各呼出しを NuGet の MySqlConnector で MariaDB へ渡す。
// 渡す前に、FROM の「, TABLE 別名」とその (+) 条件を LEFT JOIN に、:name パラメータを @name に書き換える。
// (+) と JOIN が混ざった SQL は、Oracle と同じく受け付けない。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Oracle.DataAccess.Client
{
	public class OracleConnection
	{
		internal MySqlConnection mobjConn;
		/// <summary>
		/// The string goes to MySqlConnection, so it must be in MySQL form; ODP.NET expects an
		/// Oracle connection string.
		/// </summary>
		public OracleConnection(string strConn) { this.mobjConn = new MySqlConnection(strConn); }
		public void Open() { this.mobjConn.Open(); }
		public void Close() { this.mobjConn.Close(); }
	}

	public class OracleParameterCollection
	{
		internal MySqlParameterCollection mobjParams;
		/// <summary>
		/// This stub binds by name and returns nothing; in ODP.NET, Add returns the new
		/// OracleParameter, and OracleCommand binds by position unless BindByName is set.
		/// </summary>
		public void Add(string strName, object objValue) { this.mobjParams.AddWithValue(strName, objValue); }
		public void Clear() { this.mobjParams.Clear(); }
	}

	public class OracleCommand
	{
		private MySqlCommand mobjCmd = new MySqlCommand();
		public string CommandText { get; set; }
		public OracleConnection Connection { get; set; }
		public OracleParameterCollection Parameters { get; }
		public OracleCommand() { this.Parameters = new OracleParameterCollection { mobjParams = this.mobjCmd.Parameters }; }

		public OracleDataReader ExecuteReader()
		{
			this.mobjCmd.Connection = this.Connection.mobjConn;
			this.mobjCmd.CommandText = FncSQL変換(this.CommandText);
			return new OracleDataReader(this.mobjCmd.ExecuteReader());
		}

		// (+) 条件を別名ごとに集めて「, TABLE 別名」を LEFT JOIN に、文字列の外の :name を @name に
		private static string FncSQL変換(string strSQL)
		{
			if (strSQL.Contains("(+)") && Regex.IsMatch(strSQL, @"\bJOIN\b")) throw new InvalidOperationException("(+) と JOIN は混在できない");
			var dicJoin = new Dictionary<string, List<string>>();
			// Example: "FROM SITZM A, TENPO Z WHERE A.KAISYA = 1 AND A.TENPO = Z.TENPO (+)"
			// becomes "FROM SITZM A LEFT JOIN TENPO Z ON (A.TENPO = Z.TENPO) WHERE A.KAISYA = 1".
			strSQL = Regex.Replace(strSQL, @"\s+AND\s+([\w.]+)\s*=\s*((\w+)\.\w+)\s*\(\+\)", m => {
				if (!dicJoin.ContainsKey(m.Groups[3].Value)) dicJoin[m.Groups[3].Value] = new List<string>();
				dicJoin[m.Groups[3].Value].Add(m.Groups[1].Value + " = " + m.Groups[2].Value);
				return "";
			});
			strSQL = Regex.Replace(strSQL, @",\s*(\w+)\s+(\w+)\b", m => !dicJoin.ContainsKey(m.Groups[2].Value) ? m.Value
				: " LEFT JOIN " + m.Groups[1].Value + " " + m.Groups[2].Value + " ON (" + string.Join(" AND ", dicJoin[m.Groups[2].Value]) + ")");
			return Regex.Replace(strSQL, @"'(?:[^']|'')*'|:(\w+)", m => m.Groups[1].Success ? "@" + m.Groups[1].Value : m.Value);
		}
	}

	// MySqlDataReader へ渡すだけの読取り（DataTable.Load 用）
	public class OracleDataReader : DbDataReader
	{
		private MySqlDataReader r;
		internal OracleDataReader(MySqlDataReader objReader) { this.r = objReader; }
		public override void Close() => this.r.Close();
		public override DataTable GetSchemaTable() => this.r.GetSchemaTable();
		public override int Depth => this.r.Depth;
		public override int FieldCount => this.r.FieldCount;
		public override bool HasRows => this.r.HasRows;
		public override bool IsClosed => this.r.IsClosed;
		public override int RecordsAffected => this.r.RecordsAffected;
		public override object this[int i] => this.r[i];
		public override object this[string name] => this.r[name];
		public override bool GetBoolean(int i) => this.r.GetBoolean(i);
		public override byte GetByte(int i) => this.r.GetByte(i);
		public override long GetBytes(int i, long o, byte[] b, int bo, int n) => this.r.GetBytes(i, o, b, bo, n);
		public override char GetChar(int i) => this.r.GetChar(i);
		public override long GetChars(int i, long o, char[] b, int bo, int n) => this.r.GetChars(i, o, b, bo, n);
		public override string GetDataTypeName(int i) => this.r.GetDataTypeName(i);
		public override DateTime GetDateTime(int i) => this.r.GetDateTime(i);
		public override decimal GetDecimal(int i) => this.r.GetDecimal(i);
		public override double GetDouble(int i) => this.r.GetDouble(i);
		public override IEnumerator GetEnumerator() => this.r.GetEnumerator();
		public override Type GetFieldType(int i) => this.r.GetFieldType(i);
		public override float GetFloat(int i) => this.r.GetFloat(i);
		public override Guid GetGuid(int i) => this.r.GetGuid(i);
		public override short GetInt16(int i) => this.r.GetInt16(i);
		public override int GetInt32(int i) => this.r.GetInt32(i);
		public override long GetInt64(int i) => this.r.GetInt64(i);
		public override string GetName(int i) => this.r.GetName(i);
		public override int GetOrdinal(string name) => this.r.GetOrdinal(name);
		public override string GetString(int i) => this.r.GetString(i);
		public override object GetValue(int i) => this.r.GetValue(i);
		public override int GetValues(object[] values) => this.r.GetValues(values);
		public override bool IsDBNull(int i) => this.r.IsDBNull(i);
		public override bool NextResult() => this.r.NextResult();
		public override bool Read() => this.r.Read();
	}
}
