using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Windows.Forms;

namespace Frmモニター明細
{
	public partial class mFrmモニター明細 : System.Windows.Forms.Form
	{
		// SYOHNテーブル連結

		private void subSYOHN_Add()
		{
			// This is an outer join, so list rows without a matching product still appear, with
			// D.NM null. It runs at most once per SQL build because of the mblnTable[C_商品] check;
			// a second call would repeat alias D.
			mstrSQLM_From += " , SYOHN D ";
			mstrSQLM_Where += " AND A.KAISYA = D.KAISYA(+)";
			// With the lock off, each row takes the product name of its own store. Otherwise it
			// always takes the SYOHN row of store 0, whatever A.TENPO is.
			if (gintSyohnTenpoLock == 0) {
				mstrSQLM_Where += " AND A.TENPO  = D.TENPO(+)";
			} else {
				mstrSQLM_Where += " AND 0 = D.TENPO(+)";
			}
			mstrSQLM_Where += " AND A.JAN    = D.CD(+)";
			mblnTable[C_商品] = true;
		}

		//
		// テーブル判定フラグＣｌｅａｒ
		//
		private void subTable_Chk_Clear()
		{
			int I;
			// Index 0 is never used; the flags run from 1 to C_商品. This must run before the join
			// adders, because a stale flag would skip a join whose FROM text was just reset.
			for (I = 1; I <= C_商品; I++) {
				this.mblnTable[I] = false;
			}
		}
		//
		// オーダー順設定
		//
		private void subORDER_Get()
		{
			int I;
			// This inverts the sort positions so that mintOrder[position] = item number. With 並び順
			// "DENP,GYO", items 9 and 10 get positions 1 and 2, so mintOrder[1]=9, mintOrder[2]=10
			// and mintOrder_Max=2.
			for (I = 1; I <= Information.UBound(gPara基本, 1); I++) {
				if (this.gPara基本[I].intOrderBy != 0) {
					this.mintOrder[this.gPara基本[I].intOrderBy] = I;
					if (this.gPara基本[I].intOrderBy > this.mintOrder_Max) {
						this.mintOrder_Max = this.gPara基本[I].intOrderBy;
					}
				}
			}
		}

		// TENPO マスタ連結

		private void subTENPO_Table_ADD_Z()
		{
			// The join is on the list row's own store. A store missing from TENPO shows as 0
			// through the NVL on Z.SCD.
			this.mstrSQLM_From += " , TENPO Z ";
			this.mstrSQLM_Where += " AND A.KAISYA = Z.KAISYA(+)";
			this.mstrSQLM_Where += " AND A.TENPO  = Z.CD(+)";
		}

		private void subTENPO_Table_ADD_Y()
		{
			this.mstrSQLM_From += " , TENPO Y ";
			this.mstrSQLM_Where += " AND A.KAISYA = Y.KAISYA(+)";
			this.mstrSQLM_Where += " AND A.ATEN   = Y.CD(+)";
		}

		/// <summary>
		/// This is the same join for the detail SQL, which keeps its own FROM and WHERE strings.
		/// </summary>
		private void subTENPO_Table_ADD_ZT()
		{
			this.mstrSQLT_From += " , TENPO Z ";
			this.mstrSQLT_Where += " AND A.KAISYA = Z.KAISYA(+)";
			this.mstrSQLT_Where += " AND A.TENPO  = Z.CD(+)";
		}

		//
		// データ取得処理：マスタ
		//      戻り値    100:件数 0 ,-1:ERR
		//
		private int FncDATA_GetM()
		{
			Oracle.DataAccess.Client.OracleDataReader objOraDataReader = null; // ＲＥＡＤＥＲオブジェクト
			int intCNT = 0; // 件数
			try {
				// ログファイル出力
				this.gobjCommDB.psbログ出力(this.mstrSQLM);

				// gcmdMate is shared with the detail query. The bind values used here are whatever
				// subSITZM_Where left in Parameters, so mstrSQLM must be built right before this
				// call.
				this.gcmdMate.CommandText = this.mstrSQLM;
				this.gcmdMate.Connection = this.gcnnMate;

				// 
				// データ取得
				// 
				objOraDataReader = this.gcmdMate.ExecuteReader();

				// データテーブル ＦＩＬＬ
				this.mdtbDataM.Load(objOraDataReader, System.Data.LoadOption.PreserveChanges);

				// Unlike mdtbDataT, this table is not cleared first, so a repeated call would add
				// to the rows already there and count them.
				intCNT = this.mdtbDataM.Rows.Count;

				// ログファイル出力  
			} catch (Exception) {
				objOraDataReader?.Close();
				// Only the program ID and SQL reach the log, not the exception text; gblnCancel
				// reports the failure.
				this.gobjCommDB.psbログ出力ERR("," + this.gstrPGMID, this.mstrSQLM, null);
				this.gblnCancel = true;
				return -1;
			}

			// オブジェクト クローズ
			objOraDataReader.Close();

			return intCNT;
		}

		//
		// データ取得処理：明細
		//      戻り値    100:件数 0 ,-1:ERR
		//
		private int FncDATA_GetT()
		{
			Oracle.DataAccess.Client.OracleDataReader objOraDataReader = null; // ＲＥＡＤＥＲオブジェクト
			int intCNT = 0; // 件数
			try {
				this.gcmdMate.CommandText = this.mstrSQLT;
				this.gcmdMate.Connection = this.gcnnMate;

				// 
				// データ取得
				// 
				objOraDataReader = this.gcmdMate.ExecuteReader();

				// テーブルをクリア
				this.mdtbDataT.Clear();

				// データテーブル ＦＩＬＬ
				this.mdtbDataT.Load(objOraDataReader, System.Data.LoadOption.PreserveChanges);

				// Clearing the table beforehand means each selected row shows only its own slip.
				// Clear removes rows only, so columns from an earlier load stay.
				intCNT = this.mdtbDataT.Rows.Count;

				// ログファイル出力  
			} catch (Exception) {
				objOraDataReader?.Close();
				this.gobjCommDB.psbログ出力ERR("," + this.gstrPGMID, this.mstrSQLT, null);
				this.gblnCancel = true;
				return -1;
			}

			// オブジェクト クローズ
			objOraDataReader.Close();

			return intCNT;
		}

		//
		// ＳＱＬクリエイト：マスタ
		//

		private void subMake_SQL_SITZM()
		{
			// ＳＱＬ消去
			this.mstrSQLM = "";

			// ヘッダ
			this.mstrSQLM_Head = " SELECT NVL(A.KAISYA,0) AS KAISYA ";

			// ヘッダ：ITEM部
			this.mstrSQLM_Item = "";

			// ＦＲＯＭ
			this.mstrSQLM_From = " FROM  SITZM A ";

			// ＷＨＥＲＥ
			if (!this.mblnKAISYA_FT) {
				// 単一会社
				this.mstrSQLM_Where = " WHERE  NVL(A.KAISYA, 0 ) = " + Conversions.ToString(this.gintIni会社);
			} else {
				// 複数会社
				this.mstrSQLM_Where = " WHERE  NVL(A.KAISYA, 0 ) BETWEEN " + Conversions.ToString(this.mintKAISYA_F) + " AND " + Conversions.ToString(this.mintKAISYA_T);
			}

			//  抽出区分
			if (this.gblnSIIRE_ERR == false)
			{
				// Only 0, 1, 2 and 9 add a DELDATE condition. Any other value leaves DELDATE
				// unfiltered.
				switch (this.gint抽出区分) {
					case 0:
						// 正常
						this.mstrSQLM_Where += " AND A.DELDATE = 0 ";
						break;
					case 1:
						// 正常、削除
						this.mstrSQLM_Where += "  AND A.DELDATE IN( 0, 1109 )";
						break;
					case 2:
						// 削除
						this.mstrSQLM_Where += "  AND A.DELDATE IN( 1109 )";
						break;
						// ３９０
					case 9:
						this.mstrSQLM_Where += "  AND A.DELDATE IN( 12345 )";
						break;
				}
			} else {
			// ＥＲＲ
				switch (this.gint抽出区分) {
					// These are the same sets as above plus DELDATE 99999999 for cases 0 to 2;
					// case 9 is identical in both branches.
					case 0:
						// 正常
						this.mstrSQLM_Where += "  AND A.DELDATE IN( 0, 99999999)";
						break;
					case 1:
						// 正常、削除
						this.mstrSQLM_Where += "  AND A.DELDATE IN( 0, 1109 ,99999999)";
						break;
					case 2:
						// 削除
						this.mstrSQLM_Where += "  AND A.DELDATE IN( 1109 ,99999999 )";
						break;
						// ３９０
					case 9:
						this.mstrSQLM_Where += "  AND A.DELDATE IN( 12345 )";
						break;
				}
			}

			// ORDERBY
			this.mstrSQLM_Order = " ORDER BY ";

			// テーブル判定フラグＣｌｅａｒ
			subTable_Chk_Clear();

			//  店に反映
			if (this.gblnInBRILALIO) {
				// Item 3 selects Z.SCD under this same flag, so this join and that branch must
				// stay in step.
				subTENPO_Table_ADD_Z();
			}

			// 売変区分
			if (this.gintBaraType==0) {
				// 金額バラ
				this.mstrSQLM_Where += " AND A.MKUBN IN ( 0 , 1 ) ";
			} else {
				// 数バラ
				this.mstrSQLM_Where += " AND A.MKUBN IN ( 0 , 2 ) ";
			}



			// ＳＱＬ文：ITEM部
			subSITZM_Item();

			// ＳＱＬ文：WHERE部
			subSITZM_Where();

			// ＳＱＬ文：ORDER部
			subSITZM_Order();


			// Head already selects KAISYA, so every Item piece starts with a comma. Order is
			// "ORDER BY A.KAISYA" followed by one ",A.<column>" per sort position.
			this.mstrSQLM = this.mstrSQLM_Head + this.mstrSQLM_Item + this.mstrSQLM_From + this.mstrSQLM_Where + this.mstrSQLM_Order;
		}

		// ＳＱＬクリエイト：ITEM部

		private void subSITZM_Item()
		{
			int I;
			// Item numbers are indexes into gstr列名 and must match the case numbers. Item 1,
			// KAISYA, has no case because the head selects it. Numbers without a case, such as 59
			// to 70, add nothing even if flagged.
			for (I = 1; I <= Information.UBound(this.gPara取得M, 1); I++) {
				if (this.gPara取得M[I].blnGetFlag) {
					switch (I) {
						case 2:
							this.mstrSQLM_Item += " ,NVL(A.S_DATE    ,0 )  AS  S_DATE ";
							break;
						case 3:
							// Under 店反映 the column holds Z.SCD but keeps the alias TENPO, so the
							// grid column name does not change.
							if (!this.gblnInBRILALIO) {
								this.mstrSQLM_Item += " ,NVL(A.TENPO     ,0 )  AS  TENPO  ";
							} else {
								this.mstrSQLM_Item += " ,NVL(Z.SCD       ,0 )  AS  TENPO  ";
							}
							break;
						case 4:
							this.mstrSQLM_Item += " ,NVL(A.KUBN      ,0 )  AS  KUBN   ";
							break;
						case 5:
							this.mstrSQLM_Item += " ,NVL(A.MKUBN     ,0 )  AS  MKUBN  ";
							break;
						case 6:
							this.mstrSQLM_Item += " ,NVL(A.SIIRE     ,0 )  AS  SIIRE  ";
							break;

						case 7:
							this.mstrSQLM_Item += " ,NVL(A.SEQ       ,0 )  AS  SEQ    ";
							break;
						case 8:
							this.mstrSQLM_Item += " ,NVL(A.DDATE     ,0 )  AS  DDATE  ";
							break;
						case 9:
							this.mstrSQLM_Item += " ,NVL(A.DENP      ,0 )  AS  DENP   ";
							break;
						case 10:
							this.mstrSQLM_Item += " ,NVL(A.GYO       ,0 )  AS  GYO    ";
							break;
						case 11:
							this.mstrSQLM_Item += " ,NVL(A.BGYO      ,0 )  AS  BGYO   ";
							break;

						case 12:
							this.mstrSQLM_Item += " ,NVL(A.TANTO     ,0 )  AS  TANTO  ";
							break;
						case 13:
							this.mstrSQLM_Item += " ,NVL(A.MAKER     ,0 )  AS  MAKER  ";
							break;
						case 14:
							this.mstrSQLM_Item += " ,NVL(A.BUMON     ,0 )  AS  BUMON  ";
							break;
						case 15:
							this.mstrSQLM_Item += " ,NVL(A.JAN       ,0 )  AS  JAN    ";
							break;
						case 16:
							this.mstrSQLM_Item += " ,NVL(A.TOKUBAI   ,0 )  AS  TOKUBAI";
							break;
						case 17:
							this.mstrSQLM_Item += " ,NVL(A.HAHOU     ,0 )  AS  HAHOU  ";
							break;
						case 18:
							this.mstrSQLM_Item += " ,NVL(A.ITAK      ,0 )  AS  ITAK   ";
							break;
						case 19:
							this.mstrSQLM_Item += " ,NVL(A.TAXKUBN   ,0 )  AS  TAXKUBN";
							break;

						case 20:
							this.mstrSQLM_Item += " ,NVL(A.KOSU      ,0 )  AS  KOSU   ";
							break;
						case 21:
							this.mstrSQLM_Item += " ,NVL(A.DKIN      ,0 )  AS  DKIN   ";
							break;
						case 22:
							this.mstrSQLM_Item += " ,NVL(A.DKINS     ,0 )  AS  DKINS  ";
							break;
						case 23:
							this.mstrSQLM_Item += " ,NVL(A.DKINN     ,0 )  AS  DKINN  ";
							break;
						case 24:
							this.mstrSQLM_Item += " ,NVL(A.UKIN      ,0 )  AS  UKIN   ";
							break;

						case 25:
							this.mstrSQLM_Item += " ,NVL(A.UKINS     ,0 )  AS  UKINS  ";
							break;
						case 26:
							this.mstrSQLM_Item += " ,NVL(A.UKINN     ,0 )  AS  UKINN  ";
							break;
						case 27:
							this.mstrSQLM_Item += " ,NVL(A.DKEI      ,0 )  AS  DKEI   ";
							break;
						case 28:
							this.mstrSQLM_Item += " ,NVL(A.DKEIS     ,0 )  AS  DKEIS  ";
							break;
						case 29:
							this.mstrSQLM_Item += " ,NVL(A.DKEIN     ,0 )  AS  DKEIN  ";
							break;

						case 30:
							this.mstrSQLM_Item += " ,NVL(A.UKEI      ,0 )  AS  UKEI   ";
							break;
						case 31:
							this.mstrSQLM_Item += " ,NVL(A.UKEIS     ,0 )  AS  UKEIS  ";
							break;
						case 32:
							this.mstrSQLM_Item += " ,NVL(A.UKEIN     ,0 )  AS  UKEIN  ";
							break;
						case 33:
							this.mstrSQLM_Item += " ,NVL(A.ZKOSIN    ,0 )  AS  ZKOSIN ";
							break;
						case 34:
							this.mstrSQLM_Item += " ,NVL(A.SETDATE   ,0 )  AS  SETDATE";
							break;

						case 35:
							this.mstrSQLM_Item += " ,NVL(A.HENDATE   ,0 )  AS  HENDATE";
							break;
						case 36:
							this.mstrSQLM_Item += " ,NVL(A.DELDATE   ,0 )  AS  DELDATE";
							break;
						case 37:
							this.mstrSQLM_Item += " ,NVL(A.KOSDATE   ,0 )  AS  KOSDATE";
							break;
						case 38:
							this.mstrSQLM_Item += " ,NVL(A.KOSTIME   ,0 )  AS  KOSTIME";
							break;
						case 39:
							this.mstrSQLM_Item += " ,NVL(A.TNMTNO    ,0 )  AS  TNMTNO ";
							break;

						case 40:
							this.mstrSQLM_Item += " ,NVL(A.PGMID   , ' ')  AS  PGMID ";
							break;
						case 41:
							this.mstrSQLM_Item += " ,NVL(A.HINBAN  , ' ')  AS  HINBAN ";
							break;
						case 42:
							this.mstrSQLM_Item += " ,NVL(A.COLONO    ,0 )  AS  COLONO ";
							break;
						case 43:
							this.mstrSQLM_Item += " ,NVL(A.SIZENO    ,0 )  AS  SIZENO ";
							break;
						case 44:
							this.mstrSQLM_Item += " ,NVL(A.KISETU    ,0 )  AS  KISETU ";
							break;

						case 45:
							this.mstrSQLM_Item += " ,NVL(A.KKEI      ,0 )  AS  KKEI   ";
							break;
						case 46:
							this.mstrSQLM_Item += " ,NVL(A.KKEIS     ,0 )  AS  KKEIS  ";
							break;
						case 47:
							this.mstrSQLM_Item += " ,NVL(A.KKEIN     ,0 )  AS  KKEIN  ";
							break;
						case 48:
							this.mstrSQLM_Item += " ,NVL(A.PKEIN     ,0 )  AS  PKEIN  ";
							break;
						case 49:
							this.mstrSQLM_Item += " ,NVL(A.NDATE     ,0 )  AS  NDATE  ";
							break;

						case 50:
							this.mstrSQLM_Item += " ,NVL(A.HSDATE    ,0 )  AS  HSDATE ";
							break;
						case 51:
							this.mstrSQLM_Item += " ,NVL(A.HDENP     ,0 )  AS  HDENP  ";
							break;
						case 52:
							this.mstrSQLM_Item += " ,NVL(A.HGYO      ,0 )  AS  HGYO   ";
							break;
						case 53:
							this.mstrSQLM_Item += " ,NVL(A.MGYO      ,0 )  AS  MGYO   ";
							break;
						case 54:
							this.mstrSQLM_Item += " ,NVL(A.CYOUAI    ,0 )  AS  CYOUAI ";
							break;

						case 55:
							this.mstrSQLM_Item += " ,NVL(A.COLOR    ,' ' ) AS COLOR ";
							break;
						case 56:
							this.mstrSQLM_Item += " ,NVL(A.SSIZE    ,' ' ) AS SSIZE ";
							break;
						case 57:
							this.mstrSQLM_Item += " ,NVL(A.SIZEPAT  ,0   ) AS SIZEPAT ";
							break;
						case 58:
							this.mstrSQLM_Item += " ,NVL(A.MPOS     ,0   ) AS MPOS  ";
							break;
						case 71:
							this.mstrSQLM_Item += " ,NVL(A.WDKIN    ,0   ) AS WDKIN   ";
							break;
						case 72:
							this.mstrSQLM_Item += " ,NVL(A.SENDFLAG ,0   ) AS SENDFLAG ";
							break;
						case 73:
							this.mstrSQLM_Item += " ,NVL(A.CLASS    ,0   ) AS CLASS ";
							break;
						case 74:
							this.mstrSQLM_Item += " ,NVL(A.HINBAN_N ,0   ) AS HINBAN_N ";
							break;
						case 75:
							this.mstrSQLM_Item += " ,NVL(A.COLOR_N  ,0   ) AS COLOR_N ";
							break;
						case 76:
							this.mstrSQLM_Item += " ,NVL(A.TEIKA    ,0   ) AS TEIKA ";
							break;
						case 77:
							this.mstrSQLM_Item += " ,NVL(A.SDKIN    ,0   ) AS SDKIN ";
							break;
						case 78:
							this.mstrSQLM_Item += " ,NVL(A.SDKINS    ,0   ) AS SDKINS ";
							break;
						case 79:
							this.mstrSQLM_Item += " ,NVL(A.SDKINN    ,0   ) AS SDKINN ";
							break;
						case 80:
							this.mstrSQLM_Item += " ,NVL(A.SDKEI    ,0   ) AS SDKEI ";
							break;
						case 81:
							this.mstrSQLM_Item += " ,NVL(A.SDKEIS    ,0   ) AS SDKEIS ";
							break;
						case 82:
							this.mstrSQLM_Item += " ,NVL(A.SDKEIN    ,0   ) AS SDKEIN ";
							break;
						case 83:
							this.mstrSQLM_Item += " ,NVL(A.SKKEI    ,0   ) AS SKKEI ";
							break;
						case 84:
							this.mstrSQLM_Item += " ,NVL(A.SKKEIS    ,0   ) AS SKKEIS ";
							break;
						case 85:
							this.mstrSQLM_Item += " ,NVL(A.SKKEIN    ,0   ) AS SKKEIN ";
							break;
						// 課税区分初期値対応
						case 95:
							this.mstrSQLM_Item += " ,COALESCE(A.TAXNO, 0) AS TAXNO ";
							break;
						case 96:
							this.mstrSQLM_Item += " ,COALESCE(A.TAXRATE, 0) AS TAXRATE ";
							break;
						case 97:
							this.mstrSQLM_Item += " ,COALESCE(A.TAXNO_D, 0) AS TAXNO_D ";
							break;
						case 98:
							this.mstrSQLM_Item += " ,COALESCE(A.TAXRATE_D, 0) AS TAXRATE_D ";
							break;
					}
				}
			}


			// 商品名

			if (this.gblnReadJANNM) {
				// SYOHN
				this.mstrSQLM_Item = this.mstrSQLM_Item + " ,COALESCE(D.NM   , '" + (this.gstrNothingJANNM ?? "").Replace("'", "''") + "' ) AS JANNM ";
				// Quotes in gstrNothingJANNM are doubled above, so a value like な'し stays one
				// literal. The flag check keeps SYOHN from being joined twice.
				if (!this.mblnTable[C_商品]) {
					subSYOHN_Add();
				}
			}

		}
	}
}
