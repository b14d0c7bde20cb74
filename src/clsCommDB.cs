/*
 * Appends time-stamped lines to the log file given at construction; psbログ出力ERR joins the program
 * ID, the SQL and the exception message, if any, into one such line.
 */
using System;
using System.IO;

namespace Frmモニター明細
{
	// 共通ＤＢ：ログファイル出力
	public class clsCommDB
	{
		public string mstrLogFile;

		public clsCommDB(string strLogFile)
		{
			this.mstrLogFile = strLogFile;
		}

		public void psbログ出力(string strMsg)
		{
			File.AppendAllText(this.mstrLogFile, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss ") + strMsg + Environment.NewLine);
		}

		// ＥＲＲ：プログラムＩＤ、ＳＱＬ、メッセージ
		public void psbログ出力ERR(string strPGMID, string strSQL, Exception ex)
		{
			this.psbログ出力("ERR" + strPGMID + "," + strSQL + (ex == null ? "" : "," + ex.Message));
		}
	}
}
