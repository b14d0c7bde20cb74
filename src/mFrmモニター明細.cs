/*
 * Shows SITZM rows in two grids. On load the form reads its settings, opens the connection, builds
 * the list SQL and fills the upper grid. Each change of the current list row builds a second query
 * for that row's KAISYA and DENP and fills the lower grid. Per-column settings (fetch flag, sort
 * rank, From–To range) live in arrays indexed by the column's position in gstr列名. Both queries
 * share gcmdMate, and each build clears its parameters first, so the list's range parameters are
 * gone once a row is selected.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Oracle.DataAccess.Client;
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Windows.Forms;

namespace Frmモニター明細
{
	public partial class mFrmモニター明細
	{
		// 項目：取得フラグ、並び順、条件（From～To）
		internal struct typPara
		{
			/// <summary>
			/// Set only in gPara取得M, for each name listed under 取得項目.
			/// </summary>
			public bool blnGetFlag;
			/// <summary>
			/// Set only in gPara基本: the 1-based position of the column in 並び順, or 0 when the column
			/// is not listed.
			/// </summary>
			public int intOrderBy;
			/// <summary>
			/// A non-null strFrom is what makes subSITZM_Where add a BETWEEN for this column; strTo
			/// is bound as given.
			/// </summary>
			public string strFrom;
			public string strTo;
		}

		// 項目番号（subSITZM_Item の番号）ごとの列名
		private static readonly string[] gstr列名 = ",KAISYA,S_DATE,TENPO,KUBN,MKUBN,SIIRE,SEQ,DDATE,DENP,GYO,BGYO,TANTO,MAKER,BUMON,JAN,TOKUBAI,HAHOU,ITAK,TAXKUBN,KOSU,DKIN,DKINS,DKINN,UKIN,UKINS,UKINN,DKEI,DKEIS,DKEIN,UKEI,UKEIS,UKEIN,ZKOSIN,SETDATE,HENDATE,DELDATE,KOSDATE,KOSTIME,TNMTNO,PGMID,HINBAN,COLONO,SIZENO,KISETU,KKEI,KKEIS,KKEIN,PKEIN,NDATE,HSDATE,HDENP,HGYO,MGYO,CYOUAI,COLOR,SSIZE,SIZEPAT,MPOS,,,,,,,,,,,,,WDKIN,SENDFLAG,CLASS,HINBAN_N,COLOR_N,TEIKA,SDKIN,SDKINS,SDKINN,SDKEI,SDKEIS,SDKEIN,SKKEI,SKKEIS,SKKEIN,,,,,,,,,,TAXNO,TAXRATE,TAXNO_D,TAXRATE_D".Split(',');

		private const int C_商品 = 3;
		private bool[] mblnTable = new bool[C_商品 + 1];
		/// <summary>
		/// Both arrays have one slot per entry of gstr列名, so Array.IndexOf on a name gives its
		/// slot; the loops below start at slot 1.
		/// </summary>
		private typPara[] gPara取得M = new typPara[gstr列名.Length];
		private typPara[] gPara基本 = new typPara[gstr列名.Length];
		/// <summary>
		/// subSITZM_Order reads positions 1 to mintOrder_Max as slots of gstr列名; position 0 is
		/// never read.
		/// </summary>
		private int[] mintOrder = new int[gstr列名.Length];
		private int mintOrder_Max;

		/// <summary>
		/// subSITZM_Where and subSITZM_Order append with +=, so whatever Where and Order already
		/// hold stays in front of the new clauses.
		/// </summary>
		private string mstrSQLM, mstrSQLM_Head, mstrSQLM_Item, mstrSQLM_From, mstrSQLM_Where, mstrSQLM_Order;
		private string mstrSQLT, mstrSQLT_From, mstrSQLT_Where;
		internal DataTable mdtbDataM = new DataTable();
		internal DataTable mdtbDataT = new DataTable();
		internal DataGridView mdgvM = new DataGridView();
		internal DataGridView mdgvT = new DataGridView();

		private OracleConnection gcnnMate;
		private OracleCommand gcmdMate = new OracleCommand();
		private clsCommDB gobjCommDB;
		private string gstrPGMID = "モニター明細";
		internal bool gblnCancel;

		// 設定
		private int gintIni会社, mintKAISYA_F, mintKAISYA_T, gint抽出区分, gintBaraType, gintSyohnTenpoLock;
		private bool mblnKAISYA_FT, gblnSIIRE_ERR, gblnInBRILALIO, gblnReadJANNM;
		private string gstrNothingJANNM;

		/// <summary>
		/// Windows Forms needs the UI thread to run in a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new mFrmモニター明細());
		}

		public mFrmモニター明細()
		{
			this.Text = "モニター明細";
			this.Size = new System.Drawing.Size(1000, 600);
			this.mdgvM.Dock = DockStyle.Fill;
			this.mdgvM.ReadOnly = true;
			this.mdgvM.AllowUserToAddRows = false;
			this.mdgvT.Dock = DockStyle.Bottom;
			this.mdgvT.ReadOnly = true;
			this.mdgvT.AllowUserToAddRows = false;
			this.mdgvT.Height = 200;
			// Docking is laid out from the last-added control back, so mdgvT takes its 200 pixels
			// at the bottom first and mdgvM fills the rest; with the Add calls swapped, the list
			// would lie under the detail grid.
			this.Controls.Add(this.mdgvM);
			this.Controls.Add(this.mdgvT);
			// Load starts subLoad, so nothing connects until the form is shown; the tests call
			// subLoad directly instead.
			this.Load += this.mFrmモニター明細_Load;
			this.mdgvM.SelectionChanged += this.mdgvM_SelectionChanged;
		}

		private void mFrmモニター明細_Load(object sender, EventArgs e)
		{
			this.subLoad(ConfigurationManager.AppSettings);
		}

		//
		// 設定読込、接続、一覧取得
		//
		internal void subLoad(NameValueCollection objIni)
		{
			int I;
			// The connection is opened only after every setting has been parsed, so a bad setting
			// throws before any connection is made.
			this.gcnnMate = new OracleConnection(objIni["Mate"]);
			this.gobjCommDB = new clsCommDB(objIni["ログ"]);
			// A missing key reads as null, which Conversions.ToInteger turns into 0; a non-numeric
			// value throws.
			this.gintIni会社 = Conversions.ToInteger(objIni["会社"]);
			// Both bounds must be non-empty; with only one of them set, the range stays off and
			// mintKAISYA_F/T stay 0.
			this.mblnKAISYA_FT = !string.IsNullOrEmpty(objIni["会社From"]) && !string.IsNullOrEmpty(objIni["会社To"]);
			if (this.mblnKAISYA_FT) {
				this.mintKAISYA_F = Conversions.ToInteger(objIni["会社From"]);
				this.mintKAISYA_T = Conversions.ToInteger(objIni["会社To"]);
			}
			this.gint抽出区分 = Conversions.ToInteger(objIni["抽出区分"]);
			// Only the exact text "1" switches these flags on; a missing key gives null, which is
			// not equal to "1".
			this.gblnSIIRE_ERR = objIni["仕入ERR"] == "1";
			this.gintBaraType = Conversions.ToInteger(objIni["バラ区分"]);
			this.gblnInBRILALIO = objIni["店反映"] == "1";
			this.gblnReadJANNM = objIni["商品名"] == "1";
			this.gstrNothingJANNM = objIni["商品名なし"];
			this.gintSyohnTenpoLock = Conversions.ToInteger(objIni["商品店舗ロック"]);
			// Each listed name must appear in gstr列名; an unknown name gives index -1, and the
			// array access throws IndexOutOfRangeException.
			foreach (string strCol in FncList(objIni["取得項目"])) {
				this.gPara取得M[Array.IndexOf(gstr列名, strCol)].blnGetFlag = true;
			}
			string[] strOrder = FncList(objIni["並び順"]);
			for (I = 0; I < strOrder.Length; I++) {
				// Example: 並び順 "DENP,GYO" gives DENP rank 1 and GYO rank 2; unlisted columns keep
				// rank 0.
				this.gPara基本[Array.IndexOf(gstr列名, strOrder[I])].intOrderBy = I + 1;
			}
			// 条件：列名=From～To
			foreach (string strJoken in FncList(objIni["条件"])) {
				// Example: "DENP=150~250" splits on '=' and '~' into DENP, 150 and 250. An entry
				// without '~' has no third part, so strFT[2] throws. Entries are separated by
				// commas, so a bound cannot contain one.
				string[] strFT = Array.ConvertAll(strJoken.Split('=', '~'), s => s.Trim());
				I = Array.IndexOf(gstr列名, strFT[0]);
				this.gPara基本[I].strFrom = strFT[1];
				this.gPara基本[I].strTo = strFT[2];
			}

			this.gcnnMate.Open();
			subORDER_Get();
			subMake_SQL_SITZM();
			FncDATA_GetM();
			this.mdgvM.DataSource = this.mdtbDataM;
		}

		// カンマ区切りの設定
		private static string[] FncList(string strList)
		{
			// Null gives an empty array. Empty items between commas are dropped and each item is
			// trimmed, so "DENP, GYO" gives DENP and GYO.
			return Array.ConvertAll((strList ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), s => s.Trim());
		}

		// ＳＱＬクリエイト：WHERE部（条件 From～To）

		private void subSITZM_Where()
		{
			int I;
			// Clearing first drops the parameters of any earlier query on the shared command.
			this.gcmdMate.Parameters.Clear();
			// UBound is the last index, Length - 1, and slot 0 is skipped. Example: a DENP range
			// (slot 9) appends " AND A.DENP BETWEEN :F9 AND :T9" and binds F9 and T9. The slot
			// number keeps each column's parameter names distinct, and the values never enter the
			// SQL text.
			for (I = 1; I <= Information.UBound(this.gPara基本, 1); I++) {
				if (this.gPara基本[I].strFrom != null) {
					this.mstrSQLM_Where += " AND A." + gstr列名[I] + " BETWEEN :F" + I + " AND :T" + I;
					this.gcmdMate.Parameters.Add("F" + I, this.gPara基本[I].strFrom);
					this.gcmdMate.Parameters.Add("T" + I, this.gPara基本[I].strTo);
				}
			}
		}

		// ＳＱＬクリエイト：ORDER部

		private void subSITZM_Order()
		{
			int I;
			// KAISYA always leads the sort. Example: with mintOrder_Max 2 and slots 9 and 10 in
			// positions 1 and 2, the result is "A.KAISYA ,A.DENP ,A.GYO".
			this.mstrSQLM_Order += "A.KAISYA";
			for (I = 1; I <= this.mintOrder_Max; I++) {
				this.mstrSQLM_Order += " ,A." + gstr列名[this.mintOrder[I]];
			}
		}

		//
		// 一覧の行選択：明細
		//
		private void mdgvM_SelectionChanged(object sender, EventArgs e)
		{
			// With no current row, or a list fetched without DENP, there is no slip to show, and
			// the detail grid keeps what it had.
			if (this.mdgvM.CurrentRow == null || !this.mdtbDataM.Columns.Contains("DENP")) {
				return;
			}
			// The grid is bound to a DataTable, so DataBoundItem is a DataRowView; its Row must
			// also have a KAISYA column, or the indexer below throws.
			subMake_SQL_SITZT(((DataRowView)this.mdgvM.CurrentRow.DataBoundItem).Row);
			FncDATA_GetT();
			this.mdgvT.DataSource = this.mdtbDataT;
		}

		// ＳＱＬクリエイト：明細

		private void subMake_SQL_SITZT(DataRow objRow)
		{
			string strHead = " SELECT A.* ";
			this.mstrSQLT_From = " FROM  SITZM A ";
			this.mstrSQLT_Where = " WHERE A.KAISYA = :KAISYA AND A.DENP = :DENP ";
			// This removes the list query's range parameters from the shared gcmdMate; only KAISYA
			// and DENP stay bound.
			this.gcmdMate.Parameters.Clear();
			this.gcmdMate.Parameters.Add("KAISYA", objRow["KAISYA"]);
			this.gcmdMate.Parameters.Add("DENP", objRow["DENP"]);

			//  店に反映
			if (this.gblnInBRILALIO) {
				subTENPO_Table_ADD_ZT();
				strHead += " ,Z.SCD ";
			}
			this.mstrSQLT = strHead + this.mstrSQLT_From + this.mstrSQLT_Where + " ORDER BY A.GYO ";
		}
	}
}
