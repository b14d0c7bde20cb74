/*
 * Runs the form's load and row-selection paths against a MySQL-protocol database through the stub
 * provider. The constructor resets SITZM, TENPO and SYOHN to fixed rows before each test. FncLoad
 * starts from default settings, applies overrides and calls subLoad. The assertions join one
 * column of the list or detail table with commas and compare that text. xUnit makes a new instance
 * per test, so each test reads back its own temp log.
 */
using Frmモニター明細;
using MySqlConnector;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class モニター明細Tests
{
	const string Mate = "Server=localhost;Database=mate;User ID=mate;Password=mate";
	readonly string mstrLog = Path.GetTempFileName();

	// TENPO 20 は TENPO に無い店、SYOHN は店 10 と店 0 の 4901 だけ
	public モニター明細Tests()
	{
		using (var cnn = new MySqlConnection(Mate)) {
			cnn.Open();
			// Rows differ in KAISYA, TENPO, DELDATE and MKUBN so that each setting below picks a
			// different set; both SYOHN rows carry JAN 4901, one under store 10 and one under
			// store 0.
			new MySqlCommand(@"DELETE FROM SITZM; DELETE FROM TENPO; DELETE FROM SYOHN;
				INSERT INTO TENPO VALUES (1, 10, 110);
				INSERT INTO SYOHN VALUES (1, 10, 4901, '店10の品'), (1, 0, 4901, '本部の品');
				INSERT INTO SITZM (KAISYA, TENPO, DENP, GYO, JAN, DELDATE, MKUBN) VALUES
				(1, 10, 100, 2, 4901, 0, 0), (1, 10, 100, 1, 4902, 0, 1), (1, 20, 200, 1, 4901, 1109, 0),
				(1, 20, 300, 1, 4901, 99999999, 0), (1, 20, 400, 1, 4901, 12345, 0),
				(1, 10, 500, 1, 4901, 0, 2), (2, 10, 600, 1, 4901, 0, 0)", cnn).ExecuteNonQuery();
		}
	}

	// 設定「キー=値|…」で画面の Load の道を通す
	mFrmモニター明細 FncLoad(string strIni)
	{
		// An override with the same key replaces one of these defaults.
		var objIni = new NameValueCollection { { "Mate", Mate }, { "ログ", mstrLog }, { "会社", "1" },
			{ "取得項目", "TENPO,DENP,GYO,JAN,DELDATE" }, { "並び順", "DENP,GYO" } };
		foreach (string s in strIni.Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries)) {
			// Only the first '=' splits key from value, so "条件=DENP=150~250" keeps "DENP=150~250",
			// and the Mate override keeps its whole connection string.
			objIni[s.Split('=')[0]] = s.Substring(s.IndexOf('=') + 1);
		}
		var frm = new mFrmモニター明細();
		frm.subLoad(objIni);
		return frm;
	}

	static string FncCol(DataTable dtb, string strCol) => string.Join(",", dtb.Rows.Cast<DataRow>().Select(r => r[strCol]));

	[Fact]
	public void 一覧_設定どおりに取得しＳＱＬをログに出す()
	{
		var frm = FncLoad("");
		// The default settings return only slip 100, its two lines sorted by GYO.
		Assert.Equal("100,100", FncCol(frm.mdtbDataM, "DENP"));
		Assert.Equal("1,2", FncCol(frm.mdtbDataM, "GYO"));
		Assert.Contains("SELECT NVL(A.KAISYA,0) AS KAISYA", File.ReadAllText(mstrLog));
	}

	[Theory]
	[InlineData("抽出区分=1", "DENP", "100,100,200")]
	[InlineData("抽出区分=2", "DENP", "200")]
	[InlineData("抽出区分=9", "DENP", "400")]
	[InlineData("仕入ERR=1", "DENP", "100,100,300")]
	[InlineData("仕入ERR=1|抽出区分=1", "DENP", "100,100,200,300")]
	[InlineData("仕入ERR=1|抽出区分=2", "DENP", "200,300")]
	[InlineData("会社From=1|会社To=2|バラ区分=1", "DENP", "100,500,600")]
	[InlineData("抽出区分=1|条件=DENP=150~250", "DENP", "200")]
	[InlineData("抽出区分=1|並び順=GYO,DENP", "DENP", "100,200,100")]
	[InlineData("抽出区分=1|店反映=1", "TENPO", "110,110,0")]
	[InlineData("抽出区分=1|商品名=1|商品名なし=な'し", "JANNM", "な'し,店10の品,な'し")]
	[InlineData("抽出区分=1|商品名=1|商品名なし=な'し|店反映=1", "JANNM", "な'し,店10の品,な'し")]
	[InlineData("抽出区分=1|商品名=1|商品店舗ロック=1", "JANNM", ",本部の品,本部の品")]
	public void 一覧_設定ごとの抽出と並び(string strIni, string strCol, string strExpect)
	{
		Assert.Equal(strExpect, FncCol(FncLoad(strIni).mdtbDataM, strCol));
	}

	[Fact]
	public void 一覧_ＳＱＬエラーは中断しログに出す()
	{
		// information_schema has no SITZM, so the list query fails; the form then sets gblnCancel,
		// leaves the table empty and logs the SQL.
		var frm = FncLoad("Mate=Server=localhost;Database=information_schema;User ID=mate;Password=mate");
		Assert.True(frm.gblnCancel);
		Assert.Empty(frm.mdtbDataM.Rows);
		Assert.Contains("ERR,モニター明細, SELECT NVL(A.KAISYA,0)", File.ReadAllText(mstrLog));
	}

	[Theory]
	[InlineData("抽出区分=1")]
	[InlineData("抽出区分=1|店反映=1")]
	public void 明細_選択した行の伝票を行順に出す(string strIni)
	{
		var frm = FncLoad(strIni);
		// A DataGridView that is never shown gets no rows from its DataSource until it has a
		// BindingContext.
		frm.mdgvM.BindingContext = new BindingContext();
		// Setting CurrentCell raises SelectionChanged, which runs the detail query for that row.
		frm.mdgvM.CurrentCell = frm.mdgvM.Rows[0].Cells[0];
		Assert.Equal("1,2", FncCol(frm.mdtbDataT, "GYO"));
		// With 抽出区分=1, row 2 of the list is slip 200, as the list theory expects "100,100,200".
		frm.mdgvM.CurrentCell = frm.mdgvM.Rows[2].Cells[0];
		Assert.Equal("200", FncCol(frm.mdtbDataT, "DENP"));
		// The detail table has SCD only when 店反映 is on.
		Assert.Equal(strIni.Contains("店反映"), frm.mdtbDataT.Columns.Contains("SCD"));
	}
}
